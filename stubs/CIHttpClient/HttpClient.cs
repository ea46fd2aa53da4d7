// Stand-in for CI.HttpClient: HttpClient and HttpResponseMessage<T>, real HTTP through System.Net.Http with callbacks on the main thread.
using System;
using System.IO;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CI.HttpClient.Core;
using UnityEngine;
using Net = System.Net.Http;

namespace CI.HttpClient
{
    public class HttpResponseMessage<T>
    {
        public int StatusCode { get; set; }
        public T Data { get; set; }
        public long ContentLength { get; set; }
        public long TotalContentRead { get; set; }
        public int PercentageComplete { get { return ContentLength > 0 ? (int)(TotalContentRead * 100 / ContentLength) : 0; } }
    }

    public class HttpClient
    {
        static readonly Net.HttpClient net = new Net.HttpClient();
        static Dispatcher dispatcher;
        static int pending;

        // Stand-in only: requests whose callback has not run yet.
        public static int Pending { get { return Volatile.Read(ref pending); } }

        public void GetString(Uri uri, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(Net.HttpMethod.Get, uri, null, responseCallback);
        }

        /// <summary>
        /// This stub ignores the completion option: every request calls back once, after the whole
        /// body has been read, while the library can stream the body through repeated callbacks.
        /// </summary>
        public void Post(Uri uri, IHttpContent content, HttpCompletionOption completionOption, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(Net.HttpMethod.Post, uri, content, responseCallback);
        }

        public void Put(Uri uri, IHttpContent content, HttpCompletionOption completionOption, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(Net.HttpMethod.Put, uri, content, responseCallback);
        }

        public void Delete(Uri uri, HttpCompletionOption completionOption, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(Net.HttpMethod.Delete, uri, null, responseCallback);
        }

        static void Send(Net.HttpMethod method, Uri uri, IHttpContent content, Action<HttpResponseMessage<string>> callback)
        {
            if (dispatcher == null)
            {
                GameObject go = GameObject.Find("HttpClientDispatcher");
                dispatcher = go != null ? go.GetComponent<Dispatcher>() : null;
                if (dispatcher == null) dispatcher = new GameObject("HttpClientDispatcher").AddComponent<Dispatcher>();
            }
            Dispatcher d = dispatcher;
            byte[] body = content != null ? content.ReadAsByteArray() : null;
            string type = content != null ? content.GetContentType() : null;
            Interlocked.Increment(ref pending);
            Task.Run(async () =>
            {
                HttpResponseMessage<string> r = new HttpResponseMessage<string>();
                try
                {
                    Net.HttpRequestMessage req = new Net.HttpRequestMessage(method, uri);
                    if (body != null)
                    {
                        req.Content = new Net.ByteArrayContent(body);
                        req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(type);
                    }
                    using (Net.HttpResponseMessage resp = await net.SendAsync(req, Net.HttpCompletionOption.ResponseHeadersRead))
                    {
                        r.StatusCode = (int)resp.StatusCode;
                        r.ContentLength = resp.Content.Headers.ContentLength ?? 0;
                        MemoryStream ms = new MemoryStream();
                        using (Stream s = await resp.Content.ReadAsStreamAsync())
                        {
                            byte[] buf = new byte[8192];
                            int n;
                            while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); r.TotalContentRead += n; }
                        }
                        if (resp.IsSuccessStatusCode) r.Data = Encoding.UTF8.GetString(ms.ToArray());
                    }
                }
                catch (Exception)
                {
                    r = new HttpResponseMessage<string>();
                }
                d.Enqueue(() => { Interlocked.Decrement(ref pending); callback(r); });
            });
        }
    }
}
