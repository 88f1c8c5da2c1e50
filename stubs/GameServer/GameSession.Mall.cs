// Game server stand-in: shops and money: the mall and its timed sale, the character's currencies. The
// NPC shops, stalls, banks and top-ups are in GameSession.NpcShop/Stall/Bank/Recharge.cs beside this one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterShops()
        {
            m_Handlers[LSSPROTO.LSSPROTO_SHOP_FUNC] = OnShop;
            m_Handlers[LSSPROTO.LSSPROTO_STREET_FUNC] = OnStreet;
            m_Handlers[LSSPROTO.LSSPROTO_AUCTIONHOUSE_FUNC] = OnStallMarket;
            m_Handlers[LSSPROTO.LSSPROTO_BANK_FUNC] = data => OnBank(data, false);
            m_Handlers[LSSPROTO.LSSPROTO_ACCOUNT_BANK_FUNC] = data => OnBank(data, true);
            m_Handlers[LSSPROTO.LSSPROTO_RECHARGE_FUNC] = OnRecharge;
            m_Handlers[LSSPROTO.LSSPROTO_FLASHSALE_FUNC] = data => OnFlashSale(data, 0);
            m_Handlers[LSSPROTO.LSSPROTO_FLASHLIMIT_FUNC] = data => OnFlashSale(data, 1);
            Chain(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, OnActivity);
            Chain(LSSPROTO.LSSPROTO_MULTI_FUNC, data =>
            {
                // "获取多控" comes once the first map is in and the map's sidebar listens: the sales' states for its buttons.
                if (Proto_CS_Multi.Parser.ParseFrom(data).Type == "获取多控" && m_Role?.Character != null)
                {
                    SendFlashSaleState();
                    SendExchangeStates();
                }
                return false;
            });
            Chain(LSSPROTO.LSSPROTO_EASTEREGG_FUNC, OnEggExchange);
            Chain(LSSPROTO.LSSPROTO_BOX_FRUITY, OnFruityExchange);
            NpcFuns["shop"] = OnNpcShop;
            NpcReplies["shop"] = OnNpcShopReply;
            NpcFuns["bank"] = npc => OpenBank(m_Role);
            m_OnCharLogin.Add(() =>
            {
                SendMoney(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE, PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT);
                SendLimitSale();
                SendBankState(m_Role, true);
                SendStallVendors();
                SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SUPREME_TIME, p => p.SupremeTime = m_Role.Character.Promotions.ZzkTime);
                SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_PRIVILEGE_TIME, p => p.PrivilegeTime = m_Role.Character.Promotions.TqkTime);
            });
        }

        /// <summary>ACTIVITY requests of this part: the remote bank and sale and the promotions; the others go on to the activities' handler.</summary>
        private bool OnActivity(byte[] data)
        {
            var msg = Proto_CS_Activity.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (role?.Character == null)
            {
                return false;
            }
            if (msg.Type == "远程个人仓库" || msg.Type == "远程出售魔石")
            {
                // The remote bank and sale come with the play card.
                if (role.Character.Promotions.ZzkTime <= Now())
                {
                    SendNotice(role, "畅玩卡未开通");
                }
                else if (msg.Type == "远程个人仓库")
                {
                    OpenBank(role);
                }
                else
                {
                    SellStones(role);
                }
                return true;
            }
            return OnPromotion(msg, role);
        }

        /// <summary>The character's bank: its contents, then the window that opens it.</summary>
        private void OpenBank(Role role)
        {
            SendBankState(role, false);
            Send(LSSPROTO.LSSPROTO_BANK_FUNC, new Proto_SC_Bank { OpenWindow = "Bank", KUid = role.Cdkey });
        }

        /// <summary>The mall: "商店列表" gives the tabs, "商品列表" a tab's goods, "购买商品" buys Infos.Num of the row Infos.Index.</summary>
        private void OnShop(byte[] data)
        {
            var msg = Proto_CS_Shop.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null)
            {
                return;
            }
            var reply = new Proto_SC_Shop { Type = msg.Type, TabIndex = msg.TabIndex, KUid = msg.KUid };
            ShopTab tab = m_World.FindShop(msg.TabIndex);
            if (msg.Type == "商店列表")
            {
                reply.Tabs.AddRange(m_World.Shops.Select(s => new Proto_ShopTabData { Index = s.Index, Name = s.Name, CurrencyType = s.CurrencyType }));
            }
            else if (tab == null)
            {
                SendNotice(role, "商店不存在");
                return;
            }
            else if (msg.Type == "商品列表")
            {
                reply.Items.AddRange(tab.Goods.Select(g => ShopRow(c, tab, g)));
            }
            else if (msg.Type == "购买商品")
            {
                ShopGoods goods = tab.Goods.Find(g => g.Index == msg.Infos?.Index);
                int num = msg.Infos?.Num ?? 0;
                if (goods == null || num <= 0)
                {
                    SendNotice(role, "商品不存在");
                    return;
                }
                string key = tab.Index + ":" + goods.Index;
                c.ShopBought.TryGetValue(key, out int bought);
                if (goods.Type > 0 && bought + num > goods.LimitMax)
                {
                    SendNotice(role, "已超过限购数量");
                    return;
                }
                PROTO_CURRENCY currency = goods.Isband || tab.Index != m_World.Shops[0].Index ? ShopCurrency(tab.CurrencyType) : PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL;
                bool skin = goods.Args.Count > 0 && goods.Args[0] == 1;
                if (skin && c.Cosmetics.Contains(goods.Id))
                {
                    SendNotice(role, "已拥有该外观");
                    return;
                }
                if (goods.Tp == 1 && !skin && !Fits(role, goods.Id, goods.Count * num) || !Pay(role, currency, (goods.Special > 0 ? goods.Special : goods.Price) * num))
                {
                    return;
                }
                c.ShopBought[key] = bought + num;
                if (skin)
                {
                    c.Cosmetics.Add(goods.Id);
                }
                else if (goods.Tp == 3)
                {
                    AddMoney(c, (PROTO_CURRENCY)goods.Id, goods.Count * num);
                    SendMoney(role, (PROTO_CURRENCY)goods.Id);
                }
                else
                {
                    SendItems(c.AddItem(m_World, goods.Id, goods.Count * num));
                }
                reply.Items.Add(ShopRow(c, tab, goods));
            }
            else
            {
                return;
            }
            Send(LSSPROTO.LSSPROTO_SHOP_FUNC, reply);
        }

        /// <summary>The timed sale, while it runs: the first mall tab's goods that have a sale price.</summary>
        private void SendLimitSale()
        {
            LimitSale sale = m_World.LimitSale;
            if (m_World.Shops.Count == 0 || DateTime.Now < sale.Start || DateTime.Now > sale.End)
            {
                return;
            }
            var msg = new Proto_SC_NewYearsDay2025
            {
                Sdate1 = sale.Start.ToString("yyyy-MM-dd"), Sdate2 = sale.End.ToString("yyyy-MM-dd"),
                Btime = (int)new DateTimeOffset(sale.Start).ToUnixTimeSeconds(), Etime = (int)new DateTimeOffset(sale.End).ToUnixTimeSeconds(),
            };
            foreach (ShopGoods g in m_World.Shops[0].Goods.Where(g => g.Special > 0 && g.Tp == 1))
            {
                msg.ShopList.Add(new Proto_SC_NewYearsDay2025_ShopList { Item = m_World.NewItem(g.Id, g.Count)?.ToProto(m_World) });
            }
            Send(LSSPROTO.LSSPROTO_NEWYEARSDAY2025, msg);
        }

        private Proto_ShopItemData ShopRow(Character c, ShopTab tab, ShopGoods g)
        {
            c.ShopBought.TryGetValue(tab.Index + ":" + g.Index, out int bought);
            var row = new Proto_ShopItemData
            {
                Index = g.Index, Type = g.Type, Desc = g.Desc, LimitNum = bought, LimitMax = g.LimitMax,
                Special = g.Special, Price = g.Price, Isband = g.Isband,
            };
            row.Classify.Add(g.Classify);
            row.Args.AddRange(g.Args);
            row.Item.Add(new Proto_AwardData
            {
                Tp = g.Tp, Id = g.Id, Count = g.Count,
                Item = g.Args.Count > 0 && g.Args[0] == 1 ? SkinGoods(g.Id) : g.Tp == 1 ? m_World.NewItem(g.Id, g.Count)?.ToProto(m_World) : null,
            });
            return row;
        }

        /// <summary>A skin on sale, shown by its name and picture (the character cosmetics of that id).</summary>
        private Proto_ItemData SkinGoods(int id)
        {
            Cosmetic skin = m_World.Cosmetics.FirstOrDefault(x => x.Id == id);
            return new Proto_ItemData { Id = id, Name = skin?.Name ?? "", Grano = skin?.Image ?? 0, Pile = 1, UseFlag = true, Equip = new Proto_EquipData() };
        }

        /// <summary>The mall tab's price type as the client reads it (StoreMainPanel.GetCurrType).</summary>
        private static PROTO_CURRENCY ShopCurrency(int type)
        {
            switch (type)
            {
                case 2: return PROTO_CURRENCY.PROTO_CURRENCY_GOLD;
                case 11: return PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT;
                case 19: return PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE;
                default: return PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL;
            }
        }

        /// <summary>Takes amount of the currency (bound crystal first for CRYSTAL_ALL) and pushes it; too little gets a notice and takes nothing.</summary>
        private bool Pay(Role role, PROTO_CURRENCY currency, int amount)
        {
            Character c = role.Character;
            if (amount < 0 || AmountOf(c, currency) < amount)
            {
                SendNotice(role, "货币不足");
                return false;
            }
            AddMoney(c, currency, -amount);
            SendMoney(role, currency);
            return true;
        }

        /// <summary>Gives amount of the currency to this session's character and pushes it (a paid top-up).</summary>
        public void Credit(PROTO_CURRENCY currency, int amount)
        {
            AddMoney(m_Role.Character, currency, amount);
            SendMoney(m_Role, currency);
        }

        /// <summary>How much of the currency the character has; CRYSTAL_ALL counts crystal and bound crystal.</summary>
        private static int AmountOf(Character c, PROTO_CURRENCY currency)
        {
            switch (currency)
            {
                case PROTO_CURRENCY.PROTO_CURRENCY_GOLD: return c.Gold;
                case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL: return c.Crystal + c.LockCrystal;
                case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL: return c.Crystal;
                case PROTO_CURRENCY.PROTO_CURRENCY_BIND_CRYSTAL: return c.LockCrystal;
                case PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE: return c.MagicCore;
                case PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT: return c.SharePoint;
                default: return 0;
            }
        }

        /// <summary>Adds amount (taken when negative) of the currency; CRYSTAL_ALL takes bound crystal first.</summary>
        public static void AddMoney(Character c, PROTO_CURRENCY currency, int amount)
        {
            switch (currency)
            {
                case PROTO_CURRENCY.PROTO_CURRENCY_GOLD: c.Gold += amount; break;
                case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL: c.Crystal += amount; break;
                case PROTO_CURRENCY.PROTO_CURRENCY_BIND_CRYSTAL: c.LockCrystal += amount; break;
                case PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE: c.MagicCore += amount; break;
                case PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT: c.SharePoint += amount; break;
                case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL:
                    int bound = amount < 0 ? Math.Max(amount, -c.LockCrystal) : 0;
                    c.LockCrystal += bound;
                    c.Crystal += amount - bound;
                    break;
            }
        }

        /// <summary>Pushes the character's amounts of these currencies (the crystals: crystal and bound crystal), through PlayerFields.</summary>
        private void SendMoney(Role role, params PROTO_CURRENCY[] currencies)
        {
            Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, PlayerFields(role.Cdkey, role.Character, 0, currencies.SelectMany(MoneyFields)));
        }

        /// <summary>The character's fields that hold the currency.</summary>
        private static PROTO_PLAYER_TYPE[] MoneyFields(PROTO_CURRENCY currency)
        {
            switch (currency)
            {
                case PROTO_CURRENCY.PROTO_CURRENCY_GOLD: return new[] { PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD };
                case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL:
                case PROTO_CURRENCY.PROTO_CURRENCY_BIND_CRYSTAL:
                case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL:
                    return new[] { PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CRYSTAL, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LOCKCRYSTAL };
                case PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE: return new[] { PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGICCORE };
                case PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT: return new[] { PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SHAREPOINT };
                default: return new PROTO_PLAYER_TYPE[0];
            }
        }

        /// <summary>Whether count of the item fits into the bag; a notice says so when it doesn't.</summary>
        private bool Fits(Role role, int id, int count)
        {
            Character c = role.Character;
            if (c.AddItem(m_World, id, count) == null)
            {
                SendNotice(role, "背包空间不足");
                return false;
            }
            c.TakeItem(id, count);
            return true;
        }
    }
}
