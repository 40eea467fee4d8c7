// Stand-in for UnityEngine.WWW (Unity engine): real HTTP GETs with HttpClient. Every http(s) host is replaced by the
// address in the setting GAME_SERVER ("host:port"); with no GAME_SERVER the request fails and nothing is sent.
// A request finishes at the end of the frame in which it was started (the frame waits for it), so runs repeat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static HttpClient client;
        static readonly List<WWW> pending = new List<WWW>();

        readonly string _url;
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        Task<byte[]> task;
        bool done;
        string _error;
        byte[] _bytes;

        public WWW(string url)
        {
            _url = url;
            string err;
            Uri target = Target(url, out err);
            if (target == null) { Finish(null, err); return; }
            task = target.IsFile ? Task.Run(() => File.ReadAllBytes(target.LocalPath)) : Fetch(target, cts.Token);
            pending.Add(this);
        }

        public string url { get { return _url; } }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return _error; } }
        public byte[] bytes { get { return _bytes ?? new byte[0]; } }

        public string text
        {
            get
            {
                if (_bytes == null) return "";
                string s = Encoding.UTF8.GetString(_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override bool keepWaiting { get { return !done; } }

        public void Dispose()
        {
            if (done) return;
            cts.Cancel();
            pending.Remove(this);
            Finish(null, "Aborted");
        }

        // Form encoding: space as '+', other reserved characters as %XX.
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        static HttpClient Client
        {
            get
            {
                // No proxy and no redirects, so nothing leaves the address that GAME_SERVER names.
                if (client == null)
                    client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(60) };
                return client;
            }
        }

        static async Task<byte[]> Fetch(Uri target, CancellationToken ct)
        {
            using (HttpResponseMessage r = await Client.GetAsync(target, ct).ConfigureAwait(false))
            {
                byte[] body = await r.Content.ReadAsByteArrayAsync(ct).ConfigureAwait(false);
                if (!r.IsSuccessStatusCode) throw new HttpStatusException((int)r.StatusCode + " " + r.ReasonPhrase, body);
                return body;
            }
        }

        class HttpStatusException : Exception
        {
            public readonly byte[] body;
            public HttpStatusException(string message, byte[] body) : base(message) { this.body = body; }
        }

        // The address actually asked: file urls as they are, http(s) on GAME_SERVER.
        internal static Uri Target(string url, out string error)
        {
            error = null;
            Uri u;
            if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out u)) { error = "Malformed URL: " + url; return null; }
            if (u.IsFile) return u;
            if (u.Scheme != Uri.UriSchemeHttp && u.Scheme != Uri.UriSchemeHttps) { error = "Unsupported protocol: " + u.Scheme; return null; }
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server)) { error = "Cannot resolve destination host: GAME_SERVER is not set, " + u.Host + " is not asked"; return null; }
            int scheme = server.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0) server = server.Substring(scheme + 3);
            server = server.TrimEnd('/');
            int colon = server.LastIndexOf(':');
            UriBuilder b = new UriBuilder(u) { Scheme = Uri.UriSchemeHttp, Host = colon >= 0 ? server.Substring(0, colon) : server, Port = 80 };
            if (colon >= 0) b.Port = int.Parse(server.Substring(colon + 1));
            return b.Uri;
        }

        void Finish(byte[] body, string err)
        {
            _bytes = body;
            _error = err;
            done = true;
        }

        // End of frame: wait for this frame's requests and finish them.
        internal static void CompletePending()
        {
            WWW[] list = pending.ToArray();
            pending.Clear();
            foreach (WWW w in list)
            {
                try
                {
                    byte[] body = w.task.GetAwaiter().GetResult();
                    w.Finish(body, null);
                }
                catch (HttpStatusException e) { w.Finish(e.body, e.Message); }
                catch (Exception e) { w.Finish(null, e is TaskCanceledException ? "Request timeout" : e.Message); }
            }
        }

        internal static void CancelAll()
        {
            foreach (WWW w in pending.ToArray()) w.Dispose();
            pending.Clear();
        }
    }
}
