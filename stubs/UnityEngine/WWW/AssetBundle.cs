// Stand-in for the Unity engine: AssetBundle, read from a plain text file with one asset a line.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    // File format, the first line being mainAsset:
    //   text <name> <the text>        a TextAsset
    //   prefab <name> <resource path> the GameObject prefab the host registered with Resources.Register under that path
    //   texture <name>                a blank Texture2D (the name may hold spaces and commas)
    public sealed class AssetBundle : Object
    {
        readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        internal static AssetBundle Read(byte[] data)
        {
            AssetBundle b = new AssetBundle();
            foreach (string raw in Encoding.UTF8.GetString(data).Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int sp = line.IndexOf(' ');
                if (sp < 0) { if (line.Trim().Length == 0) continue; return null; }
                string kind = line.Substring(0, sp), rest = line.Substring(sp + 1);
                int sp2 = rest.IndexOf(' ');
                string name = sp2 < 0 ? rest : rest.Substring(0, sp2), value = sp2 < 0 ? "" : rest.Substring(sp2 + 1);
                Object asset;
                if (kind == "text") asset = new TextAsset(value);
                else if (kind == "prefab") asset = Resources.Load(value);
                else if (kind == "texture") { name = rest; asset = new Texture2D(2, 2); }
                else return null;
                if (kind != "prefab") asset.name = name;
                b.assets.Add(new KeyValuePair<string, Object>(name, asset));
            }
            return b;
        }

        public Object mainAsset { get { return assets.Count > 0 ? assets[0].Value : null; } }

        public Object LoadAsset(string name)
        {
            KeyValuePair<string, Object> a = assets.Find(e => string.Equals(e.Key, name, StringComparison.OrdinalIgnoreCase));
            return a.Value;
        }

        public string[] GetAllAssetNames() { return assets.ConvertAll(e => e.Key).ToArray(); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            assets.Clear();
            m_Destroyed = true;
        }
    }
}
