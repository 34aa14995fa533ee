// Stand-in for UnityEngine.WWW, WWWForm and UnityEngine.Networking (UnityWebRequest, asset-bundle downloads): real
// HTTP over HttpClient. GAME_SERVER (e.g. http://127.0.0.1:5080) replaces scheme, host and port of every URL; unset,
// a request fails the way an unreachable host does. A request completes when it is made (the game waits a frame).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    internal static class HttpCore
    {
        internal const string UnreachableError = "Cannot resolve destination host";
        static HttpClient s_Client;

        internal sealed class Response
        {
            public string Error;
            public long Code;
            public byte[] Body = new byte[0];
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public bool NetworkError;
        }

        static HttpClient Client
        {
            get
            {
                if (s_Client == null)
                {
                    HttpClientHandler h = new HttpClientHandler { UseProxy = false, AllowAutoRedirect = true };
                    s_Client = new HttpClient(h) { Timeout = TimeSpan.FromSeconds(15) };
                }
                return s_Client;
            }
        }

        // Rewrites the URL onto GAME_SERVER; null when no server is set (the request then fails).
        internal static Uri Rewrite(string url, out string error)
        {
            error = null;
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u)) { error = "<url> malformed"; return null; }
            string gs = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(gs)) { error = UnreachableError; return null; }
            Uri server;
            if (!Uri.TryCreate(gs, UriKind.Absolute, out server)) { error = UnreachableError; return null; }
            UriBuilder b = new UriBuilder(u) { Scheme = server.Scheme, Host = server.Host, Port = server.Port };
            return b.Uri;
        }

        internal static Response Send(string method, string url, byte[] body, string contentType)
        {
            Response r = new Response();
            string err;
            Uri target = Rewrite(url, out err);
            if (target == null) { r.Error = err; r.NetworkError = true; return r; }
            try
            {
                using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), target))
                {
                    if (body != null)
                    {
                        req.Content = new ByteArrayContent(body);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    using (HttpResponseMessage resp = Client.Send(req))
                    {
                        r.Code = (long)resp.StatusCode;
                        r.Body = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) r.Headers[h.Key] = string.Join(", ", h.Value);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) r.Headers[h.Key] = string.Join(", ", h.Value);
                        if (!r.Headers.ContainsKey("Content-Length")) r.Headers["Content-Length"] = r.Body.Length.ToString();
                        if (r.Code >= 400) r.Error = r.Code + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                r.NetworkError = true;
                r.Code = 0;
                r.Error = e is System.Threading.Tasks.TaskCanceledException ? "Request timeout" : (e is HttpRequestException ? "Cannot connect to destination host" : e.Message);
            }
            return r;
        }

    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public WWWForm() { }

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> kv in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(kv.Key)).Append('=').Append(WebUtility.UrlEncode(kv.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpCore.Response m_Response;
        readonly bool m_IsBundle;
        string m_Text;
        AssetBundle m_Bundle;
        Texture2D m_Texture;

        public WWW(string url) : this(url, null, false) { }
        public WWW(string url, WWWForm form) : this(url, form, false) { }

        WWW(string url, WWWForm form, bool bundle)
        {
            this.url = url;
            m_IsBundle = bundle;
            m_Response = form == null
                ? HttpCore.Send("GET", url, null, null)
                : HttpCore.Send("POST", url, form.data, "application/x-www-form-urlencoded");
        }

        internal string url { get; private set; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return m_Response.Error; } }

        public string text
        {
            get
            {
                if (m_Text == null) m_Text = Encoding.UTF8.GetString(m_Response.Body);
                return m_Text;
            }
        }

        // the bundle's contents are not here: a blank bundle whose assets are placeholders
        public AssetBundle assetBundle
        {
            get
            {
                if (m_Response.Error != null) return null;
                if (m_Bundle == null) m_Bundle = new AssetBundle();
                return m_Bundle;
            }
        }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null) m_Texture = new Texture2D();
                return m_Texture;
            }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW w = new WWW(url, null, true);
            if (w.error == null) EngineCore.s_CachedBundles.Add(url + "|v" + version);
            return w;
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
        {
            WWW w = new WWW(url, null, true);
            if (w.error == null) EngineCore.s_CachedBundles.Add(url + "|" + hash);
            return w;
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        internal UnityEngine.HttpCore.Response m_Response;
        internal bool m_IsBundle;
        UnityEngine.AssetBundle m_Bundle;

        public UnityWebRequest() { method = "GET"; }
        internal UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        internal string method { get; set; }

        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, "HEAD"); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Response = UnityEngine.HttpCore.Send(method ?? "GET", url, null, null);
            return new UnityWebRequestAsyncOperation(this);
        }

        public long responseCode { get { return m_Response != null ? m_Response.Code : 0; } }
        public string error { get { return m_Response != null ? m_Response.Error : null; } }
        public bool isNetworkError { get { return m_Response != null && m_Response.NetworkError; } }
        public bool isHttpError { get { return m_Response != null && m_Response.Code >= 400; } }

        public string GetResponseHeader(string name)
        {
            string v;
            return m_Response != null && name != null && m_Response.Headers.TryGetValue(name, out v) ? v : null;
        }

        internal UnityEngine.AssetBundle Bundle
        {
            get
            {
                if (m_Response == null || m_Response.NetworkError || m_Response.Code >= 400) return null;
                if (m_Bundle == null) m_Bundle = new UnityEngine.AssetBundle();
                return m_Bundle;
            }
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : UnityEngine.AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { m_Done = true; }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, UnityEngine.Hash128 hash, uint crc)
        {
            return new UnityWebRequest(uri, "GET") { m_IsBundle = true };
        }
    }

    public sealed class DownloadHandlerAssetBundle
    {
        public static UnityEngine.AssetBundle GetContent(UnityWebRequest www) { return www == null ? null : www.Bundle; }
    }
}
