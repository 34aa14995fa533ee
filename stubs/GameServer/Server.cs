// Stand-in for the game's PHP server (SaveDataUser.php, PVPMode.php, Endless.php, WorldBoss.php, HeroComment.php,
// GiftCode.php), the geo-IP lookup and the flag-image host: a plain HTTP server on 127.0.0.1 that keeps what is
// posted in memory. This file: listening, reading requests (query string and posted form), dispatching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed partial class Server : IDisposable
    {
        readonly HttpListener _listener;
        readonly object _gate = new object();
        bool _disposed;

        /// <summary>http://127.0.0.1:PORT (no trailing slash); the value for the GAME_SERVER setting.</summary>
        public string Url { get; }

        /// <summary>Optional: receives one line per request handled (the console program prints them).</summary>
        public Action<string> Log { get; set; }

        Server(HttpListener listener, int port)
        {
            _listener = listener;
            Url = "http://127.0.0.1:" + port;
        }

        /// <summary>Starts listening on 127.0.0.1:port (0 = a free port) and answers requests in the background.</summary>
        public static Server Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (port != 0 || attempt >= 10) throw;
                    continue;
                }
                var server = new Server(listener, p);
                Task.Run(server.AcceptLoop);
                return server;
            }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int p = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return p;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            try { _listener.Stop(); } catch (ObjectDisposedException) { }
            _listener.Close();
        }

        async Task AcceptLoop()
        {
            while (!_disposed)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { if (_disposed) return; continue; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        // A reply: status code, content type and body bytes.
        sealed class Reply
        {
            public int Status = 200;
            public string ContentType = "text/plain; charset=utf-8";
            public byte[] Body = Array.Empty<byte>();
        }

        static Reply Text(string s, int status = 200)
        {
            return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(s) };
        }

        static Reply Binary(byte[] body, string contentType)
        {
            return new Reply { ContentType = contentType, Body = body };
        }

        // The fields of one request: query string first, then the posted form, in order; names are case-sensitive
        // as in PHP's $_GET/$_POST.
        sealed class Fields
        {
            public readonly List<string> Names = new List<string>();
            readonly Dictionary<string, string> _values = new Dictionary<string, string>();

            public void Add(string name, string value)
            {
                if (string.IsNullOrEmpty(name)) return;
                if (!_values.ContainsKey(name)) Names.Add(name);
                _values[name] = value ?? string.Empty;
            }

            public bool Has(string name) { return _values.ContainsKey(name); }

            public string Str(string name, string fallback = "")
            {
                string v;
                return _values.TryGetValue(name, out v) ? v : fallback;
            }

            public int Int(string name, int fallback = 0)
            {
                int v;
                return int.TryParse(Str(name).Trim(), out v) ? v : fallback;
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            var res = ctx.Response;
            Reply reply;
            string path = req.Url.AbsolutePath;
            try
            {
                Fields f = ReadFields(req);
                lock (_gate)
                {
                    ArenaSeasonEnd();
                    reply = Dispatch(path, f);
                }
            }
            catch (Exception e)
            {
                reply = Text("error at " + path + ": " + e.Message, 500);
            }
            Log?.Invoke(req.HttpMethod + " " + req.RawUrl + " -> " + reply.Status + " (" + reply.Body.Length + " bytes)");
            try
            {
                res.StatusCode = reply.Status;
                res.ContentType = reply.ContentType;
                res.ContentLength64 = reply.Body.Length;
                if (req.HttpMethod != "HEAD") res.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                res.Close();
            }
            catch (Exception)
            {
                try { res.Abort(); } catch (Exception) { }
            }
        }

        // Dispatch by the script (or file) name at the end of the path.
        Reply Dispatch(string path, Fields f)
        {
            string file = path.Substring(path.LastIndexOf('/') + 1);
            switch (file.ToLowerInvariant())
            {
                case "savedatauser.php": return SaveDataUser(Action(f, SaveDataUserActions), f);
                case "pvpmode.php": return PvpMode(Action(f, PvpModeActions), f);
                case "endless.php": return Endless(Action(f, EndlessActions), f);
                case "worldboss.php": return WorldBoss(Action(f, WorldBossActions), f);
                case "herocomment.php": return HeroComment(Action(f, HeroCommentActions), f);
                case "giftcode.php": return GiftCode(Action(f, GiftCodeActions), f);
                case "check": return GeoIp();
            }
            if (file.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) return Binary(BlankPng, "image/png");
            return Text("not found: " + path, 404);
        }

        // The action is named by a field (usually the first, with an empty value, or `=1`): the first field whose
        // name is one of the script's actions.
        static string Action(Fields f, string[] actions)
        {
            foreach (string name in f.Names)
                if (Array.IndexOf(actions, name) >= 0) return name;
            return null;
        }

        static Fields ReadFields(HttpListenerRequest req)
        {
            var f = new Fields();
            string raw = req.RawUrl ?? string.Empty;
            int q = raw.IndexOf('?');
            if (q >= 0) AddUrlEncoded(f, raw.Substring(q + 1));
            if (!req.HasEntityBody) return f;
            byte[] body;
            using (var ms = new MemoryStream())
            {
                req.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string type = req.ContentType ?? string.Empty;
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                AddMultipart(f, body, type);
            else
                AddUrlEncoded(f, Encoding.UTF8.GetString(body));
            return f;
        }

        static void AddUrlEncoded(Fields f, string s)
        {
            foreach (string pair in s.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                f.Add(WebUtility.UrlDecode(name), WebUtility.UrlDecode(value));
            }
        }

        // The name="..." (or name=...) parameter of a part's Content-Disposition header.
        static string PartName(string head)
        {
            foreach (string line in head.Split("\r\n"))
            {
                if (!line.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase)) continue;
                foreach (string param in line.Split(';'))
                {
                    string p = param.Trim();
                    if (p.StartsWith("name=", StringComparison.OrdinalIgnoreCase)) return p.Substring(5).Trim('"');
                }
            }
            return null;
        }

        static void AddMultipart(Fields f, byte[] body, string contentType)
        {
            string boundary = null;
            foreach (string part in contentType.Split(';'))
            {
                string p = part.Trim();
                if (p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))
                    boundary = p.Substring(9).Trim('"');
            }
            if (boundary == null) return;
            // Latin-1 keeps one char per byte, so the parts can be cut as text and their values decoded as UTF-8.
            string all = Encoding.Latin1.GetString(body);
            foreach (string section in all.Split("--" + boundary))
            {
                int headEnd = section.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headEnd < 0) continue;
                string head = section.Substring(0, headEnd);
                string value = section.Substring(headEnd + 4);
                if (value.EndsWith("\r\n", StringComparison.Ordinal)) value = value.Substring(0, value.Length - 2);
                string name = PartName(head);
                if (name != null) f.Add(name, Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(value)));
            }
        }
    }
}
