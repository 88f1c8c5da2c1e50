// Game server stand-in: the treasure hunt (draws from the config's pools for lucky keys or gold, the wish,
// the key exchange), the bright and crystal chests (draws into the card warehouse for keys or money, the prize pool,
// taking cards out) and the daily activity calendar. The activity panel's tabs come through LSSPROTO_ACTIVITY_FUNC:
// what names no activity of these goes on to the handler before.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>Cards a chest's warehouse holds: 12 pages of 25.</summary>
        private const int WarehouseSize = 300;

        partial void RegisterChests()
        {
            Chain(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, OnChests);
            m_Handlers[LSSPROTO.LSSPROTO_DAILY_EXPAND_FUNC] = OnDaily;
        }

        /// <summary>A request of the treasure hunt or of a chest (by the activity it names); others go on.</summary>
        private bool OnChests(byte[] data)
        {
            var msg = Proto_CS_Activity.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Promotion promo = m_World.Promotions.Find(p => p.Id == (msg.Type == "活动信息" ? msg.Id : msg.ActivityId));
            if (role?.Character == null || promo == null)
            {
                return false;
            }
            if (promo.Kind == "夺宝行动")
            {
                return OnTreasureHunt(msg, role, promo);
            }
            LotteryChest chest = m_World.LotteryChests.Find(c => c.Id == promo.Id);
            if (chest == null)
            {
                return false;
            }
            Dictionary<int, Item> store = Warehouse(role.Character, chest.Id);
            switch (msg.Type)
            {
                case "活动信息":
                    Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, ChestPage(role, chest, promo.Kind));
                    break;
                case "宝箱抽奖":
                    DrawChest(role, chest, promo.Kind.Replace("信息", "抽奖"), msg.Id == 2 ? 10 : 1);
                    break;
                case "奖池信息":
                    var pool = new Proto_SC_Activity { Type = msg.Type, ActivityId = chest.Id, KUid = role.Cdkey };
                    pool.PoolInfo.Add(chest.Pool.Select(p => new Proto_LotteryPool { Level = p.Level, Item = m_World.NewItem(p.Id, p.Count)?.ToProto(m_World) }));
                    Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, pool);
                    break;
                case "批量取出":
                    var taken = new Proto_SC_Activity { Type = msg.Type, ActivityId = chest.Id, KUid = role.Cdkey };
                    taken.BagInfo.Add(TakeOut(role, store, msg.BoxIndexs).Select(i => new Proto_LotteryBag { Index = i }));
                    Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, taken);
                    break;
                case "全部取出":
                case "整理卡仓":
                    if (msg.Type == "全部取出")
                    {
                        TakeOut(role, store, store.Keys.OrderBy(i => i).ToList());
                    }
                    else
                    {
                        var sorted = store.Values.OrderBy(i => i.Id).ToList();
                        store.Clear();
                        for (int i = 0; i < sorted.Count; i++)
                        {
                            store[i + 1] = sorted[i];
                        }
                    }
                    Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, WarehouseReply(role, chest.Id, store));
                    break;
                case "卡仓信息":
                    Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, WarehouseReply(role, chest.Id, store));
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>A chest's page: its key and prices, the first eight prizes of its pool, its tips, the warehouse's count.</summary>
        private Proto_SC_Activity ChestPage(Role role, LotteryChest chest, string type)
        {
            var page = new Proto_SC_Activity
            {
                Type = type, ActivityId = chest.Id, KUid = role.Cdkey, Msg = chest.Tips,
                Message = WarehouseLine(role.Character, chest.Id),
                BoxInfo = new Proto_LotteryBox { KeyId = chest.KeyId, MoneyType = chest.MoneyType, OneCount = chest.OneCount, TenNums = chest.TenNums, TenCount = chest.TenCount },
            };
            page.Item.Add(chest.Pool.Take(8).Select(p => m_World.NewItem(p.Id, p.Count)?.ToProto(m_World)));
            return page;
        }

        private string WarehouseLine(Character c, int chestId)
        {
            return string.Format("卡仓：{0}/{1}", Warehouse(c, chestId).Count, WarehouseSize);
        }

        /// <summary>
        /// One or ten draws of a chest: keys first (one, or TenNums for ten), else the price; each draw puts a prize of
        /// the pool, drawn at random, into the first free slot of the warehouse. A full warehouse takes nothing.
        /// </summary>
        private void DrawChest(Role role, LotteryChest chest, string type, int times)
        {
            Character c = role.Character;
            Dictionary<int, Item> store = Warehouse(c, chest.Id);
            if (store.Count + times > WarehouseSize)
            {
                SendNotice(role, "卡仓已满，请先取出卡牌");
                return;
            }
            int keys = times == 1 ? 1 : chest.TenNums;
            if (c.CountItem(chest.KeyId) >= keys)
            {
                SendItems(c.TakeItem(chest.KeyId, keys));
            }
            else if (!Pay(role, chest.MoneyType == 1 ? PROTO_CURRENCY.PROTO_CURRENCY_GOLD : PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, times == 1 ? chest.OneCount : chest.TenCount))
            {
                return;
            }
            var reply = new Proto_SC_Activity { Type = type, ActivityId = chest.Id, KUid = role.Cdkey };
            for (int n = 0; n < times; n++)
            {
                ChestPrize prize = chest.Pool[Random.Shared.Next(chest.Pool.Count)];
                int slot = Enumerable.Range(1, WarehouseSize).First(i => !store.ContainsKey(i));
                Item card = m_World.NewItem(prize.Id, prize.Count);
                card.Index = 8;
                store[slot] = card;
                reply.BagInfo.Add(new Proto_LotteryBag { Index = slot, Level = prize.Level, Item = card.ToProto(m_World) });
            }
            reply.Message = WarehouseLine(c, chest.Id);
            Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, reply);
        }

        /// <summary>Moves the cards of these slots into the bag while they fit; the slots emptied.</summary>
        private List<int> TakeOut(Role role, Dictionary<int, Item> store, IEnumerable<int> slots)
        {
            var emptied = new List<int>();
            foreach (int slot in slots)
            {
                if (!store.TryGetValue(slot, out Item card))
                {
                    continue;
                }
                List<int> changed = role.Character.AddItem(m_World, card.Id, card.Pile);
                if (changed == null)
                {
                    SendNotice(role, "背包空间不足");
                    break;
                }
                store.Remove(slot);
                emptied.Add(slot);
                SendItems(changed);
            }
            return emptied;
        }

        /// <summary>The whole warehouse (Status 1: it replaces what the client holds).</summary>
        private Proto_SC_Activity WarehouseReply(Role role, int chestId, Dictionary<int, Item> store)
        {
            var reply = new Proto_SC_Activity { Type = "卡仓信息", ActivityId = chestId, KUid = role.Cdkey, Status = 1 };
            reply.BagInfo.Add(store.OrderBy(s => s.Key).Select(s => new Proto_LotteryBag { Index = s.Key, Item = s.Value.ToProto(m_World) }));
            return reply;
        }

        private static Dictionary<int, Item> Warehouse(Character c, int chestId)
        {
            if (!c.ChestWarehouse.TryGetValue(chestId, out Dictionary<int, Item> store))
            {
                c.ChestWarehouse[chestId] = store = new Dictionary<int, Item>();
            }
            return store;
        }

        /// <summary>
        /// The treasure hunt: its page; "更换心愿" picks the wish (1-based in the wish list, not yet won); the draws for
        /// keys ("钥匙一次", "钥匙十次") or gold ("魔币一次", a few a day); the key exchange ("兑换信息" its counts left,
        /// "夺宝兑换" one exchange, answered with the page and the counts).
        /// </summary>
        private bool OnTreasureHunt(Proto_CS_Activity msg, Role role, Promotion promo)
        {
            TreasureHunt t = role.Character.TreasureHunt;
            List<JsonNode> hope = m_World.ConfigRows("active_tbdrawboxwishhopepoolconfig");
            string type = "夺宝行动";
            var drawn = new List<Proto_AwardData>();
            switch (msg.Type)
            {
                case "活动信息":
                    break;
                case "更换心愿":
                    if (msg.Id >= 1 && msg.Id <= hope.Count && !t.WishesWon.Contains((int)hope[msg.Id - 1]["Id"]))
                    {
                        t.Wish = (int)hope[msg.Id - 1]["Id"];
                    }
                    break;
                case "钥匙一次":
                case "钥匙十次":
                case "魔币一次":
                    if (!DrawTreasure(role, msg.Type, drawn))
                    {
                        return true;
                    }
                    type = "夺宝行动抽中奖励";
                    break;
                case "兑换信息":
                    var shop = new Proto_SC_Activity { Type = "夺宝行动兑换信息", ActivityId = promo.Id, KUid = role.Cdkey };
                    foreach (JsonNode row in m_World.ConfigRows("active_tbdrawboxwishredeemmartconfig"))
                    {
                        shop.Shop[(int)row["Id"]] = ((int?)row["Limit"] ?? 0) - TreasureExchanged(t, row);
                    }
                    shop.MaxPetKey = (int?)TreasureBase()["PetMaxGetKey"] ?? 0;
                    shop.GetPetKey = t.PetKeys;
                    Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, shop);
                    return true;
                case "夺宝兑换":
                    ExchangeTreasure(role, m_World.ConfigRow("active_tbdrawboxwishredeemmartconfig", "Id", msg.Id));
                    Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, TreasurePage(role, promo, type, drawn));
                    goto case "兑换信息";
                default:
                    return false;
            }
            Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, TreasurePage(role, promo, type, drawn));
            return true;
        }

        private JsonNode TreasureBase()
        {
            return m_World.ConfigRows("active_tbdrawboxwishbaseconfig").First();
        }

        /// <summary>
        /// One or ten draws: each takes one prize of the board at random, or the wish, which brings the whole board with
        /// it (the board fills again and the wish is spent). Keys (OneCost a draw) or gold (OneGold, GoldDayCount a day).
        /// </summary>
        private bool DrawTreasure(Role role, string type, List<Proto_AwardData> drawn)
        {
            TreasureHunt t = role.Character.TreasureHunt;
            JsonNode config = TreasureBase();
            int oneCost = (int)config["OneCost"], times = type == "钥匙十次" ? 10 : 1;
            ResetGoldDraws(t);
            if (t.Wish == 0)
            {
                SendNotice(role, "请先选择有效心愿奖励");
                return false;
            }
            if (type == "魔币一次")
            {
                if (t.GoldDraws >= (int)config["GoldDayCount"])
                {
                    SendNotice(role, "次数不足");
                    return false;
                }
            }
            else if (t.Keys < oneCost * times)
            {
                SendNotice(role, "幸运钥匙不足");
                return false;
            }
            List<JsonNode> tiny = m_World.ConfigRows("active_tbdrawboxwishtinypoolconfig");
            var awards = new List<JsonNode>();
            // the draws are undone when their prizes don't fit into the bag or the gold isn't there
            (List<int> board, int wish, int keys, int won) = (t.Board?.ToList(), t.Wish, t.Keys, t.WishesWon.Count);
            for (int n = 0; n < times && t.Wish != 0; n++)
            {
                t.Board ??= tiny.Select(r => (int)r["Id"]).ToList();
                int pick = Random.Shared.Next(t.Board.Count + 1);
                if (pick == t.Board.Count)
                {
                    awards.Add(m_World.ConfigRow("active_tbdrawboxwishhopepoolconfig", "Id", t.Wish)["Award"]);
                    awards.AddRange(t.Board.Select(id => tiny.First(r => (int)r["Id"] == id)["Award"]));
                    t.WishesWon.Add(t.Wish);
                    t.Wish = 0;
                    t.Board = null;
                }
                else
                {
                    awards.Add(tiny.First(r => (int)r["Id"] == t.Board[pick])["Award"]);
                    t.Board.RemoveAt(pick);
                }
                if (type != "魔币一次")
                {
                    t.Keys -= oneCost;
                }
            }
            var given = PromotionAwards(new JsonArray(awards.Select(a => a.DeepClone()).ToArray())).ToList();
            if (!FitAll(role, given) || type == "魔币一次" && !Pay(role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, (int)config["OneGold"]))
            {
                (t.Board, t.Wish, t.Keys) = (board, wish, keys);
                t.WishesWon.RemoveRange(won, t.WishesWon.Count - won);
                return false;
            }
            t.GoldDraws += type == "魔币一次" ? 1 : 0;
            Give(role, given);
            drawn.AddRange(awards.Select(a => Award(a, (int)a["Count"])));
            return true;
        }

        /// <summary>The gold draws count from nought each day.</summary>
        private static void ResetGoldDraws(TreasureHunt t)
        {
            if (t.GoldDay != Now() / DaySeconds)
            {
                t.GoldDay = Now() / DaySeconds;
                t.GoldDraws = 0;
            }
        }

        /// <summary>
        /// A row of the key exchange: within its limit, its price taken (an item, a pet of the kind while the keys got for
        /// pets stay within PetMaxGetKey, or a currency), its keys (Goods) given.
        /// </summary>
        private void ExchangeTreasure(Role role, JsonNode row)
        {
            TreasureHunt t = role.Character.TreasureHunt;
            if (row == null || (int)row["Type"] == 2)
            {
                return;
            }
            int limit = (int?)row["Limit"] ?? 0;
            if (limit != 0 && TreasureExchanged(t, row) >= limit)
            {
                SendNotice(role, "限购次数已用完");
                return;
            }
            var price = PromotionAwards(row["Price"]).FirstOrDefault();
            if (price.Type == 2)
            {
                Proto_PetInfo pet = role.Character.Pets.Find(p => p.Id == price.Id);
                if (pet == null || t.PetKeys + (int)row["Goods"] > ((int?)TreasureBase()["PetMaxGetKey"] ?? 0))
                {
                    SendNotice(role, "没有可交出的宠物");
                    return;
                }
                role.Character.Pets.Remove(pet);
                SendPet(pet.Index);
                t.PetKeys += (int)row["Goods"];
            }
            else if (!PayCost(role, row["Price"], 1))
            {
                return;
            }
            string key = ExchangeKey(row);
            t.Exchanged[key] = t.Exchanged.GetValueOrDefault(key) + 1;
            t.Keys += (int)row["Goods"];
        }

        /// <summary>How often the row was exchanged in its period (day, week, or the whole event).</summary>
        private static int TreasureExchanged(TreasureHunt t, JsonNode row)
        {
            return t.Exchanged.GetValueOrDefault(ExchangeKey(row));
        }

        private static string ExchangeKey(JsonNode row)
        {
            int day = Now() / DaySeconds;
            string reset = (string)row["Reset"];
            return row["Id"] + ":" + (reset == "day" ? day : reset == "week" ? (day + 3) / 7 : 0);
        }

        /// <summary>
        /// The treasure hunt's page: keys, gold draws left today, the board's prizes and last the wish (Count 0: none
        /// chosen), the wish list (Count 0: won), the end; a draw's reply also carries what it gave.
        /// </summary>
        private Proto_SC_Activity TreasurePage(Role role, Promotion promo, string type, List<Proto_AwardData> drawn)
        {
            TreasureHunt t = role.Character.TreasureHunt;
            ResetGoldDraws(t);
            List<JsonNode> tiny = m_World.ConfigRows("active_tbdrawboxwishtinypoolconfig");
            var page = new Proto_SC_Activity
            {
                Type = type, ActivityId = promo.Id, KUid = role.Cdkey, Time = promo.End.ToString(), DrawScore = t.Keys,
                LeftCount = (int)TreasureBase()["GoldDayCount"] - t.GoldDraws,
            };
            page.LeftPools.Add(tiny.Where(r => t.Board == null || t.Board.Contains((int)r["Id"])).Select(r => Award(r["Award"], (int)r["Award"]["Count"])));
            JsonNode wish = t.Wish == 0 ? null : m_World.ConfigRow("active_tbdrawboxwishhopepoolconfig", "Id", t.Wish);
            page.LeftPools.Add(wish == null ? new Proto_AwardData() : Award(wish["Award"], (int)wish["Award"]["Count"]));
            page.WishLists.Add(m_World.ConfigRows("active_tbdrawboxwishhopepoolconfig").Select(r =>
                Award(r["Award"], t.WishesWon.Contains((int)r["Id"]) ? 0 : (int)r["Award"]["Count"])));
            page.DrawInfos.Add(drawn);
            return page;
        }

        /// <summary>A config award (award_s) as the client shows it, an item with its data.</summary>
        private Proto_AwardData Award(JsonNode award, int count)
        {
            int type = (int)award["Type"], id = (int)award["Id"];
            return new Proto_AwardData { Tp = type, Id = id, Count = count, Item = type == 1 ? m_World.NewItem(id, Math.Max(count, 1))?.ToProto(m_World) : null };
        }

        /// <summary>
        /// The daily activity calendar: "列表信息" the week's days with today recommended, "活动列表" the activities of
        /// the day Id.
        /// </summary>
        private void OnDaily(byte[] data)
        {
            var msg = Proto_CS_DailyExpand.Parser.ParseFrom(data);
            var reply = new Proto_SC_DailyExpand { Type = msg.Type };
            if (msg.Type == "列表信息")
            {
                reply.Weeks.Add(Enumerable.Range(1, 7).Select(d => new Proto_WeekData { Id = d }));
                reply.RecommendId = ((int)DateTime.Now.DayOfWeek + 6) % 7 + 1;
            }
            else if (msg.Type == "活动列表")
            {
                reply.Dailys.Add(m_World.DailyActivities.Where(d => d.Day == msg.Id).Select(d => new Proto_DailyData
                {
                    Grano = d.Grano, Name = d.Name, Condition = d.Condition, Memo = d.Memo, FoundFlag = d.FoundFlag, Mapid = d.MapId, X = d.X, Y = d.Y,
                }));
            }
            else
            {
                return;
            }
            Send(LSSPROTO.LSSPROTO_DAILY_EXPAND_FUNC, reply);
        }
    }
}
