// Game server stand-in: shops and money (part P08): the mall's tabs and goods, the character's currencies,
// seeded from assets/server/world.p08.json.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class World
    {
        /// <summary>The timed sale shown on entering the game: the first tab's goods with a sale price, between these dates.</summary>
        public LimitSale LimitSale = new LimitSale();

        /// <summary>The mall: its tabs in order, each with its goods.</summary>
        public List<ShopTab> Shops = new List<ShopTab>();

        public ShopTab FindShop(int index)
        {
            return Shops.Find(s => s.Index == index);
        }
    }

    public partial class Character
    {
        public int Crystal, LockCrystal, MagicCore, SharePoint;

        /// <summary>Goods bought from limited mall rows, by "tab:index".</summary>
        public Dictionary<string, int> ShopBought = new Dictionary<string, int>();

    }

    public class LimitSale
    {
        public DateTime Start;
        public DateTime End;
    }

    /// <summary>A mall tab: CurrencyType is the client's price type (1 crystal, 2 gold, 11 share points, 19 magic core).</summary>
    public class ShopTab
    {
        public int Index;
        public string Name = "";
        public int CurrencyType = 1;
        public List<ShopGoods> Goods = new List<ShopGoods>();
    }

    /// <summary>
    /// One row of a mall tab: Tp 1 an item (Id, Count), Tp 3 a currency (Id = PROTO_CURRENCY); Type above 0
    /// limits the buys to LimitMax; Special above 0 is the sale price; Args [1, character, seconds] marks a skin.
    /// </summary>
    public class ShopGoods
    {
        public int Index;
        public int Type;
        public int LimitMax;
        public int Price;
        public int Special;
        public bool Isband;
        public string Desc = "";
        public Dictionary<string, bool> Classify = new Dictionary<string, bool>();
        public List<int> Args = new List<int>();
        public int Tp = 1;
        public int Id;
        public int Count = 1;
    }
}
