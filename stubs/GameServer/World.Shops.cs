// Game server stand-in: shops and money: the mall's tabs and goods, the NPC shops, the character's
// currencies, stalls and their sales log, the banks, and the top-up orders (unpaid unless a test marks them paid);
// seeded from assets/server/world.shops.json.
using System;
using System.Collections.Generic;
using System.Linq;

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

        /// <summary>The goods of the NPCs whose function is "shop", by NPC index.</summary>
        public List<NpcShop> NpcShops = new List<NpcShop>();

        /// <summary>Stall rules: hours a stall stays open (and one extension adds), the gold an extension costs, the sale tax in percent.</summary>
        public int StallHours = 2;
        public int StallExtendPrice = 100;
        public int StallTaxPercent = 2;

        /// <summary>Gold that opens more bank cells (5 item cells or 1 pet place).</summary>
        public int BankCellPrice = 1000;

        /// <summary>The looks a stall can take (Proto_SkinInfo: price and picture).</summary>
        public List<StallSkin> StallSkins = new List<StallSkin>();

        /// <summary>When the easter egg and the fruity box end (Unix seconds), until the activities part keeps the events.</summary>
        public int EggEnd, FruityEnd;

        /// <summary>The flash sale (store 0) and the single-buy store (1).</summary>
        public List<FlashGoods> FlashSales = new List<FlashGoods>();

        /// <summary>The paid promotions, tabs of the activity panel: Kind is the page (首充奖励, 累充活动, 至尊特权, 特权月卡, 萌子理财).</summary>
        public List<Promotion> Promotions = new List<Promotion>();

        /// <summary>Payment platforms offered for a top-up, key and name.</summary>
        public Dictionary<string, string> PayPlats = new Dictionary<string, string>();

        /// <summary>Top-up orders; each stays unpaid until a test's own call marks it paid.</summary>
        public List<RechargeOrder> Orders = new List<RechargeOrder>();

        /// <summary>The characters whose stall is open.</summary>
        public IEnumerable<Role> Stalls()
        {
            foreach (Account a in Accounts)
            {
                foreach (Role r in a.Roles)
                {
                    if (r.Character?.Stall?.Open == true)
                    {
                        yield return r;
                    }
                }
            }
        }

        /// <summary>
        /// A test's own call (billing never pays by itself): marks the order of a character on a map paid and gives
        /// it what the order bought, pushed.
        /// </summary>
        public bool MarkPaid(string orderId)
        {
            lock (this)
            {
                RechargeOrder order = Orders.Find(o => o.Id == orderId && !o.Paid);
                Role role = order == null ? null : FindRole(order.Cdkey);
                if (role?.Character == null)
                {
                    return false;
                }
                GameSession session = MapSessions.Find(s => s.Role == role);
                if (session == null)
                {
                    return false;
                }
                order.Paid = true;
                role.Character.RechargeTotal += order.Rmb;
                if (order.Currency == PROTO_CURRENCY.PROTO_CURRENCY_NONE)
                {
                    session.GrantOrder(order.RechargeId);
                }
                else
                {
                    session.Credit(order.Currency, order.Amount);
                }
                return true;
            }
        }
    }

    public partial class Character
    {
        public int Crystal, LockCrystal, MagicCore, SharePoint;

        /// <summary>Goods bought from limited mall rows, by "tab:index".</summary>
        public Dictionary<string, int> ShopBought = new Dictionary<string, int>();

        /// <summary>The character's stall (null until first used) and its sales and purchases log, newest first.</summary>
        public Stall Stall;
        public List<StallLog> StallLogs = new List<StallLog>();

        /// <summary>The character's own bank.</summary>
        public Bank Bank = new Bank();

        /// <summary>Money paid for top-ups (yuan).</summary>
        public int RechargeTotal;

        /// <summary>Flash-sale goods priced in yuan that wait for their payment, until when (Unix seconds).</summary>
        public Dictionary<int, int> FlashPay = new Dictionary<int, int>();

        /// <summary>What the character has of the paid promotions.</summary>
        public PaidPromotions Promotions = new PaidPromotions();

        /// <summary>The fruity box's score that its exchange shop takes, until the activities part keeps the box.</summary>
        public int FruityScore;
    }

    public partial class Account
    {
        /// <summary>The bank that the account's characters share.</summary>
        public Bank Bank = new Bank();
    }

    /// <summary>A player's stall: listed goods, open on a map spot until Until (Unix seconds).</summary>
    public class Stall
    {
        public string Name = "";
        public bool Open;
        public int Until;
        public int MapId, Floor, X, Y;
        public int ObjIndex;
        public int Skin;
        public int NextId = 1;
        public List<StallGoods> Goods = new List<StallGoods>();

        /// <summary>The client's stall status: 1 nothing listed, 3 listed but not open, 2 open.</summary>
        public int Status
        {
            get { return Open ? 2 : Goods.Count > 0 ? 3 : 1; }
        }
    }

    /// <summary>One listing: an item (Type 1) or a pet (Type 2), priced per piece in gold (PricType 0) or crystal (1).</summary>
    public class StallGoods
    {
        public string Id = "";
        public int Type = 1;
        public int PricType;
        public int Pric;
        public Item Item;
        public Proto_PetInfo Pet;
    }

    /// <summary>A line of the stall log: a sale (Earn, to be claimed; Flg 1 once claimed) or a purchase.</summary>
    public class StallLog
    {
        public int Id;
        public bool Earn;
        public string Text = "";
        public int Currency;
        public int Pric;
        public int Flg;
        public int Time;
        public Item Item;
        public Proto_PetInfo Pet;
    }

    public class StallSkin
    {
        public int Pric;
        public int GraNo;
    }

    /// <summary>A bank: gold, item cells (Item.Index is the cell) and pet places.</summary>
    public class Bank
    {
        public int Gold;
        public int ItemGrids = 10;
        public int PetGrids = 2;
        public List<Item> Items = new List<Item>();
        public List<Proto_PetInfo> Pets = new List<Proto_PetInfo>();
    }

    /// <summary>An NPC's shop: what it sells (item id and gold price); it buys back bag items at half their cost.</summary>
    public class NpcShop
    {
        public int NpcIndex;
        public string Welcome = "";
        public List<NpcShopGoods> Goods = new List<NpcShopGoods>();
    }

    public class NpcShopGoods
    {
        public int Id;
        public int Price;
    }

    /// <summary>
    /// One of a flash sale's goods: GoodsType 3 an item (ItemId, Count), 2 gold (Money); priced NowPrice in gold
    /// (BuyType 1), crystal (2) or yuan (3, through the recharge row ChargeId); Nums left in stock.
    /// </summary>
    public class FlashGoods
    {
        public int Store;
        public int GoodsId;
        public int GoodsType = 3;
        public int Money;
        public int ItemId;
        public int Count = 1;
        public int BuyType = 1;
        public int OrgPrice, NowPrice;
        public int Nums;
        public int StartTime, EndTime;
        public int ChargeId;
    }

    public class Promotion
    {
        public int Id;
        public string Name = "";
        public string Kind = "";
        /// <summary>When it ends (Unix seconds).</summary>
        public int End;
    }

    /// <summary>
    /// A character's promotions: the first top-up's reward and the accumulated top-up's tiers claimed; the supreme card
    /// (until when, -1 for good; its settings and the period of each reward last claimed); the enjoy and play cards'
    /// ends, the day the enjoy card's reward was claimed and its switches; the investment plan and its steps claimed.
    /// </summary>
    public class PaidPromotions
    {
        public bool FirstClaimed;
        public List<int> TotalClaimed = new List<int>();
        public int SupremeUntil;
        public bool[] SupremeSettings = new bool[2];
        public int[] SupremeClaimed = new int[3];
        public int TqkTime, ZzkTime, TqkDay;
        public bool TqkDele, Noencount;
        public bool InvestBought;
        public List<int> InvestClaimed = new List<int>();
    }

    /// <summary>A top-up order: the recharge row (or a custom magic-core amount), what it gives once paid.</summary>
    public class RechargeOrder
    {
        public string Id = "";
        public string Cdkey = "";
        public int RechargeId;
        public string Plat = "";
        public int Rmb;
        public PROTO_CURRENCY Currency;
        public int Amount;
        public bool Paid;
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
    /// limits the buys to LimitMax; Special above 0 is the sale price; Args [1, character, seconds] marks a skin (Id the
    /// cosmetic's).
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
