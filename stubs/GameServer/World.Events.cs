// Game server stand-in: what the world keeps of the magical ruins draw, the space-travel rockets,
// the five-blessings wheel and the world boss chests. Their pools and costs are config rows (GameSession.Events);
// how long they run and each character's part in them are the world's, seeded from assets/server/world.events.json.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class World
    {
        /// <summary>When the server started (Unix seconds): the events count their days from it.</summary>
        public readonly int StartedAt = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>Days the space travel and the five blessings run (the ruins run their config's RunDay).</summary>
        public int SpaceDays, FiveDays;

        /// <summary>The world boss chests' grades (1 best .. 3) and the goods each grade gives.</summary>
        public List<BossChest> BossChests = new List<BossChest>();

        /// <summary>The characters that drew in the ruins, most draws first (the earlier of equal ones first).</summary>
        public List<Role> RuinsRanks()
        {
            return Accounts.SelectMany(a => a.Roles).Where(r => r.Character?.RuinsDraws > 0)
                .OrderByDescending(r => r.Character.RuinsDraws).ThenBy(r => r.Character.RuinsLast).ToList();
        }
    }

    public partial class Account
    {
        /// <summary>The account passed the five blessings' phone check.</summary>
        public bool FiveVerified;
    }

    public partial class Role
    {
        /// <summary>The login reply's AdvancedVersion (the client's advanced edition: the ruins instead of the five blessings).</summary>
        public int AdvancedVersion;
    }

    public partial class Character
    {
        /// <summary>Draws made in the ruins (the ranking's score), when the last was made, the day of the last free draw.</summary>
        public int RuinsDraws, RuinsLast, RuinsFreeDay = -1;

        /// <summary>The rocket pool's rows won in this round (all won: a new round).</summary>
        public List<int> RocketsWon = new List<int>();

        /// <summary>The wheel's rows drawn in this round, the wish (row of the hope pool), the draws of this round.</summary>
        public List<int> FiveDrawn = new List<int>();
        public int FiveWish, FiveDraws;

        /// <summary>World boss chests won and not yet picked.</summary>
        public int BossBoxes;
    }

    /// <summary>A grade of the world boss chests: its goods (Type 1 item, 3 currency).</summary>
    public class BossChest
    {
        public int Grade;
        public int Type = 1;
        public int Id;
        public int Count = 1;
    }
}
