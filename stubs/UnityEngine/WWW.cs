// Stand-in for Unity's WWW and WWWForm (UnityEngine): the request is made when the WWW is built,
// blocking with a short timeout, so it is done at once. Hosts are mapped by a file (env UNITY_HOSTS,
// default stubs/hosts.txt): "HOST ADDRESS:PORT" lines send that host's requests to ADDRESS:PORT,
// and a host not listed fails with error set, as with no network. Each request is logged in one line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }

        internal byte[] Encode() { return Encoding.UTF8.GetBytes(body.ToString()); }
    }

    public class WWW
    {
        /// <summary>
        /// Redirects are not followed here, so a 3xx reply ends with error set to its code and
        /// reason phrase, while Unity's WWW follows them. The 5-second timeouts are this class's
        /// own; Unity's WWW has no timeout setting.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            UseProxy = false,
            AllowAutoRedirect = false, // a redirect could lead off this machine
            ConnectTimeout = TimeSpan.FromSeconds(5),
        }) { Timeout = TimeSpan.FromSeconds(5) };

        readonly string requestUrl;
        readonly string failure;
        readonly byte[] data = new byte[0];

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            requestUrl = url;
            string method = form == null ? "GET" : "POST";
            string status;
            try
            {
                Uri uri;
                string target;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                    failure = status = "Malformed URL: " + url;
                else if ((target = MapHost(uri.Host)) == null)
                    failure = status = "Could not resolve host: " + uri.Host;
                else
                {
                    var msg = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri.Scheme + "://" + target + uri.PathAndQuery);
                    if (form != null)
                    {
                        msg.Content = new ByteArrayContent(form.Encode());
                        msg.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage resp = client.Send(msg))
                    using (var ms = new MemoryStream())
                    {
                        resp.Content.ReadAsStream().CopyTo(ms);
                        data = ms.ToArray();
                        int code = (int)resp.StatusCode;
                        status = code.ToString(CultureInfo.InvariantCulture);
                        if (code < 200 || code > 299) failure = code + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = status = Describe(e);
            }
            Debug.Log("WWW " + method + " " + url + " -> " + status);
        }

        static string Describe(Exception e)
        {
            if (e is TaskCanceledException || e is TimeoutException) return "Operation timed out";
            for (Exception x = e; x != null; x = x.InnerException)
            {
                var se = x as SocketException;
                if (se != null && se.SocketErrorCode == SocketError.ConnectionRefused) return "Couldn't connect to server: Connection refused";
            }
            return e.GetBaseException().Message;
        }

        public string url { get { return requestUrl; } }
        /// <summary>
        /// These are fixed here because the constructor has already finished the request; in Unity
        /// isDone stays false and progress below 1 until the download ends.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return failure; } }
        public byte[] bytes { get { return data; } }

        public string text
        {
            get
            {
                int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, bom, data.Length - bom);
            }
        }

        // A clip from downloaded Ogg Vorbis data (null on a failed download or other data): channels and
        // rate from the identification header on the first page, length from the last page's granule.
        public AudioClip audioClip
        {
            get
            {
                byte[] d = data;
                if (failure != null || d.Length < 58 || !IsPage(d, 0)) return null;
                int id = 27 + d[26];
                if (id + 16 > d.Length || d[id] != 1 || Encoding.ASCII.GetString(d, id + 1, 6) != "vorbis") return null;
                long samples = 0;
                for (int i = d.Length - 27; i >= 0; i--)
                    if (IsPage(d, i)) { samples = BitConverter.ToInt64(d, i + 6); break; }
                return AudioClip.Create(Path.GetFileName(new Uri(requestUrl).AbsolutePath), (int)samples, d[id + 11], BitConverter.ToInt32(d, id + 12), true, false);
            }
        }

        static bool IsPage(byte[] d, int i) { return d[i] == 'O' && d[i + 1] == 'g' && d[i + 2] == 'g' && d[i + 3] == 'S'; }

        // Form-urlencoding (UTF-8): letters, digits and -_.* stay, space becomes '+', the rest %XX.
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : WebUtility.UrlDecode(s);
        }

        // The host map, re-read when UNITY_HOSTS or the file changes.
        static readonly object mapLock = new object();
        static string mapPath;
        static DateTime mapStamp;
        static Dictionary<string, string> hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        static string MapHost(string host)
        {
            lock (mapLock)
            {
                string path = Environment.GetEnvironmentVariable("UNITY_HOSTS");
                if (string.IsNullOrEmpty(path)) path = FindDefaultHosts();
                DateTime stamp = path != null && File.Exists(path) ? File.GetLastWriteTimeUtc(path) : default(DateTime);
                if (path != mapPath || stamp != mapStamp)
                {
                    mapPath = path;
                    mapStamp = stamp;
                    hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    if (stamp != default(DateTime))
                        foreach (string raw in File.ReadAllLines(path))
                        {
                            string line = raw.Trim();
                            if (line == "" || line.StartsWith("#")) continue;
                            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length >= 2) hosts[parts[0]] = parts[1];
                        }
                }
                string target;
                return hosts.TryGetValue(host, out target) ? target : null;
            }
        }

        // stubs/hosts.txt, looked for upwards from the current folder, then from this assembly's.
        static string FindDefaultHosts()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), Path.GetDirectoryName(typeof(WWW).Assembly.Location) })
                for (string dir = start; !string.IsNullOrEmpty(dir); dir = Path.GetDirectoryName(dir))
                {
                    string candidate = Path.Combine(dir, "stubs", "hosts.txt");
                    if (File.Exists(candidate)) return candidate;
                }
            return null;
        }
    }
}
