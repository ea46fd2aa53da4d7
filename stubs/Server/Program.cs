// Stand-in for the game's own servers: the cloud-save REST store under /gdata/ (in memory) and the house-ads files under /ads/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

public class GameServer
{
    readonly HttpListener listener = new HttpListener();
    readonly List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
    static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    string adsFolder;
    int lastId;

    public static string DefaultAdsFolder { get { return Path.Combine(AppContext.BaseDirectory, "ads"); } }

    public void Start(int port, string adsFolder)
    {
        this.adsFolder = adsFolder ?? DefaultAdsFolder;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() { listener.Close(); }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(ctx); }
            // A client gone or the listener closed mid-answer must not end the process.
            catch (Exception e) { try { Send(ctx.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { } }
        }
    }

    void Answer(HttpListenerContext ctx)
    {
        HttpListenerRequest req = ctx.Request;
        string path = req.Url.AbsolutePath;
        if (path.StartsWith("/ads/") && req.HttpMethod == "GET")
        {
            string file = Path.Combine(adsFolder, Path.GetFileName(path));
            if (File.Exists(file)) Send(ctx.Response, 200, "application/octet-stream", File.ReadAllBytes(file));
            else Send(ctx.Response, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
            return;
        }
        if (!path.StartsWith("/gdata/")) { Send(ctx.Response, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found")); return; }
        string id = path.Substring("/gdata/".Length).Trim('/');
        lock (records)
        {
            Dictionary<string, string> rec = records.Find(r => r["id"] == id);
            if (id == "" && req.HttpMethod == "GET")
            {
                string name = req.QueryString["name"];
                SendJson(ctx.Response, 200, new Dictionary<string, object> { { "data", records.FindAll(r => name == null || r.GetValueOrDefault("name") == name) } });
            }
            else if (id == "" && req.HttpMethod == "POST")
            {
                rec = Read(req);
                rec["id"] = (++lastId).ToString("x24");
                records.Add(rec);
                SendJson(ctx.Response, 200, rec);
            }
            else if (rec == null) SendJson(ctx.Response, 404, new Dictionary<string, string> { { "error", "no record " + id } });
            else if (req.HttpMethod == "GET") SendJson(ctx.Response, 200, rec);
            else if (req.HttpMethod == "PUT")
            {
                Dictionary<string, string> put = Read(req);
                put["id"] = id;
                records[records.IndexOf(rec)] = put;
                SendJson(ctx.Response, 200, put);
            }
            else if (req.HttpMethod == "DELETE")
            {
                records.Remove(rec);
                SendJson(ctx.Response, 200, rec);
            }
            else SendJson(ctx.Response, 405, new Dictionary<string, string> { { "error", "method not allowed" } });
        }
    }

    // A record: the JSON object's fields, each kept as a string (the game sends strings only).
    static Dictionary<string, string> Read(HttpListenerRequest req)
    {
        string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
        Dictionary<string, string> rec = new Dictionary<string, string>();
        foreach (JsonProperty p in JsonDocument.Parse(body).RootElement.EnumerateObject())
            if (p.Name != "id") rec[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
        return rec;
    }

    static void SendJson(HttpListenerResponse res, int status, object body)
    {
        Send(res, status, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(body, json));
    }

    static void Send(HttpListenerResponse res, int status, string type, byte[] body)
    {
        res.StatusCode = status;
        res.ContentType = type;
        res.ContentLength64 = body.Length;
        res.OutputStream.Write(body, 0, body.Length);
        res.Close();
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        int port;
        if (args.Length < 1 || !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine("usage: Server <port> [adsFolder]");
            return 2;
        }
        GameServer server = new GameServer();
        server.Start(port, args.Length > 1 ? args[1] : null);
        Console.WriteLine("Serving /gdata/ and /ads/ on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
