// Game server stand-in: the in-memory world (accounts, role slots, characters, notices), seeded from assets/server/world.json
// and the seed files world.*.json merged over it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class World
    {
        public int ServerNumber = 1;
        public int RoleSlots = 3;
        public StartPoint Start = new StartPoint();
        public List<Account> Accounts = new List<Account>();
        public List<Notice> Notices = new List<Notice>();
        public List<Notice> HolidayNotices = new List<Notice>();
        public List<ServerGroup> ServerGroups = new List<ServerGroup>();

        /// <summary>SMS codes sent, by phone.</summary>
        public Dictionary<string, string> Codes = new Dictionary<string, string>();

        /// <summary>The folder of world.json (assets/server), set by Load.</summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public string Folder = "";

        private int m_NextObjIndex = 1;

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            Converters = { new ProtoJsonConverter() },
        };

        /// <summary>
        /// The seed files merged over world.json, in this order: a later file's values win and its array items come after
        /// the earlier ones'. Any other world.*.json beside them follows, in name order.
        /// </summary>
        private static readonly string[] SeedOrder =
        {
            "world.town.json", "world.account.json", "world.maps.json", "world.battle.json", "world.items.json", "world.pets.json",
            "world.character.json", "world.shops.json", "world.social.json", "world.hub.json", "world.chests.json", "world.games.json",
            "world.events.json",
        };

        /// <summary>world.json, then each world.*.json beside it (in SeedOrder) merged over it.</summary>
        public static World Load(string path)
        {
            JsonNode root = JsonNode.Parse(File.ReadAllText(path));
            foreach (string part in Directory.GetFiles(Path.GetDirectoryName(path), "world.*.json")
                .OrderBy(f => Array.IndexOf(SeedOrder, Path.GetFileName(f)) is int i && i >= 0 ? i : SeedOrder.Length)
                .ThenBy(f => f, StringComparer.Ordinal))
            {
                root = Merge(root, JsonNode.Parse(File.ReadAllText(part)));
            }
            World world = root.Deserialize<World>(Json);
            world.Folder = Path.GetDirectoryName(Path.GetFullPath(path));
            return world;
        }

        /// <summary>
        /// Objects merge by key; an array's item merges into the item of the same identity (IdentityKeys), or is added
        /// when there is none; an item without one merges into the item at its place (or is added past the end).
        /// Other values are replaced.
        /// </summary>
        private static readonly string[] IdentityKeys = { "cdkey", "npcIndex", "index", "id" };

        /// <summary>The first identity key of an object item and its value, or null.</summary>
        private static string Identity(JsonNode item)
        {
            string key = item is JsonObject o ? IdentityKeys.FirstOrDefault(o.ContainsKey) : null;
            return key == null ? null : key + "=" + item[key]?.ToJsonString();
        }

        private static JsonNode Merge(JsonNode into, JsonNode from)
        {
            if (into is JsonObject o && from is JsonObject f)
            {
                foreach (string key in f.Select(p => p.Key).ToList())
                {
                    JsonNode value = f[key];
                    f.Remove(key);
                    JsonNode old = o.ContainsKey(key) ? o[key] : null;
                    JsonNode merged = old == null ? value : Merge(old, value);
                    if (merged != old)
                    {
                        o[key] = merged;
                    }
                }
                return o;
            }
            if (into is JsonArray a && from is JsonArray b)
            {
                var items = b.ToList();
                b.Clear();
                for (int i = 0; i < items.Count; i++)
                {
                    int at = Identity(items[i]) is string id ? a.ToList().FindIndex(x => Identity(x) == id) : i < a.Count ? i : -1;
                    if (at < 0)
                    {
                        a.Add(items[i]);
                        continue;
                    }
                    JsonNode merged = Merge(a[at], items[i]);
                    if (merged != a[at])
                    {
                        a[at] = merged;
                    }
                }
                return a;
            }
            return from;
        }

        public Account FindAccount(string cdkey)
        {
            return Accounts.FirstOrDefault(a => a.Cdkey == cdkey);
        }

        public Role FindRole(string cdkey)
        {
            return Accounts.SelectMany(a => a.Roles).FirstOrDefault(r => r.Cdkey == cdkey);
        }

        public bool NameTaken(string name)
        {
            return Accounts.SelectMany(a => a.Roles).Any(r => r.Character != null && r.Character.Name == name);
        }

        public int NextObjIndex()
        {
            return m_NextObjIndex++;
        }
    }

    public class StartPoint
    {
        public int MapId;
        public int Floor = 1000;
        public int X = 50;
        public int Y = 50;
        public int MaxX = 100;
        public int MaxY = 100;
        public int Bgm;
        public string MapName = "";
    }

    /// <summary>A platform account (the phone number) with its role slots.</summary>
    public partial class Account
    {
        public string Cdkey;
        public string Pass;
        public string Phone;
        public List<Role> Roles = new List<Role>();
    }

    /// <summary>A role slot: its own cdkey and password for the game socket; Character null = empty slot.</summary>
    public partial class Role
    {
        public string Cdkey;
        public string Pass;
        /// <summary>Unix seconds when a requested deletion completes; 0 = none.</summary>
        public long DeleteAt;
        public bool Online;
        public Character Character;
    }

    public partial class Character
    {
        public string Name;
        public int Imgno;
        public int Job;
        public int Level = 1;
        public int Hp, MaxHp, Mp, MaxMp;
        public int Exp;
        public long MaxExp = 100;
        public int Vital, Str, Tgh, Quick, Magic;
        public int Earth, Water, Fire, Wind;
        public int Gold;
        public int MapId, Floor, X, Y;
    }

    /// <summary>A group of lines of the server list; every line is this stand-in's game socket.</summary>
    public class ServerGroup
    {
        public string GroupName = "";
        public List<ServerLine> Servers = new List<ServerLine>();
    }

    public class ServerLine
    {
        public string Name = "";
        public int Index;
        public int Hot;
        public int MobiFlag;
    }

    public class Notice
    {
        public int Type;
        public string Title = "";
        public string BannerName = "";
        public string Information = "";
        public string Content = "";
    }
}
