// Game server stand-in: the in-memory world (accounts, role slots, characters, notices), seeded from assets/server/world.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public class World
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

        private int m_NextObjIndex = 1;

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        };

        public static World Load(string path)
        {
            return JsonSerializer.Deserialize<World>(File.ReadAllText(path), Json);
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
    public class Account
    {
        public string Cdkey;
        public string Pass;
        public string Phone;
        public List<Role> Roles = new List<Role>();
    }

    /// <summary>A role slot: its own cdkey and password for the game socket; Character null = empty slot.</summary>
    public class Role
    {
        public string Cdkey;
        public string Pass;
        /// <summary>Unix seconds when a requested deletion completes; 0 = none.</summary>
        public long DeleteAt;
        public bool Online;
        public Character Character;
    }

    public class Character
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
