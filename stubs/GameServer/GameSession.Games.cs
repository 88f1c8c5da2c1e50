// Game server stand-in: the new player's seven-day tasks and score chests, the capsule egg (draws, its
// coins), the fruit machine (coins, bets) and the layer box (opens with keys). Pools, costs and awards are the config
// rows of assets/config-src/tables; each draw draws with the server's own random and takes its cost first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterGames()
        {
            m_Handlers[LSSPROTO.LSSPROTO_NEWCOMER_7DAY] = OnSevenDay;
            m_Handlers[LSSPROTO.LSSPROTO_LAYERBOX_FUNC] = OnLayerBox;
            Chain(LSSPROTO.LSSPROTO_EASTEREGG_FUNC, OnEasterEgg);
            Chain(LSSPROTO.LSSPROTO_BOX_FRUITY, OnFruityBox);
            Chain(LSSPROTO.LSSPROTO_MULTI_FUNC, data =>
            {
                // The map's sidebar listens once "获取多控" comes: the seven days' and the layer box's states for its buttons.
                if (Proto_CS_Multi.Parser.ParseFrom(data).Type == "获取多控" && m_Role?.Character != null)
                {
                    SendSevenDay(m_Role);
                    if (m_World.LayerBoxEnd > Now())
                    {
                        SendLayerBox(m_Role, "玩家上线", null);
                    }
                }
                return false;
            });
            m_OnCharLogin.Add(() =>
            {
                if (m_Role.Character.SevenDayStart == 0)
                {
                    m_Role.Character.SevenDayStart = Now();
                }
                SendKeys(m_Role);
            });
        }

        /// <summary>
        /// NEWCOMER_7DAY: "活动信息" the seven days' tasks, score and chests; "七日活动奖励领取" claims the score of the
        /// done task Id; "七日活动宝箱奖励领取" the awards of the score chest Id once the score reaches it.
        /// </summary>
        private void OnSevenDay(byte[] data)
        {
            var msg = Proto_CS_Activity.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (role?.Character == null)
            {
                return;
            }
            Character c = role.Character;
            if (msg.Type == "七日活动奖励领取")
            {
                JsonNode task = m_World.ConfigRow("active_tbnew7daydaytaskinfoconfig", "Id", msg.Id);
                if (task == null || !c.SevenDayDone.Contains(msg.Id) || c.SevenDayClaimed.Contains(msg.Id) || msg.Id / 100 > SevenDay(c))
                {
                    SendNotice(role, "任务未完成");
                    return;
                }
                c.SevenDayClaimed.Add(msg.Id);
                c.SevenDayScore += (int)task["Score"];
            }
            else if (msg.Type == "七日活动宝箱奖励领取")
            {
                JsonNode box = m_World.ConfigRow("active_tbnew7dayscoreawardconfig", "Id", msg.Id);
                if (box == null || c.SevenDayBoxes.Contains(msg.Id) || c.SevenDayScore < (int)box["NeedScore"])
                {
                    SendNotice(role, "积分不足");
                    return;
                }
                var awards = GameAwards(box["GoAward"], 1);
                if (!FitAll(role, awards))
                {
                    return;
                }
                c.SevenDayBoxes.Add(msg.Id);
                Give(role, awards);
            }
            else if (msg.Type != "活动信息")
            {
                return;
            }
            SendSevenDay(role);
        }

        /// <summary>The day of the seven (1 to 7) the character is on, 0 once they are over.</summary>
        private static int SevenDay(Character c)
        {
            int day = (Now() - c.SevenDayStart) / 86400 + 1;
            return c.SevenDayStart == 0 || day > 7 ? 0 : day;
        }

        /// <summary>"新手7日活动" (the end time, the score, the chests claimed, each day so far with its tasks: 0 to do, 1 done, 2 claimed), or "活动已结束".</summary>
        private void SendSevenDay(Role role)
        {
            Character c = role.Character;
            int day = SevenDay(c);
            var reply = new Proto_SC_Activity { Type = day == 0 ? "活动已结束" : "新手7日活动", KUid = role.Cdkey };
            if (day > 0)
            {
                reply.Time = (c.SevenDayStart + 7 * 86400).ToString();
                reply.SevenDaysIntegral = c.SevenDayScore;
                reply.SevenDaysBox.Add(Enumerable.Range(1, 7).Select(id => c.SevenDayBoxes.Contains(id) ? id : 0));
                List<JsonNode> tasks = m_World.ConfigRows("active_tbnew7daydaytaskinfoconfig");
                for (int d = 1; d <= day; d++)
                {
                    var info = new Proto_SC_Activity_SevenDaysInfo();
                    info.ListInfo.Add(tasks.Select(t => (int)t["Id"]).Where(id => id / 100 == d).Select(id => new Proto_ActivityData
                    {
                        Id = id, Status = c.SevenDayClaimed.Contains(id) ? 2 : c.SevenDayDone.Contains(id) ? 1 : 0,
                    }));
                    reply.SevenDaysInfo.Add(info);
                }
            }
            Send(LSSPROTO.LSSPROTO_NEWCOMER_7DAY, reply);
        }

        /// <summary>
        /// LAYERBOX "开启宝匣": Single 1 opens once for the single cost, 2 ten times for the ten cost; each open draws
        /// one award of the current layer's row, and climbs a layer by chance (from the top it starts again at the bottom).
        /// </summary>
        private void OnLayerBox(byte[] data)
        {
            var msg = Proto_CS_LayerBox.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            JsonNode costs = m_World.ConfigRows("active_tblayerboxbaseconfig").FirstOrDefault();
            if (msg.Type != "开启宝匣" || role?.Character == null || costs == null || m_World.LayerBoxEnd <= Now())
            {
                return;
            }
            Character c = role.Character;
            int layer = c.LayerBoxLayer;
            var bags = new List<Proto_LotteryBag>();
            var awards = new List<(int Type, int Id, int Count)>();
            List<JsonNode> layers = m_World.ConfigRows("active_tblayerboxlayerconfig");
            for (int i = 0; i < (msg.Single == 2 ? 10 : 1); i++)
            {
                var pool = GameAwards(layers.Find(r => (int?)r["Id"] == layer)["Reward"], 1);
                var award = pool[Random.Shared.Next(pool.Count)];
                awards.Add(award);
                bags.Add(new Proto_LotteryBag { Item = m_World.NewItem(award.Id, award.Count)?.ToProto(m_World), Index = i, Level = 5 - layer });
                layer = layer == 1 ? 4 : Random.Shared.Next(100) < m_World.LayerBoxClimb ? layer - 1 : layer;
            }
            if (!FitAll(role, awards) || !PayCost(role, costs[msg.Single == 2 ? "TenCost" : "SingleCost"], 1))
            {
                return;
            }
            c.LayerBoxLayer = layer;
            Give(role, awards);
            SendLayerBox(role, msg.Type, bags);
        }

        /// <summary>The layer box's state (its layer and end), with what was drawn.</summary>
        private void SendLayerBox(Role role, string type, List<Proto_LotteryBag> bags)
        {
            var reply = new Proto_SC_LayerBox { Type = type, Layer = role.Character.LayerBoxLayer, EndTime = m_World.LayerBoxEnd, KUid = role.Cdkey };
            reply.List.Add(bags ?? new List<Proto_LotteryBag>());
            Send(LSSPROTO.LSSPROTO_LAYERBOX_FUNC, reply);
        }

        /// <summary>The character's layer-box keys.</summary>
        private void SendKeys(Role role)
        {
            SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_KEY_MCZS, p => p.Keymczx = role.Character.KeyMczs);
        }

        /// <summary>
        /// EASTEREGG: "购买扭蛋币" buys Nums egg coins, "开启彩蛋" starts a round (the first draw always climbs), "免费抽取"
        /// draws on (a fall ends the round where it lands), "保护抽取" draws on for the layer's cost without falling (the
        /// third failure on a layer climbs), "领取奖励" takes award Index of the layer reached and ends the round. The
        /// exchange ("兑换奖励") goes on to the exchange shop.
        /// </summary>
        private bool OnEasterEgg(byte[] data)
        {
            var msg = Proto_CS_EasterEgg.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            JsonNode config = m_World.ConfigRows("active_tbeastereggbaseconfig").FirstOrDefault();
            if (msg.Type == "兑换奖励" || role?.Character == null || config == null)
            {
                return false;
            }
            Character c = role.Character;
            List<JsonNode> layers = m_World.ConfigRows("active_tbeasteregglayerconfig");
            int top = layers.Max(l => (int)l["Id"]);
            int move = 0;
            switch (msg.Type)
            {
                case "购买扭蛋币":
                    var coins = GameAwards(config["EggReward"], msg.Nums);
                    if (msg.Nums > 0 && Fits(role, coins[0].Id, coins[0].Count) && PayCost(role, config["EggCost"], msg.Nums))
                    {
                        Give(role, coins);
                        Send(LSSPROTO.LSSPROTO_EASTEREGG_FUNC, new Proto_SC_EasterEgg { Type = "刷新扭蛋币", KUid = role.Cdkey });
                    }
                    return true;
                case "开启彩蛋":
                    if (c.EggInit || !PayCost(role, config["OpenCost"], 1))
                    {
                        return true;
                    }
                    c.EggInit = c.EggDraw = true;
                    move = Draw(config["FirstDraw"]);
                    break;
                case "免费抽取":
                    if (!c.EggInit || !c.EggDraw)
                    {
                        return true;
                    }
                    move = Math.Max(Draw(config["FreeDraw"]), -c.EggLayer);
                    c.EggDraw = move > 0;
                    break;
                case "保护抽取":
                    if (!c.EggInit || !c.EggDraw || !PayCost(role, layers.Find(l => (int)l["Id"] == c.EggLayer)["ProtectCost"], 1))
                    {
                        return true;
                    }
                    move = Draw(config["ProtectDraw"]);
                    c.EggProtects = move > 0 ? 0 : c.EggProtects + 1;
                    move = c.EggProtects >= ((int?)config["ProtectArgs"]?[0] ?? 3) ? 1 : move;
                    break;
                case "领取奖励":
                    JsonNode award = layers.Find(l => (int)l["Id"] == c.EggLayer)?["Reward"]?[msg.Index - 1];
                    if (!c.EggInit || award == null || (int)award["Type"] == 1 && !Fits(role, (int)award["Id"], (int)award["Count"]))
                    {
                        return true;
                    }
                    Give(role, new[] { ((int)award["Type"], (int)award["Id"], (int)award["Count"]) });
                    c.EggInit = c.EggDraw = false;
                    move = -c.EggLayer;
                    break;
                default:
                    return true;
            }
            if (move != 0)
            {
                c.EggProtects = 0;
            }
            c.EggLayer = Math.Min(top, c.EggLayer + move);
            c.EggRetLayer = msg.Type == "领取奖励" ? 0 : move;
            c.EggDraw &= c.EggLayer < top;
            c.EggInit &= c.EggLayer > 0;
            Send(LSSPROTO.LSSPROTO_EASTEREGG_FUNC, new Proto_SC_EasterEgg
            {
                Type = "数据同步", Layer = c.EggLayer, Draw = c.EggDraw, Init = c.EggInit, RetLayer = c.EggRetLayer, KUid = role.Cdkey,
            });
            return true;
        }

        /// <summary>
        /// BOX_FRUITY: "魔币兑分" buys Coin coins, "确定押注" bets coins on fruits (Bets) and runs the machine: it stops on
        /// a cell of the layout rows (its lucky cell runs it on), and each cell's fruit pays its bet times its rate in
        /// score. The exchange ("兑换商品") goes on to the exchange shop.
        /// </summary>
        private bool OnFruityBox(byte[] data)
        {
            var msg = Proto_CS_FruityBox.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            JsonNode config = m_World.ConfigRows("active_tbfruityboxbaseconfig").FirstOrDefault();
            if (msg.Type == "兑换商品" || role?.Character == null || config == null)
            {
                return false;
            }
            Character c = role.Character;
            if (msg.Type == "魔币兑分")
            {
                if (msg.Coin > 0 && Pay(role, (PROTO_CURRENCY)(int)config["CoinCostId"], (int)config["CoinCost"] * msg.Coin))
                {
                    c.FruityCoin += msg.Coin;
                    Send(LSSPROTO.LSSPROTO_BOX_FRUITY, new Proto_SC_FruityBox { Type = msg.Type, Coin = c.FruityCoin, KUid = role.Cdkey });
                }
                return true;
            }
            int bet = msg.Bets.Values.Sum();
            if (msg.Type != "确定押注" || bet <= 0 || msg.Bets.Values.Any(b => b < 0))
            {
                return true;
            }
            if (c.FruityCoin < bet)
            {
                SendNotice(role, "幸运币不足");
                return true;
            }
            c.FruityCoin -= bet;
            List<JsonNode> cells = m_World.ConfigRows("active_tbfruityboxlayoutconfig");
            string lucky = (string)config["Lucky"];
            var reply = new Proto_SC_FruityBox { Type = "游戏结果", KUid = role.Cdkey };
            JsonNode cell = cells[Random.Shared.Next(cells.Count)];
            reply.Icons.Add((int)cell["Id"]);
            if ((string)cell["Key"] == lucky)
            {
                List<JsonNode> others = cells.Where(x => (string)x["Key"] != lucky).ToList();
                reply.Icons.Add(Enumerable.Range(0, m_World.FruityLuckyRuns).Select(i => (int)others[Random.Shared.Next(others.Count)]["Id"]));
            }
            foreach (string key in reply.Icons.Select(id => (string)cells.Find(x => (int)x["Id"] == id)["Key"]))
            {
                msg.Bets.TryGetValue(key, out int on);
                m_World.FruityRates.TryGetValue(key, out int rate);
                reply.WinScore += on * rate;
            }
            c.FruityScore += reply.WinScore;
            reply.Score = c.FruityScore;
            reply.Coin = c.FruityCoin;
            Send(LSSPROTO.LSSPROTO_BOX_FRUITY, reply);
            return true;
        }

        /// <summary>Whether all the item awards fit into the bag together; a notice says so when they don't.</summary>
        private bool FitAll(Role role, List<(int Type, int Id, int Count)> awards)
        {
            Character c = role.Character;
            var added = new List<(int Type, int Id, int Count)>();
            foreach (var a in awards.Where(a => a.Type == 1))
            {
                if (c.AddItem(m_World, a.Id, a.Count) == null)
                {
                    break;
                }
                added.Add(a);
            }
            added.ForEach(a => c.TakeItem(a.Id, a.Count));
            if (added.Count < awards.Count(a => a.Type == 1))
            {
                SendNotice(role, "背包空间不足");
                return false;
            }
            return true;
        }

        /// <summary>Award rows (Type, Id, Count) times count.</summary>
        private static List<(int Type, int Id, int Count)> GameAwards(JsonNode awards, int count)
        {
            return PromotionAwards(awards).Select(a => (a.Type, a.Id, a.Count * count)).ToList();
        }

        /// <summary>A key of a weight map ({"move": weight}), drawn by its weight.</summary>
        private static int Draw(JsonNode weights)
        {
            var pairs = weights.AsObject().Select(p => (Key: int.Parse(p.Key), Weight: (int)p.Value)).ToList();
            int roll = Random.Shared.Next(pairs.Sum(p => p.Weight));
            foreach (var p in pairs)
            {
                roll -= p.Weight;
                if (roll < 0)
                {
                    return p.Key;
                }
            }
            return 0;
        }

        /// <summary>Takes the first cost row times count: an item from the bag (Type 1) or a currency (the keys, or another currency); too little gets a notice.</summary>
        private bool PayCost(Role role, JsonNode costs, int count)
        {
            var cost = GameAwards(costs, count)[0];
            Character c = role.Character;
            if (cost.Type == 1)
            {
                List<int> taken = c.TakeItem(cost.Id, cost.Count);
                if (taken == null)
                {
                    SendNotice(role, "道具不足");
                    return false;
                }
                SendItems(taken);
                return true;
            }
            if ((PROTO_CURRENCY)cost.Id != PROTO_CURRENCY.PROTO_CURRENCY_DRAW_MCZS)
            {
                return Pay(role, (PROTO_CURRENCY)cost.Id, cost.Count);
            }
            if (c.KeyMczs < cost.Count)
            {
                SendNotice(role, "钥匙不足");
                return false;
            }
            c.KeyMczs -= cost.Count;
            SendKeys(role);
            return true;
        }
    }
}
