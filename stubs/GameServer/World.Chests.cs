// Game server stand-in: the chests and draws: the bright and crystal chests (their keys, costs and prize pools)
// with each character's card warehouse, the treasure hunt's state of a character (its pools and costs are config rows:
// active_tbdrawboxwish*), and the daily activity calendar; seeded from assets/server/world.chests.json.
using System.Collections.Generic;

namespace GameServer
{
    public partial class World
    {
        /// <summary>The lottery chests by activity id (8 the crystal chest, 9 the bright one: the ids the client's card warehouse knows).</summary>
        public List<LotteryChest> LotteryChests = new List<LotteryChest>();

        /// <summary>The daily activity calendar: the activities of each weekday (1 Monday .. 7 Sunday).</summary>
        public List<DailyActivity> DailyActivities = new List<DailyActivity>();
    }

    public partial class Character
    {
        /// <summary>The card warehouses of the chests, by activity id: slot (1-based) and the card it holds.</summary>
        public Dictionary<int, Dictionary<int, Item>> ChestWarehouse = new Dictionary<int, Dictionary<int, Item>>();

        /// <summary>What the character has of the treasure hunt.</summary>
        public TreasureHunt TreasureHunt = new TreasureHunt();
    }

    /// <summary>
    /// A lottery chest: the key item that opens it (one key a draw, TenNums keys ten draws), else the price of one or ten
    /// draws (MoneyType 1 gold, else crystal); the prize pool by level (1 plain .. 3 best); the text of its tips button.
    /// </summary>
    public class LotteryChest
    {
        public int Id;
        public int KeyId;
        public int MoneyType;
        public int OneCount, TenNums, TenCount;
        public string Tips = "";
        public List<ChestPrize> Pool = new List<ChestPrize>();
    }

    public class ChestPrize
    {
        public int Level = 1;
        public int Id;
        public int Count = 1;
    }

    /// <summary>
    /// A character's treasure hunt: lucky keys; the board's prizes still there (tiny pool ids, null: the full board); the
    /// chosen wish (hope pool id, 0 none) and the wishes won; the gold draws made on GoldDay; the exchanges made, by
    /// "row:period", and the keys got for pets.
    /// </summary>
    public class TreasureHunt
    {
        public int Keys;
        public List<int> Board;
        public int Wish;
        public List<int> WishesWon = new List<int>();
        public int GoldDay, GoldDraws;
        public Dictionary<string, int> Exchanged = new Dictionary<string, int>();
        public int PetKeys;
    }

    /// <summary>One row of the daily calendar: picture, name, who may join, what it is, and where (FoundFlag: a go button).</summary>
    public class DailyActivity
    {
        public int Day;
        public int Grano;
        public string Name = "";
        public string Condition = "";
        public string Memo = "";
        public bool FoundFlag;
        public int MapId, X, Y;
    }
}
