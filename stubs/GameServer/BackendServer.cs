// Stand-in for the game's web backend: answers the *.php endpoints, the Whirld list, the community
// world files, the music clips and the version file over HTTP on 127.0.0.1, in the plain-text formats the game's
// scripts parse, from the state in Store. Salted request keys are not checked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class BackendServer
    {
        public readonly Store State;
        public TextWriter Log; // one line a request when set
        public int Port { get; private set; }

        HttpListener listener;
        Thread thread;
        int keyCount;

        // Every music clip is this blank placeholder: one second of silence, Ogg Vorbis (22050 Hz, mono).
        static readonly byte[] Music = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "silence.ogg"));

        public BackendServer(string seedPath = null)
        {
            State = Store.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.txt"));
        }

        public void Start(int port)
        {
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Stop();
            listener.Close();
            thread.Join();
            listener = null;
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; } // stopped
                try { Serve(ctx); }
                catch (Exception e) { Log?.WriteLine("GameServer: " + e.Message); }
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string raw = req.RawUrl;
            int q = raw.IndexOf('?');
            string path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q));
            var args = new Dictionary<string, string>();
            if (q >= 0) ParseForm(raw.Substring(q + 1), args);
            if (req.HasEntityBody)
                using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) ParseForm(r.ReadToEnd(), args);
            int status;
            byte[] body;
            if (path.StartsWith("/files/") && path.EndsWith("/blob")) (status, body) = (200, Music); // the music host's clips
            else
            {
                string text;
                lock (State) (status, text) = Handle(path, args, req.RemoteEndPoint.Address.ToString());
                body = Encoding.UTF8.GetBytes(text);
            }
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
            Log?.WriteLine(req.HttpMethod + " " + raw + " -> " + status);
        }

        // application/x-www-form-urlencoded, as PHP reads $_GET and $_POST.
        static void ParseForm(string s, Dictionary<string, string> into)
        {
            foreach (string pair in s.Split('&'))
            {
                if (pair == "") continue;
                int eq = pair.IndexOf('=');
                string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                into[k] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }

        // The game's own escaping (WWW.EscapeURL): form-urlencoding, space as '+'.
        static string Escape(string s)
        {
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

        static string Num(double d) { return d.ToString("0.##", CultureInfo.InvariantCulture); }
        static (int, string) Ok(string s) { return (200, s); }
        static (int, string) NotFound(string s) { return (404, s); }
        static (int, string) Bad(string s) { return (400, s); }

        static string Arg(Dictionary<string, string> a, string key)
        {
            string v;
            return a.TryGetValue(key, out v) ? v : null;
        }

        static bool Int(Dictionary<string, string> a, string key, out int v)
        {
            return int.TryParse(Arg(a, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
        }

        (int, string) Handle(string path, Dictionary<string, string> a, string ip)
        {
            switch (path)
            {
                case "/rankingsManager.php": return Rankings(a);
                case "/storeInterface.php": return StoreRequest(a);
                case "/serverKeyGen.php": return KeyGen(a);
                case "/achInterface.php": return Achievements(a);
                case "/profiles.php": return Profile(a);
                case "/listWorlds.php": return ListWorlds(a);
                case "/worldRating.php": return WorldRating(a);
                case "/creator.php": return Create(a);
                case "/kredsPost.php": return Kreds(a);
                case "/login.php": return Login(a);
                case "/changelog.php": return Ok(State.Version);
                case "/safetyFirst.php": return Ok(ip + "|" + (State.BannedIPs.Contains(ip) ? "fail" : "pass"));
                case "/WhirldList.txt": return Ok(string.Join("\n", State.WhirldList));
            }
            if (path.StartsWith("/Worlds/"))
            {
                World w = State.FindWorld(path.Substring("/Worlds/".Length));
                return w == null ? NotFound("no such world") : Ok(w.Data);
            }
            // A Whirld the list names: a placeholder world file holding its list line (the importer stand-in builds a flat world).
            string whirld = State.WhirldList.FirstOrDefault(l => new Uri(l.Split('|')[1].Trim()).AbsolutePath == path);
            if (whirld != null) return Ok(whirld);
            // The version file: first line the current version, then the Mac and the other download.
            if (path.EndsWith("Version.txt"))
                return Ok(State.Version + "\n" + State.MacDownload + "\n" + State.OtherDownload);
            return NotFound("not found");
        }

        // rankingsManager.php?request=R&key=K&random=N&user=U[&score=S|&friend=F|&stat=S&num=N]
        (int, string) Rankings(Dictionary<string, string> a)
        {
            string request = Arg(a, "request");
            List<User> ranked = State.Ranked();
            if (request == "returnUsersFromRank") // user = "i,i+1,…": "name|points|i" for each rank held
            {
                var rows = new List<string>();
                foreach (string s in (Arg(a, "user") ?? "").Split(','))
                {
                    int i;
                    if (int.TryParse(s, out i) && i >= 0 && i < ranked.Count) rows.Add(RankRow(ranked, i));
                }
                return Ok(string.Join(",", rows));
            }
            User u = State.FindUser(Arg(a, "user"));
            if (u == null) return NotFound("unknown user");
            int me = ranked.IndexOf(u);
            switch (request)
            {
                case "submit":
                    double score;
                    if (!double.TryParse(Arg(a, "score"), NumberStyles.Float, CultureInfo.InvariantCulture, out score)) return Bad("bad score");
                    u.Score += score;
                    return Ok("updated");
                case "returnspecific":
                    return Ok(u.Points.ToString(CultureInfo.InvariantCulture));
                case "returnMyRank": // name|points|0-based rank|ranked users
                    return Ok(u.Name + "|" + u.Points + "|" + me + "|" + ranked.Count);
                case "returnMyRankRel": // the ranks around mine
                {
                    var rows = new List<string>();
                    for (int i = Math.Max(0, me - 5); i <= Math.Min(ranked.Count - 1, me + 5); i++) rows.Add(RankRow(ranked, i));
                    return Ok(string.Join(",", rows));
                }
                case "returnFriends":
                    return Ok(string.Join(",", u.Friends));
                case "addFriend":
                {
                    User f = State.FindUser(Arg(a, "friend"));
                    if (f == null) return NotFound("unknown friend");
                    if (f == u) return Bad("cannot friend yourself");
                    if (!u.Friends.Contains(f.Name, StringComparer.OrdinalIgnoreCase)) u.Friends.Add(f.Name);
                    return Ok("updated");
                }
                case "removeFriend":
                {
                    string f = Arg(a, "friend") ?? "";
                    if (u.Friends.RemoveAll(x => string.Equals(x, f, StringComparison.OrdinalIgnoreCase)) == 0) return NotFound("not a friend");
                    return Ok("updated");
                }
                case "addStat":
                case "avgStat":
                case "mostStat":
                case "leastStat":
                {
                    string name = Arg(a, "stat");
                    double num;
                    if (string.IsNullOrEmpty(name) || name.IndexOfAny(new[] { ',', ':' }) >= 0) return Bad("bad stat");
                    if (!double.TryParse(Arg(a, "num"), NumberStyles.Float, CultureInfo.InvariantCulture, out num)) return Bad("bad num");
                    Stat st;
                    bool sum = request == "addStat" || request == "avgStat"; // an average keeps its sum and count
                    if (!u.Stats.TryGetValue(name, out st)) u.Stats[name] = st = new Stat { Value = sum ? 0 : num };
                    if (sum) st.Value += num;
                    else if (request == "mostStat") st.Value = Math.Max(st.Value, num);
                    else st.Value = Math.Min(st.Value, num);
                    st.Count++;
                    return Ok("updated");
                }
            }
            return Bad("unknown request");
        }

        static string RankRow(List<User> ranked, int i)
        {
            return ranked[i].Name + "|" + ranked[i].Points + "|" + i;
        }

        // login.php, POST username, password: "0" unless both match; else the days since the last
        // login, then a "field|value|rental days" line for each store field the account holds (tokens is
        // "credits#p#s#a-b#i#day#v"; 9999 days = permanent). The first login of a day pays DailyCredits.
        public const int DailyCredits = 50;

        (int, string) Login(Dictionary<string, string> a)
        {
            User u = State.FindUser(Arg(a, "username"));
            if (u == null || u.Password != Arg(a, "password")) return Ok("0");
            DateTime today = DateTime.UtcNow.Date;
            int days = (int)(today - u.LastLogin.Date).TotalDays;
            if (days > 0) u.Credits += DailyCredits;
            u.LastLogin = today;
            var sb = new StringBuilder(days.ToString(CultureInfo.InvariantCulture));
            sb.Append("\nid|").Append(State.Users.Values.ToList().IndexOf(u) + 1).Append("|0");
            sb.Append("\ntokens|").Append(u.Credits).Append('#').Append(string.Join("#", u.Equip)).Append("|0");
            sb.Append("\npremiumcredits|").Append(u.Premium).Append("|0");
            foreach (var kv in u.Items)
            {
                DateTime until;
                int left = u.RentedUntil.TryGetValue(kv.Key, out until) ? Math.Max(0, (int)(until - today).TotalDays) : 9999;
                sb.Append('\n').Append(kv.Key).Append('|').Append(kv.Value).Append('|').Append(left);
            }
            return Ok(sb.ToString());
        }

        // storeInterface.php?username=U&request=R&serverkey=K[&field=F][&changeto=V][&ex=days]
        (int, string) StoreRequest(Dictionary<string, string> a)
        {
            User u = State.FindUser(Arg(a, "username"));
            if (u == null) return NotFound("unknown user");
            string field = Arg(a, "field");
            string to = Arg(a, "changeto") ?? "";
            int n, days;
            switch (Arg(a, "request"))
            {
                case "addcreds":
                    if (!int.TryParse(to, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return Bad("bad amount");
                    if (u.Credits + n < 0) return Ok("insufficient credits");
                    u.Credits += n;
                    return Ok("updated");
                case "changeequip": // "#p#s#a#i#day#v"
                    u.SetEquip(to.Split('#'), 1);
                    return Ok("updated");
                case "renewitem":
                    if (field == null || !u.Items.ContainsKey(field)) return Ok("not owned");
                    if (!Int(a, "ex", out days)) return Bad("bad ex");
                    DateTime from;
                    if (!u.RentedUntil.TryGetValue(field, out from) || from < DateTime.UtcNow.Date) from = DateTime.UtcNow.Date;
                    u.RentedUntil[field] = from.AddDays(days);
                    return Ok("updated");
                case "changevalue":
                    if (string.IsNullOrEmpty(field)) return Bad("no field");
                    if (field == "tokens") // "credits#p#s#a#i#day[#v]"
                    {
                        string[] parts = to.Split('#');
                        if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return Bad("bad tokens");
                        u.Credits = n;
                        u.SetEquip(parts, 1);
                    }
                    else if (field == "premiumcredits")
                    {
                        if (!int.TryParse(to, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return Bad("bad amount");
                        u.Premium = n;
                    }
                    else if (to == "") // sold
                    {
                        u.Items.Remove(field);
                        u.RentedUntil.Remove(field);
                    }
                    else
                    {
                        u.Items[field] = to;
                        if (Arg(a, "ex") != null)
                        {
                            if (!Int(a, "ex", out days)) return Bad("bad ex");
                            u.RentedUntil[field] = DateTime.UtcNow.Date.AddDays(days);
                        }
                    }
                    return Ok("updated");
            }
            return Bad("unknown request");
        }

        // serverKeyGen.php?username=H: a fresh key each call, derived from the request.
        (int, string) KeyGen(Dictionary<string, string> a)
        {
            string h = Arg(a, "username");
            if (string.IsNullOrEmpty(h)) return Bad("no username");
            byte[] d = MD5.HashData(Encoding.UTF8.GetBytes(h + "#" + (++keyCount)));
            return Ok(Convert.ToHexString(d).ToLowerInvariant());
        }

        // achInterface.php, POST username, key[, data]: with data stores the '|' flags ("Done"),
        // without returns them.
        (int, string) Achievements(Dictionary<string, string> a)
        {
            User u = State.FindUser(Arg(a, "username"));
            if (u == null) return NotFound("unknown user");
            string data = Arg(a, "data");
            if (data == null) return Ok(u.Achievements);
            u.Achievements = data;
            return Ok("Done");
        }

        // profiles.php?username=U: "0" when unknown, else
        // Username:U,Ranking:R,Credits:C,Loadout:p#s#a#i#v,Last_Login:days,XP:X,Items:N[,stat:value…]
        (int, string) Profile(Dictionary<string, string> a)
        {
            User u = State.FindUser(Arg(a, "username"));
            if (u == null) return Ok("0");
            string[] gear = { u.Equip[0], u.Equip[1], u.Equip[2], u.Equip[3], u.Equip[5] };
            bool none = gear.All(g => g == "" || g == "false" || g == "false-false");
            var sb = new StringBuilder();
            sb.Append("Username:").Append(u.Name);
            sb.Append(",Ranking:").Append(State.Ranked().IndexOf(u) + 1);
            sb.Append(",Credits:").Append(u.Credits);
            sb.Append(",Loadout:").Append(none ? "null" : string.Join("#", gear));
            sb.Append(",Last_Login:").Append((int)(DateTime.UtcNow.Date - u.LastLogin.Date).TotalDays);
            sb.Append(",XP:").Append(u.Points);
            sb.Append(",Items:").Append(u.Items.Count);
            foreach (var kv in u.Stats)
                sb.Append(',').Append(kv.Key).Append(':').Append(Num(kv.Key.StartsWith("avg") && kv.Value.Count > 0 ? kv.Value.Value / kv.Value.Count : kv.Value.Value));
            return Ok(sb.ToString());
        }

        string WorldRow(World w)
        {
            return Escape(w.Name) + "," + State.WorldBase + w.File;
        }

        static IEnumerable<World> Slice(IEnumerable<World> list, Dictionary<string, string> a)
        {
            int start, stop;
            if (!Int(a, "start", out start)) start = 0;
            if (!Int(a, "stop", out stop)) stop = int.MaxValue;
            return list.Skip(Math.Max(0, start)).Take(Math.Max(0, stop - Math.Max(0, start)));
        }

        // listWorlds.php: ?l=1 the count; ?search=U that user's worlds; ?start=&stop= newest first.
        // Records are "escName,url", each followed by '|'.
        (int, string) ListWorlds(Dictionary<string, string> a)
        {
            if (Arg(a, "l") != null) return Ok(State.Worlds.Count.ToString());
            IEnumerable<World> list;
            string search = Arg(a, "search");
            if (search != null) list = State.Worlds.Where(w => string.Equals(w.Author, search, StringComparison.OrdinalIgnoreCase));
            else list = Slice(Enumerable.Reverse(State.Worlds), a);
            return Ok(string.Concat(list.Select(w => WorldRow(w) + "|")));
        }

        // worldRating.php: ?query=l the count; ?query=returnTopConstrained&start=&stop= best rated
        // first as "escName,url=rating|"; ?query=returnRating&fname=F and ?fname=F&rating=1..5 answer
        // "R=average|count" ("unrated" before the first rating).
        (int, string) WorldRating(Dictionary<string, string> a)
        {
            string query = Arg(a, "query");
            if (query == "l") return Ok(State.Worlds.Count.ToString());
            if (query == "returnTopConstrained")
            {
                var top = State.Worlds.Select((w, i) => (w, i)).OrderByDescending(x => x.w.Average).ThenByDescending(x => x.i).Select(x => x.w);
                return Ok(string.Concat(Slice(top, a).Select(w => WorldRow(w) + "=" + Num(w.Average) + "|")));
            }
            World world = State.FindWorld(Arg(a, "fname"));
            if (world == null) return NotFound("no such world");
            if (query == null && Arg(a, "rating") != null)
            {
                int r;
                if (!Int(a, "rating", out r) || r < 1 || r > 5) return Bad("bad rating");
                world.Ratings.Add(r);
            }
            else if (query != "returnRating") return Bad("unknown query");
            return Ok(world.Ratings.Count == 0 ? "unrated" : "R=" + Num(world.Average) + "|" + world.Ratings.Count);
        }

        // creator.php, POST username, data (the editor's '$' world text): stores a new world and
        // answers its URL, the file named "<username>_…" (CWFLoader reads the creator from it).
        (int, string) Create(Dictionary<string, string> a)
        {
            string data = Arg(a, "data"), author = Arg(a, "username") ?? "NO_NAME";
            if (string.IsNullOrEmpty(data) || !data.Contains('$') || !data.Split('$')[0].Contains('*')) return Bad("bad world data");
            int n = State.Worlds.Count + 1;
            while (State.FindWorld(author + "_w" + n + ".cwf") != null) n++;
            var w = new World { File = author + "_w" + n + ".cwf", Author = author, Data = data, Name = Store.WorldName(data) };
            State.Worlds.Add(w);
            return Ok(State.WorldBase + w.File);
        }

        // kredsPost.php?gauth=&uid=&iid=: the billing check; nothing is ever paid here.
        (int, string) Kreds(Dictionary<string, string> a)
        {
            return Ok("{\"success\":false,\"error\":\"unpaid\",\"user_id\":\"" + Json(Arg(a, "uid")) + "\",\"item_id\":\"" + Json(Arg(a, "iid")) + "\"}");
        }

        static string Json(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s ?? "")
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
