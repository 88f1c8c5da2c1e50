// Game server stand-in: the event exchange shops and the flash sales. The exchange shops' goods are the
// config rows of the easter-egg and fruity-box shops; the flash sales (store 0, and the single-buy store 1) are the
// world's rows, announced on entering the game while they run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>"兑换奖励": Nums of the easter-egg shop's row Index, paid with its price item from the bag.</summary>
        private bool OnEggExchange(byte[] data)
        {
            var msg = Proto_CS_EasterEgg.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (msg.Type != "兑换奖励" || role?.Character == null)
            {
                return false;
            }
            Character c = role.Character;
            JsonNode row = m_World.ConfigRow("active_tbeastereggshopconfig", "Id", msg.Index);
            JsonNode price = row?["Price"]?[0];
            if (price != null && ExchangeShopGoods(role, "egg", row, row["Items"], msg.Nums,
                () => c.CountItem((int)price["Id"]) >= (int)price["Count"] * msg.Nums, () => SendItems(c.TakeItem((int)price["Id"], (int)price["Count"] * msg.Nums))))
            {
                var reply = new Proto_SC_EasterEgg { Type = msg.Type, KUid = role.Cdkey };
                reply.Shop.Add(ShopExchanged(c, "egg"));
                Send(LSSPROTO.LSSPROTO_EASTEREGG_FUNC, reply);
            }
            return true;
        }

        /// <summary>"兑换商品": Count of the fruity-box shop's row Id, paid with the box's score.</summary>
        private bool OnFruityExchange(byte[] data)
        {
            var msg = Proto_CS_FruityBox.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (msg.Type != "兑换商品" || role?.Character == null)
            {
                return false;
            }
            Character c = role.Character;
            JsonNode row = m_World.ConfigRow("active_tbfruityboxshopconfig", "Id", msg.Id);
            int cost = ((int?)row?["Score"] ?? 0) * msg.Count;
            if (row != null && ExchangeShopGoods(role, "fruity", row, row["Goods"], msg.Count, () => c.FruityScore >= cost, () => c.FruityScore -= cost))
            {
                var reply = new Proto_SC_FruityBox { Type = msg.Type, Score = c.FruityScore, KUid = role.Cdkey };
                reply.Shop.Add(ShopExchanged(c, "fruity"));
                Send(LSSPROTO.LSSPROTO_BOX_FRUITY, reply);
            }
            return true;
        }

        /// <summary>An exchange of count times the row's goods: within its limit, when affordable and they fit; pay then runs.</summary>
        private bool ExchangeShopGoods(Role role, string shop, JsonNode row, JsonNode goods, int count, Func<bool> affordable, Action pay)
        {
            Character c = role.Character;
            string key = shop + ":" + (int)row["Id"];
            c.ShopBought.TryGetValue(key, out int bought);
            int limit = (int?)row["Limit"] ?? 0;
            if (count <= 0 || limit > 0 && bought + count > limit)
            {
                SendNotice(role, "已超过兑换次数");
                return false;
            }
            if (!affordable())
            {
                SendNotice(role, "兑换所需不足");
                return false;
            }
            var awards = goods.AsArray().Select(g => ((int)g["Type"], (int)g["Id"], (int)g["Count"] * count)).ToList();
            if (!FitAll(role, awards))
            {
                return false;
            }
            pay();
            c.ShopBought[key] = bought + count;
            Give(role, awards);
            return true;
        }

        /// <summary>Awards (Type 1 an item, 3 a currency) to the character, pushed.</summary>
        private void Give(Role role, IEnumerable<(int Type, int Id, int Count)> awards)
        {
            foreach (var a in awards)
            {
                if (a.Type == 1)
                {
                    SendItems(role.Character.AddItem(m_World, a.Id, a.Count));
                }
                else if (a.Type == 3)
                {
                    AddMoney(role.Character, (PROTO_CURRENCY)a.Id, a.Count);
                    SendMoney(role, (PROTO_CURRENCY)a.Id);
                }
            }
        }

        /// <summary>The exchanges made in a shop: row id, count.</summary>
        private static Dictionary<int, int> ShopExchanged(Character c, string shop)
        {
            return c.ShopBought.Where(b => b.Key.StartsWith(shop + ":")).ToDictionary(b => int.Parse(b.Key.Substring(shop.Length + 1)), b => b.Value);
        }

        /// <summary>
        /// A flash sale store (0 the flash sale, 1 the single-buy store): "商品列表" its goods, "购买商品" buys one of
        /// the goods GoodsId (its stock down by one); goods priced in yuan only take the order (PayTime: waiting for
        /// the payment, which billing never makes: a test's own World.MarkPaid of their row's order gives them).
        /// </summary>
        private void OnFlashSale(byte[] data, int store)
        {
            var msg = Proto_CS_FlashSale.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            LSSPROTO id = store == 0 ? LSSPROTO.LSSPROTO_FLASHSALE_FUNC : LSSPROTO.LSSPROTO_FLASHLIMIT_FUNC;
            List<FlashGoods> goods = m_World.FlashSales.Where(g => g.Store == store).ToList();
            if (role?.Character == null || msg.Type != "商品列表" && msg.Type != "购买商品")
            {
                return;
            }
            if (msg.Type == "购买商品")
            {
                FlashGoods g = goods.Find(f => f.GoodsId == msg.Index);
                int now = Now();
                if (g == null || now < g.StartTime || now > g.EndTime || g.Nums <= 0)
                {
                    SendNotice(role, "该商品已售罄或不在抢购时间");
                    return;
                }
                if (g.BuyType == 3)
                {
                    role.Character.FlashPay[g.GoodsId] = now + 600;
                }
                else
                {
                    if (g.GoodsType == 3 && !Fits(role, g.ItemId, g.Count)
                        || !Pay(role, g.BuyType == 1 ? PROTO_CURRENCY.PROTO_CURRENCY_GOLD : PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL, g.NowPrice))
                    {
                        return;
                    }
                    g.Nums--;
                    Give(role, new[] { FlashAward(g) });
                }
            }
            var reply = new Proto_SC_FlashSale { Type = "商品列表", EndTime = goods.Count == 0 ? 0 : goods.Max(g => g.EndTime), KUid = role.Cdkey };
            foreach (FlashGoods g in goods)
            {
                role.Character.FlashPay.TryGetValue(g.GoodsId, out int payTime);
                reply.List.Add(new Proto_FlashSale_Item
                {
                    GoodsId = g.GoodsId, GoodsType = g.GoodsType, Money = g.Money, Item = g.GoodsType == 3 ? m_World.NewItem(g.ItemId, g.Count)?.ToProto(m_World) : null,
                    BuyType = g.BuyType, OrgPrice = g.OrgPrice, NowPrice = g.NowPrice, Nums = g.Nums, StartTime = g.StartTime, EndTime = g.EndTime,
                    PayTime = payTime, ChargeId = g.ChargeId,
                });
            }
            Send(id, reply);
        }

        /// <summary>What one of a flash sale's goods gives: its item, or its gold.</summary>
        private static (int Type, int Id, int Count) FlashAward(FlashGoods g)
        {
            return g.GoodsType == 3 ? (1, g.ItemId, g.Count) : (3, (int)PROTO_CURRENCY.PROTO_CURRENCY_GOLD, g.Money);
        }

        /// <summary>
        /// The easter egg's and the fruity box's state that their exchange shops read (the shops' counts, the box's
        /// score), while the events run; the least that the exchange shops need until the activities part keeps the events.
        /// </summary>
        private void SendExchangeStates()
        {
            Character c = m_Role.Character;
            if (m_World.EggEnd > Now())
            {
                var egg = new Proto_SC_EasterEgg { Type = "玩家上线", EndTime = m_World.EggEnd, KUid = m_Role.Cdkey,
                    Layer = c.EggLayer, Draw = c.EggDraw, Init = c.EggInit, RetLayer = c.EggRetLayer };
                egg.Shop.Add(ShopExchanged(c, "egg"));
                Send(LSSPROTO.LSSPROTO_EASTEREGG_FUNC, egg);
            }
            if (m_World.FruityEnd > Now())
            {
                var box = new Proto_SC_FruityBox { Type = "获取数据", Score = c.FruityScore, Coin = c.FruityCoin, EndTime = m_World.FruityEnd, KUid = m_Role.Cdkey };
                box.Shop.Add(ShopExchanged(c, "fruity"));
                Send(LSSPROTO.LSSPROTO_BOX_FRUITY, box);
            }
        }

        /// <summary>"秒杀状态" of both stores while they run: the map's sidebar shows their buttons until the end time.</summary>
        private void SendFlashSaleState()
        {
            foreach (int store in new[] { 0, 1 })
            {
                var goods = m_World.FlashSales.Where(g => g.Store == store && g.EndTime > Now()).ToList();
                if (goods.Count > 0)
                {
                    Send(store == 0 ? LSSPROTO.LSSPROTO_FLASHSALE_FUNC : LSSPROTO.LSSPROTO_FLASHLIMIT_FUNC,
                        new Proto_SC_FlashSale { Type = "秒杀状态", EndTime = goods.Max(g => g.EndTime), KUid = m_Role.Cdkey });
                }
            }
        }
    }
}
