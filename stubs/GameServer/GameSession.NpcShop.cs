// Game server stand-in: the NPC shops: talking to an NPC whose function is "shop" offers to buy or
// sell; the shop window carries the goods (Proto_SC_Windows.Extensions = Proto_Shop), its replies buy or sell. The play
// card's remote sale sells the bag's magic stones at the shop's price.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        private const int NpcShopMenu = 0, NpcShopBuy = 1, NpcShopSell = 2;

        /// <summary>The shop's first window: buy, sell or leave.</summary>
        private void OnNpcShop(Npc npc)
        {
            NpcShop shop = m_World.NpcShops.Find(s => s.NpcIndex == npc.NpcIndex);
            SendWindow(npc, NpcShopMenu, new NpcWindow { Type = 0, Text = shop?.Welcome ?? npc.Name, Buttons = "65|购 买|66|出 售|2|离 开" });
        }

        /// <summary>
        /// The menu's choice opens the buy or the sell window; the buy window's "list index|count" buys, the sell
        /// window's "bag slot|count|..." sells; each is answered with the window again.
        /// </summary>
        private void OnNpcShopReply(Npc npc, Proto_CS_Windows msg)
        {
            NpcShop shop = m_World.NpcShops.Find(s => s.NpcIndex == npc.NpcIndex);
            Character c = m_Role?.Character;
            if (shop == null || c == null)
            {
                return;
            }
            if (msg.Seqno == NpcShopMenu)
            {
                if (msg.Data == "1" || msg.Select == 65)
                {
                    SendShopWindow(npc, shop, NpcShopBuy);
                }
                else if (msg.Data == "2" || msg.Select == 66)
                {
                    SendShopWindow(npc, shop, NpcShopSell);
                }
                else
                {
                    SendWindow(npc, -1, new NpcWindow { Type = 4 });
                }
                return;
            }
            string[] parts = (msg.Data ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries);
            if (msg.Seqno == NpcShopBuy && parts.Length == 2 && int.TryParse(parts[0], out int index) && int.TryParse(parts[1], out int count)
                && index >= 0 && index < shop.Goods.Count && count > 0)
            {
                NpcShopGoods goods = shop.Goods[index];
                if (Fits(m_Role, goods.Id, count) && Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, goods.Price * count))
                {
                    SendItems(c.AddItem(m_World, goods.Id, count));
                }
            }
            else if (msg.Seqno == NpcShopSell)
            {
                var sold = new List<int>();
                int gold = 0;
                for (int i = 0; i + 1 < parts.Length; i += 2)
                {
                    Item item = int.TryParse(parts[i], out int slot) && slot >= 8 ? c.ItemAt(slot) : null;
                    if (item != null && int.TryParse(parts[i + 1], out int n) && n > 0 && n <= item.Pile && item.Locked == 0)
                    {
                        gold += SellPrice(item) * n;
                        c.TakeFrom(item, n);
                        sold.Add(slot);
                    }
                }
                if (sold.Count > 0)
                {
                    c.Gold += gold;
                    SendItems(sold);
                    SendMoney(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD);
                }
            }
            SendShopWindow(npc, shop, msg.Seqno == NpcShopSell ? NpcShopSell : NpcShopBuy);
        }

        /// <summary>The play card's remote sale: every magic stone (item kind 魔石) on the bag sold for what the shop pays.</summary>
        private void SellStones(Role role)
        {
            Character c = role.Character;
            List<Item> stones = c.Items.Where(i => i.Index >= 8 && i.Locked == 0 && m_World.ItemTypes.TryGetValue(i.Id, out ItemType t) && t.TypeName == "魔石").ToList();
            if (stones.Count == 0)
            {
                SendNotice(role, "背包中没有魔石");
                return;
            }
            int gold = stones.Sum(i => SellPrice(i) * i.Pile);
            c.Gold += gold;
            SendNotice(role, "出售魔石" + stones.Sum(i => i.Pile) + "个，获得" + gold + "魔币");
            stones.ForEach(i => c.TakeFrom(i, i.Pile));
            SendSlots(role, stones.Select(i => i.Index));
            SendMoney(role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD);
        }

        /// <summary>What the shop pays for one piece: half the type's cost; nothing for types that can't be sold.</summary>
        private int SellPrice(Item item)
        {
            return m_World.ItemTypes.TryGetValue(item.Id, out ItemType t) && t.Cansell ? t.Cost / 2 : 0;
        }

        private void SendShopWindow(Npc npc, NpcShop shop, int seqno)
        {
            var goods = new Proto_Shop { Currency = (int)PROTO_CURRENCY.PROTO_CURRENCY_GOLD, WelcomeMsg = shop.Welcome };
            if (seqno == NpcShopBuy)
            {
                goods.Type = PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_BUY;
                foreach (NpcShopGoods g in shop.Goods)
                {
                    Proto_ItemData item = m_World.NewItem(g.Id)?.ToProto(m_World);
                    if (item != null)
                    {
                        goods.Buys.Add(new Proto_ShopBuyItemData
                        {
                            Type = item.TypeName, Price = g.Price, Name = item.Name, Grano = item.Grano, Equips = item.Equip ?? new Proto_EquipData(), Pile = 1, Level = item.Level,
                            Durable = item.MinDurable + "/" + item.MaxDurable,
                        });
                    }
                }
            }
            else
            {
                goods.Type = PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_SELL;
                foreach (Item item in m_Role.Character.Items.Where(i => i.Index >= 8 && SellPrice(i) > 0).OrderBy(i => i.Index))
                {
                    goods.Sells.Add(new Proto_ShopSellItemData { Index = item.Index, Price = SellPrice(item), MinNum = 1, Pile = item.Pile });
                }
            }
            Send(LSSPROTO.LSSPROTO_WINDOWS_FUNC, new Proto_SC_Windows
            {
                WindowsType = 3, Seqno = seqno, Objindex = npc.ObjIndex, Name = npc.Name, AniId = npc.Image,
                Extensions = goods.ToByteString(), KUid = m_Role.Cdkey,
            });
        }
    }
}
