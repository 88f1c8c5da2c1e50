// Game server stand-in: the magical ruins draw with its ranking, the space-travel rocket lottery,
// the five-blessings wheel and the world boss chest pick. Each draws with the stand-in's own random from the pools
// and takes the costs of its config rows (active_tblegacyofthelost*, active_tbluckrockets*, active_tbfivechar*);
// the map's sidebar learns that the events run when the game asks for its multi-control data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterEvents()
        {
            m_Handlers[LSSPROTO.LSSPROTO_LEGACYOFTHELOST] = OnRuins;
            m_Handlers[LSSPROTO.LSSPROTO_LUCK_ROCKETS] = OnRockets;
            m_Handlers[LSSPROTO.LSSPROTO_FIVE_CHAR_DRAW_FUNC] = OnFiveBlessing;
            m_Handlers[LSSPROTO.LSSPROTO_SELECT_BOSS_BOX] = OnBossBox;
            Chain(LSSPROTO.LSSPROTO_MULTI_FUNC, data =>
            {
                if (Proto_CS_Multi.Parser.ParseFrom(data).Type == "获取多控" && m_Role?.Character != null)
                {
                    SendEventStates();
                }
                return false;
            });
        }

        /// <summary>The events' states that show the sidebar's buttons while they run, and a world boss chest to pick.</summary>
        private void SendEventStates()
        {
            string uid = m_Role.Cdkey;
            Send(LSSPROTO.LSSPROTO_LEGACYOFTHELOST, new Proto_SC_LegacyOfTheLost { Type = "活动时间", Time = RuinsEnd() });
            Send(LSSPROTO.LSSPROTO_LUCK_ROCKETS, new Proto_SC_LuckyRockets { Type = "活动状态", EndTime = m_World.StartedAt + m_World.SpaceDays * 86400, KUid = uid });
            Send(LSSPROTO.LSSPROTO_FIVE_CHAR_DRAW_FUNC, new Proto_SC_FiveCharDraw { Type = "活动状态", EndTime = m_World.StartedAt + m_World.FiveDays * 86400 });
            if (m_Role.Character.BossBoxes > 0)
            {
                Send(LSSPROTO.LSSPROTO_SELECT_BOSS_BOX, new Proto_SC_SelectBossBox { Type = "你有箱子" });
            }
        }

        #region magical ruins

        /// <summary>The ruins end their config's RunDay days after the server's start.</summary>
        private int RuinsEnd()
        {
            JsonNode config = m_World.ConfigRows("active_tblegacyofthelostbaseconfig").FirstOrDefault();
            return m_World.StartedAt + ((int?)config?["RunDay"] ?? 0) * 86400;
        }

        /// <summary>
        /// "活动信息" the podium, the players taking part and the cost; "排行信息" the ranks MinRank..MaxRank with their
        /// awards; "一次抽奖"/"十次抽奖" pay OneCost/TenCost (the single draw is free once a day in the first FreDay
        /// days), draw each prize by its grade's rate and show them ("抽奖结果").
        /// </summary>
        private void OnRuins(byte[] data)
        {
            var msg = Proto_CS_LegacyOfTheLost.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            JsonNode config = m_World.ConfigRows("active_tblegacyofthelostbaseconfig").FirstOrDefault();
            if (role?.Character == null || config == null)
            {
                return;
            }
            Character c = role.Character;
            if (msg.Type == "排行信息")
            {
                SendRuinsRanks(role, config, Math.Max(1, msg.MinRank), msg.MaxRank);
                return;
            }
            if (msg.Type == "一次抽奖" || msg.Type == "十次抽奖")
            {
                int times = msg.Type == "一次抽奖" ? 1 : 10;
                bool free = times == 1 && RuinsFree(c, config);
                List<JsonNode> rates = m_World.ConfigRows("active_tblegacyofthelostrandconfig"), pools = m_World.ConfigRows("active_tblegacyofthelostpoolconfig");
                List<JsonNode> rows = Enumerable.Range(0, times).Select(i => RuinsPrize(rates, pools)).ToList();
                List<JsonNode> prizes = rows.Select(r => r?["Prize"]).ToList();
                var given = prizes.Any(p => p == null) ? null : prizes.Select(p => ((int)p["Type"], (int)p["Id"], (int)p["Count"])).ToList();
                if (given == null || !FitAll(role, given) || !free && !PayCosts(role, config[times == 1 ? "OneCost" : "TenCost"]))
                {
                    return;
                }
                if (free)
                {
                    c.RuinsFreeDay = (Now() - m_World.StartedAt) / 86400;
                }
                c.RuinsDraws += times;
                c.RuinsLast = Now();
                Give(role, given);
                var result = new Proto_SC_LegacyOfTheLost { Type = "抽奖结果", DrawCount = c.RuinsDraws };
                foreach (JsonNode row in rows)
                {
                    Proto_AwardData award = Prize(row["Prize"]);
                    award.Squality = "CBAS".IndexOf((string)row["Type"]) + 1;
                    result.Prize.Add(award);
                }
                Send(LSSPROTO.LSSPROTO_LEGACYOFTHELOST, result);
            }
            else if (msg.Type != "活动信息")
            {
                return;
            }
            List<Role> ranks = m_World.RuinsRanks();
            var info = new Proto_SC_LegacyOfTheLost
            {
                Type = "活动信息", Free = RuinsFree(c, config), Time = RuinsEnd(), Join = ranks.Count, DrawCount = c.RuinsDraws,
                MyRank = ranks.IndexOf(role) + 1,
            };
            info.Tops.AddRange(ranks.Take(3).Select(Ranked));
            Send(LSSPROTO.LSSPROTO_LEGACYOFTHELOST, info);
        }

        /// <summary>The ranks from min to max of those with RankMin draws or more, each rank's awards from the rank rows.</summary>
        private void SendRuinsRanks(Role role, JsonNode config, int min, int max)
        {
            List<Role> ranks = m_World.RuinsRanks().Where(r => r.Character.RuinsDraws >= ((int?)config["RankMin"] ?? 0)).ToList();
            List<JsonNode> rows = m_World.ConfigRows("active_tblegacyofthelostrankconfig");
            int last = Math.Min(max, rows.Select(r => (int)r["MaxRank"]).DefaultIfEmpty(0).Max());
            int mine = ranks.IndexOf(role) + 1;
            var reply = new Proto_SC_LegacyOfTheLost { Type = "排行信息", MyRank = mine > 0 ? mine : -1, DrawCount = role.Character.RuinsDraws };
            reply.Tops.AddRange(ranks.Skip(min - 1).Take(Math.Max(0, max - min + 1)).Select(Ranked));
            for (int rank = min; rank <= last; rank++)
            {
                JsonNode row = rows.Find(r => (int)r["MinRank"] <= rank && rank <= (int)r["MaxRank"]);
                var awards = new Proto_AwardList();
                awards.List.AddRange((row?["Awards"]?.AsArray() ?? new JsonArray()).Select(Prize));
                reply.Alist.Add(awards);
            }
            Send(LSSPROTO.LSSPROTO_LEGACYOFTHELOST, reply);
        }

        /// <summary>A ranked player's card, its draws as the score.</summary>
        private Proto_PlayerInfo Ranked(Role role)
        {
            Proto_PlayerInfo info = PlayerInfo(role.Cdkey);
            info.Score = role.Character.RuinsDraws;
            return info;
        }

        /// <summary>The single draw is free once a day, in the event's first FreDay days.</summary>
        private bool RuinsFree(Character c, JsonNode config)
        {
            int day = (Now() - m_World.StartedAt) / 86400;
            return day < ((int?)config["FreDay"] ?? 0) && c.RuinsFreeDay != day;
        }

        /// <summary>One prize: a grade by the rate rows, then one of the grade's pool rows (C, B, A, S); null when the pools are empty.</summary>
        private static JsonNode RuinsPrize(List<JsonNode> rates, List<JsonNode> pools)
        {
            JsonNode grade = Pick(rates, r => (int)r["Rate"]);
            List<JsonNode> pool = pools.Where(r => (string)r["Type"] == (string)grade?["Type"]).ToList();
            return pool.Count == 0 ? null : pool[Random.Shared.Next(pool.Count)];
        }

        #endregion

        #region space travel

        /// <summary>
        /// "活动信息" the ten saucers' prizes (won ones marked) and the rockets a draw costs; "单次抽奖" takes OneCost
        /// rockets and wins one prize not won yet, by its rate ("抽中奖励", Index its saucer from 1); "兑换道具" buys Count
        /// rockets at OnePrice crystals each.
        /// </summary>
        private void OnRockets(byte[] data)
        {
            var msg = Proto_CS_LuckyRockets.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            JsonNode config = m_World.ConfigRows("active_tbluckrocketsbaseconfig").FirstOrDefault();
            if (role?.Character == null || config == null)
            {
                return;
            }
            Character c = role.Character;
            int rocket = (int)config["ItemId"];
            List<JsonNode> pool = m_World.ConfigRows("active_tbluckrocketspoolconfig");
            if (msg.Type == "兑换道具")
            {
                if (msg.Count > 0 && Fits(role, rocket, msg.Count) && Pay(role, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, (int)config["OnePrice"] * msg.Count))
                {
                    Give(role, new[] { (1, rocket, msg.Count) });
                }
                return;
            }
            var reply = new Proto_SC_LuckyRockets { Type = "活动信息", OneCost = (int)config["OneCost"], EndTime = m_World.StartedAt + m_World.SpaceDays * 86400, KUid = role.Cdkey };
            if (msg.Type == "单次抽奖")
            {
                if (pool.All(r => c.RocketsWon.Contains((int)r["Id"])))
                {
                    c.RocketsWon.Clear();
                }
                JsonNode won = Pick(pool.Where(r => !c.RocketsWon.Contains((int)r["Id"])).ToList(), r => (int)r["Rate"]);
                if (won == null || c.CountItem(rocket) < reply.OneCost)
                {
                    SendNotice(role, "您的火箭不足！");
                    return;
                }
                JsonNode prize = won["Prize"];
                if (!Fits(role, (int)prize["Id"], (int)prize["Count"]))
                {
                    return;
                }
                SendItems(c.TakeItem(rocket, reply.OneCost));
                Give(role, new[] { ((int)prize["Type"], (int)prize["Id"], (int)prize["Count"]) });
                c.RocketsWon.Add((int)won["Id"]);
                reply.Type = "抽中奖励";
                reply.Index = pool.IndexOf(won) + 1;
                reply.Lucks = new Proto_SC_LuckyRockets_Lucks { Item = Prize(prize).Item ?? new Proto_ItemData() };
            }
            else if (msg.Type != "活动信息")
            {
                return;
            }
            foreach (JsonNode row in pool.Take(10))
            {
                Proto_AwardData award = Prize(row["Prize"]);
                award.BFlag = c.RocketsWon.Contains((int)row["Id"]);
                reply.Prize.Add(award);
            }
            Send(LSSPROTO.LSSPROTO_LUCK_ROCKETS, reply);
        }

        #endregion

        #region five blessings

        /// <summary>
        /// "活动信息" the wheel (IsCode: the account passed the phone check, else the client asks the code first);
        /// "手机验证" checks the SMS code; "更换心愿" picks the wish (row Id of the hope pool, from 1); "抽奖1次" takes one
        /// DrawItem and turns the wheel: by the key pool's rate of this draw the big prize (all prizes left and the
        /// wish), else one prize left by its rate, and the wish too when it was the last ("新春福运转盘抽中奖励").
        /// </summary>
        private void OnFiveBlessing(byte[] data)
        {
            var msg = Proto_CS_FiveCharDraw.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            JsonNode config = m_World.ConfigRows("active_tbfivecharconfig").FirstOrDefault();
            Account account = role == null ? null : m_World.AccountOf(role);
            if (role?.Character == null || config == null || account == null)
            {
                return;
            }
            Character c = role.Character;
            List<JsonNode> wheel = m_World.ConfigRows("active_tbfivechartinypoolconfig").Take(9).ToList();
            List<JsonNode> wishes = m_World.ConfigRows("active_tbfivecharhopepoolconfig");
            JsonNode wish = wishes.Find(r => (int)r["Id"] == (c.FiveWish > 0 ? c.FiveWish : (int)config["DefLikeId"])) ?? wishes.FirstOrDefault();
            var reply = new Proto_SC_FiveCharDraw { Type = "活动信息", EndTime = m_World.StartedAt + m_World.FiveDays * 86400 };
            if (msg.Type == "手机验证")
            {
                if (!CodeOk(account, msg.Code))
                {
                    SendNotice(role, "验证码错误");
                    return;
                }
                account.FiveVerified = true;
            }
            else if (msg.Type == "更换心愿")
            {
                if (msg.Id < 1 || msg.Id > wishes.Count)
                {
                    SendNotice(role, "请选择心愿");
                    return;
                }
                wish = wishes[msg.Id - 1];
                c.FiveWish = (int)wish["Id"];
            }
            else if (msg.Type == "抽奖1次")
            {
                reply.Type = "新春福运转盘抽中奖励";
                List<JsonNode> left = wheel.Where(r => !c.FiveDrawn.Contains((int)r["Id"])).ToList();
                JsonNode key = m_World.ConfigRows("active_tbfivecharkeypoolconfig").Find(r => (int)r["Id"] == c.FiveDraws + 1);
                bool big = Random.Shared.Next(100) < ((int?)key?["Rate"] ?? 0);
                List<JsonNode> drawn = big ? left : new List<JsonNode> { Pick(left, r => (int)r["Rate"]) };
                if (drawn.Count == left.Count && wish != null)
                {
                    drawn.Add(wish);
                }
                var prizes = drawn.Where(r => r != null).Select(r => r["Prize"]).ToList();
                var given = prizes.Select(p => ((int)p["Type"], (int)p["Id"], (int)p["Count"])).ToList();
                bool enough = c.CountItem((int)config["DrawItem"]) >= 1;
                if (!enough || !account.FiveVerified || prizes.Count == 0 || !FitAll(role, given))
                {
                    if (!enough)
                    {
                        SendNotice(role, "福气符不足");
                    }
                    Send(LSSPROTO.LSSPROTO_FIVE_CHAR_DRAW_FUNC, new Proto_SC_FiveCharDraw { Type = "新春福运转盘失败" });
                    return;
                }
                SendItems(c.TakeItem((int)config["DrawItem"], 1));
                Give(role, given);
                reply.DrawIndex = big || drawn[0] == wish ? 9 : wheel.IndexOf(drawn[0]);
                reply.DrawInfos.AddRange(prizes.Select(Prize));
                c.FiveDraws++;
                c.FiveDrawn.AddRange(drawn.Where(r => r != wish).Select(r => (int)r["Id"]));
                if (drawn.Contains(wish))
                {
                    c.FiveDrawn.Clear();
                    c.FiveDraws = 0;
                }
            }
            else if (msg.Type != "活动信息")
            {
                return;
            }
            reply.IsCode = account.FiveVerified;
            foreach (JsonNode row in wheel.Append(wish).Where(r => r != null))
            {
                Proto_AwardData award = Prize(row["Prize"]);
                award.BFlag = c.FiveDrawn.Contains((int)row["Id"]) && row != wish;
                reply.LeftPools.Add(award);
            }
            reply.WishLists.AddRange(wishes.Select(r => Prize(r["Prize"])));
            Send(LSSPROTO.LSSPROTO_FIVE_CHAR_DRAW_FUNC, reply);
        }

        #endregion

        #region world boss

        /// <summary>"选择宝箱": the three chests get the grades in a random order; the chest picked (Index 1..3) gives its grade's goods.</summary>
        private void OnBossBox(byte[] data)
        {
            var msg = Proto_CS_SelectBossBox.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null || msg.Type != "选择宝箱" || msg.Index < 1 || msg.Index > 3)
            {
                return;
            }
            if (c.BossBoxes <= 0)
            {
                SendNotice(m_Role, "没有可开的宝箱");
                return;
            }
            int[] grades = new[] { 1, 2, 3 }.OrderBy(g => Random.Shared.Next()).ToArray();
            BossChest chest = m_World.BossChests.Find(b => b.Grade == grades[msg.Index - 1]);
            if (chest != null && chest.Type == 1 && !Fits(m_Role, chest.Id, chest.Count))
            {
                return;
            }
            c.BossBoxes--;
            if (chest != null)
            {
                Give(m_Role, new[] { (chest.Type, chest.Id, chest.Count) });
            }
            Send(LSSPROTO.LSSPROTO_SELECT_BOSS_BOX, new Proto_SC_SelectBossBox { Type = "箱子结果", Awards1 = grades[0], Awards2 = grades[1], Awards3 = grades[2] });
        }

        #endregion

        /// <summary>A config award (Type 1 item, 3 currency) with its own count, as the client shows it.</summary>
        private Proto_AwardData Prize(JsonNode award)
        {
            return Award(award, (int)award["Count"]);
        }

        /// <summary>Pays a config cost list (Type 1 items from the bag, 3 a currency) when all of it is there; else tells what is short.</summary>
        private bool PayCosts(Role role, JsonNode costs)
        {
            Character c = role.Character;
            List<(int Type, int Id, int Count)> list = (costs?.AsArray() ?? new JsonArray()).Select(x => ((int)x["Type"], (int)x["Id"], (int)x["Count"])).ToList();
            if (list.Any(x => x.Type == 1 && c.CountItem(x.Id) < x.Count))
            {
                SendNotice(role, "道具不足");
                return false;
            }
            if (list.Any(x => x.Type == 3 && AmountOf(c, (PROTO_CURRENCY)x.Id) < x.Count))
            {
                SendNotice(role, "货币不足");
                return false;
            }
            foreach (var x in list)
            {
                if (x.Type == 1)
                {
                    SendItems(c.TakeItem(x.Id, x.Count));
                }
                else
                {
                    Pay(role, (PROTO_CURRENCY)x.Id, x.Count);
                }
            }
            return true;
        }

        /// <summary>One of the rows, each as likely as its weight; null when none has weight.</summary>
        private static JsonNode Pick(List<JsonNode> rows, Func<JsonNode, int> weight)
        {
            int total = rows.Sum(r => Math.Max(0, weight(r)));
            int roll = total > 0 ? Random.Shared.Next(total) : -1;
            foreach (JsonNode row in rows)
            {
                roll -= Math.Max(0, weight(row));
                if (roll < 0 && total > 0)
                {
                    return row;
                }
            }
            return null;
        }
    }
}
