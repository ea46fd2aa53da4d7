// Stand-in for the Unity engine: WWW (http(s) over System.Net.Http on a worker, jar:file:// APK copies from a folder, a versioned bundle cache).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        // Stand-in only: the folder holding the APK's assets, read for "jar:file://...!/assets/NAME" URLs.
        public static string apkAssetsFolder = Path.Combine(AppContext.BaseDirectory, "Resources", "ads");
        // Stand-in only: the bundle cache of LoadFromCacheOrDownload (url -> version and bytes), and every URL
        // really read (a cache hit is not read).
        public static readonly Dictionary<string, KeyValuePair<int, byte[]>> cache = new Dictionary<string, KeyValuePair<int, byte[]>>();
        public static readonly List<string> fetched = new List<string>();
        static readonly HttpClient http = new HttpClient();

        readonly string url;
        volatile bool done;
        byte[] data;
        string err;
        AssetBundle bundle;

        public WWW(string url) : this(url, null) { }

        WWW(string url, int? version)
        {
            this.url = url;
            lock (cache)
            {
                KeyValuePair<int, byte[]> hit;
                if (version.HasValue && cache.TryGetValue(url, out hit) && hit.Key == version.Value)
                {
                    data = hit.Value;
                    done = true;
                    return;
                }
                fetched.Add(url);
            }
            Task.Run(() => Fetch(version));
        }

        /// <summary>
        /// Unity keeps this bundle cache on disk between runs. Here it is the static cache
        /// dictionary, which lasts only for the process. A hit with the same version finishes at
        /// once and adds nothing to fetched.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }

        public override bool keepWaiting { get { return !done; } }
        public string error { get { return done ? err : null; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (!done || data == null) return null;
                // Unity reads its own binary bundle format; this stub parses the line-based text
                // of AssetBundle.Read, which gives null for any line of an unknown kind.
                if ((object)bundle == null) bundle = AssetBundle.Read(data);
                return bundle;
            }
        }

        void Fetch(int? version)
        {
            try
            {
                byte[] b;
                int apk = url.IndexOf("!/assets/");
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    using (HttpResponseMessage r = http.GetAsync(url).Result)
                    {
                        if (!r.IsSuccessStatusCode) throw new IOException((int)r.StatusCode + " " + r.ReasonPhrase);
                        b = r.Content.ReadAsByteArrayAsync().Result;
                    }
                }
                else if (url.StartsWith("jar:file://") && apk >= 0) b = File.ReadAllBytes(Path.Combine(apkAssetsFolder, url.Substring(apk + 9)));
                else if (url.StartsWith("file://")) b = File.ReadAllBytes(new Uri(url).LocalPath);
                else throw new IOException("Unsupported URL");
                if (version.HasValue) lock (cache) cache[url] = new KeyValuePair<int, byte[]>(version.Value, b);
                data = b;
            }
            catch (Exception e)
            {
                Exception inner = e is AggregateException ? e.InnerException : e;
                err = inner is FileNotFoundException || inner is DirectoryNotFoundException ? "Couldn't open file " + url : inner.Message;
            }
            done = true;
        }
    }
}
