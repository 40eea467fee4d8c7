// Stand-in for the game's content server (bundle hosts, DownloadCount.php, GameDetailFetch.php): a small HTTP server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
    readonly string contentRoot;
    readonly string dataDir;
    readonly object gate = new object();
    HttpListener listener;
    Thread thread;

    /// <summary>contentRoot: the folder holding the bundles; dataDir: where the download counts are kept.</summary>
    public GameServer(string contentRoot, string dataDir)
    {
        this.contentRoot = Path.GetFullPath(contentRoot);
        this.dataDir = Path.GetFullPath(dataDir);
    }

    /// <summary>Listens on 127.0.0.1 at a free port, serves on a background thread and returns the port.</summary>
    public int Start()
    {
        for (int attempt = 0; ; attempt++)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try { listener.Start(); }
            catch (HttpListenerException) { listener.Close(); if (attempt < 5) continue; throw; }
            HttpListener own = listener;
            thread = new Thread(() => Serve(own)) { IsBackground = true, Name = "GameServer" };
            thread.Start();
            return port;
        }
    }

    public void Stop()
    {
        if (listener == null) return;
        listener.Close();
        thread.Join(2000);
        listener = null;
    }

    void Serve(HttpListener own)
    {
        while (own.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = own.GetContext(); }
            catch (Exception) { return; } // closed by Stop
            try { Handle(ctx); }
            catch (Exception e) { Console.WriteLine("[Server] error: " + e.Message); try { ctx.Response.Abort(); } catch (Exception) { } }
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        HttpListenerRequest req = ctx.Request;
        string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
        int status = 200;
        byte[] body = null;
        string type = "text/plain; charset=utf-8";
        if (req.HttpMethod != "GET") status = 405;
        else if (path == "/ServerCom/TestApplication/GameDetailFetch.php")
        {
            int id;
            string details = int.TryParse(req.QueryString["id"], out id) ? GameDetails(id) : null;
            if (details == null) status = 404; else body = Encoding.UTF8.GetBytes(details);
        }
        else
        {
            string name = path.StartsWith("/AssetBundles/") ? path.Substring("/AssetBundles/".Length) : path.Substring(1);
            int id;
            if (name == "DownloadCount.php")
            {
                if (!int.TryParse(req.QueryString["id"], out id)) status = 400;
                else body = Encoding.UTF8.GetBytes(Count(id, req.QueryString["add"] == "1").ToString());
            }
            else
            {
                string file = BundleFile(name);
                if (file == null) status = 404;
                else { body = File.ReadAllBytes(file); type = "application/json"; }
            }
        }
        if (body == null) body = Encoding.UTF8.GetBytes(status == 404 ? "Not Found" : status == 400 ? "Bad Request" : "Method Not Allowed");
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
        Console.WriteLine("[Server] " + req.HttpMethod + " " + req.RawUrl + " -> " + status + " (" + body.Length + " bytes)");
    }

    // <contentRoot>/<name>.json, else the exact file <contentRoot>/<name>; null if absent or outside the folder.
    string BundleFile(string name)
    {
        if (name.Length == 0) return null;
        foreach (string candidate in new[] { name + ".json", name })
        {
            string full = Path.GetFullPath(Path.Combine(contentRoot, candidate));
            if (full.StartsWith(contentRoot + Path.DirectorySeparatorChar) && File.Exists(full)) return full;
        }
        return null;
    }

    // The download count of asset id, one higher first when add is set; kept in <dataDir>/downloads.json.
    int Count(int id, bool add)
    {
        lock (gate)
        {
            string file = Path.Combine(dataDir, "downloads.json");
            Dictionary<string, int> counts = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
            int count;
            counts.TryGetValue(id.ToString(), out count);
            if (add)
            {
                counts[id.ToString()] = ++count;
                Directory.CreateDirectory(dataDir);
                File.WriteAllText(file, JsonSerializer.Serialize(counts));
            }
            return count;
        }
    }

    // The records "[id]ID:..|NAME:..|..." of game id from <contentRoot>/GameDetails.txt, joined by ';'; null if none.
    string GameDetails(int id)
    {
        string file = Path.Combine(contentRoot, "GameDetails.txt");
        if (!File.Exists(file)) return null;
        List<string> found = new List<string>();
        foreach (string part in File.ReadAllText(file).Split(';'))
        {
            string record = part.Trim();
            if (record.StartsWith("[" + id + "]")) found.Add(record);
        }
        return found.Count == 0 ? null : string.Join(";", found);
    }
}
