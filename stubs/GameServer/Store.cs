// Stand-in for the game's web backend, its state: users (password, credits, premium credits, store
// fields and rentals, equipped gear, score, friends, achievements, stats), community worlds with
// ratings, the version text and the Whirld list. A fresh server reads it from seed.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace GameServer
{
    public class User
    {
        public string Name;
        public string Password = "";
        public int Credits;
        public int Premium;
        public double Score;
        // The gear slots that follow the credits in the game's '#' inventory string:
        // primary, secondary, armour pair "a-b", item, day of the last credit change, vehicle.
        public string[] Equip = { "false", "false", "false-false", "false", "", "false" };
        // Store fields by the game's database name: "1" when bought, or the upgrade level.
        public Dictionary<string, string> Items = new Dictionary<string, string>();
        public Dictionary<string, DateTime> RentedUntil = new Dictionary<string, DateTime>();
        public List<string> Friends = new List<string>();
        public string Achievements = "";
        public Dictionary<string, Stat> Stats = new Dictionary<string, Stat>();
        public DateTime LastLogin = DateTime.UtcNow.Date;

        public long Points { get { return (long)Math.Round(Score, MidpointRounding.AwayFromZero); } }

        public void SetEquip(string[] parts, int start)
        {
            for (int i = 0; i < Equip.Length && start + i < parts.Length; i++) Equip[i] = parts[start + i];
        }
    }

    public class Stat
    {
        public double Value;
        public int Count;
    }

    public class World
    {
        public string File, Name, Author, Data;
        public List<int> Ratings = new List<int>();
        public double Average { get { return Ratings.Count == 0 ? 0 : Ratings.Average(); } }
    }

    public class Store
    {
        public string Version = "";
        public string MacDownload = "";
        public string OtherDownload = "";
        public string WorldBase = "";
        public List<string> WhirldList = new List<string>();
        public HashSet<string> BannedIPs = new HashSet<string>();
        public Dictionary<string, User> Users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        public List<World> Worlds = new List<World>(); // oldest first

        public User FindUser(string name)
        {
            User u;
            return name != null && Users.TryGetValue(name, out u) ? u : null;
        }

        public World FindWorld(string file)
        {
            return Worlds.FirstOrDefault(w => w.File == file);
        }

        // Highest score first; equal scores by name.
        public List<User> Ranked()
        {
            return Users.Values.OrderByDescending(u => u.Score).ThenBy(u => u.Name, StringComparer.OrdinalIgnoreCase).ToList();
        }

        // The world's name is the URL-escaped text before the first '*' of the first '$' chunk.
        public static string WorldName(string data)
        {
            return WebUtility.UrlDecode(data.Split('$')[0].Split('*')[0]).Replace("[Get]", "");
        }

        // Seed lines are "keyword rest"; user and world lines open a record that the lines after
        // them fill in. '#' starts a comment line.
        public static Store Load(string path)
        {
            var s = new Store();
            User u = null;
            World w = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                int sp = line.IndexOf(' ');
                string key = sp < 0 ? line : line.Substring(0, sp);
                string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
                string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                switch (key)
                {
                    case "version": s.Version = rest; break;
                    case "download": s.MacDownload = a[0]; s.OtherDownload = a[1]; break;
                    case "worldbase": s.WorldBase = rest; break;
                    case "whirld": s.WhirldList.Add(rest); break;
                    case "ban": s.BannedIPs.Add(rest); break;
                    case "user": u = new User { Name = rest }; s.Users[rest] = u; w = null; break;
                    case "password": u.Password = rest; break;
                    case "credits": u.Credits = int.Parse(rest); break;
                    case "premium": u.Premium = int.Parse(rest); break;
                    case "score": u.Score = double.Parse(rest, CultureInfo.InvariantCulture); break;
                    case "lastlogin": u.LastLogin = DateTime.UtcNow.Date.AddDays(-int.Parse(rest)); break;
                    case "equip": u.SetEquip(rest.Split('#'), 0); break;
                    case "item":
                        u.Items[a[0]] = a[1];
                        if (a.Length > 2) u.RentedUntil[a[0]] = DateTime.UtcNow.Date.AddDays(int.Parse(a[2]));
                        break;
                    case "friend": u.Friends.Add(rest); break;
                    case "ach": u.Achievements = rest; break;
                    case "stat":
                        u.Stats[a[0]] = new Stat { Value = double.Parse(a[1], CultureInfo.InvariantCulture), Count = a.Length > 2 ? int.Parse(a[2]) : 1 };
                        break;
                    case "world": w = new World { File = a[0], Author = a[1] }; s.Worlds.Add(w); u = null; break;
                    case "rating": foreach (string r in a) w.Ratings.Add(int.Parse(r)); break;
                    case "data": w.Data = rest; w.Name = WorldName(rest); break;
                    default: throw new InvalidDataException(path + ": unknown seed line: " + line);
                }
            }
            return s;
        }
    }
}
