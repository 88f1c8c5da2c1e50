// Game server stand-in: the royal bounty board (trust tasks: hand in items or pets, walk to an NPC) and the
// dungeon entries (attempts a day or week, bought attempts, the boss battle inside).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>
        /// "获取信息" shows the board (the day's tasks from the world's, at one star); "任务刷星" adds a star for gold;
        /// "提交任务" hands in the item (bag slot) or pet (slot) a task asks for; "任务奖励" pays a finished task
        /// (gold, exp and fame by its stars); "领取奖励" gives the items of a reward tier once the stars reach it, once a tier
        /// (the board shows them taken when every tier is).
        /// Refusals come as a message box; every change shows the board again.
        /// </summary>
        private void OnTrust(byte[] data)
        {
            var msg = Proto_CS_Trust.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            if (c.Trust.Count == 0)
            {
                c.Trust = m_World.TrustTasks.Select(t => new TrustTask { Template = t, Star = 1 }).ToList();
            }
            TrustTask task = c.Trust.ElementAtOrDefault(msg.RefreshTaskIdx - 1);
            string refusal = null;
            switch (msg.Type)
            {
                case "获取信息":
                    break;
                case "任务刷星":
                    if (task == null || task.Finished || task.Star >= 5)
                    {
                        refusal = "该任务不能再刷星";
                    }
                    else if (c.TrustRefreshes >= m_World.TrustRefreshMax)
                    {
                        refusal = "今日刷星次数已用完";
                    }
                    else if (c.Gold < m_World.TrustRefreshGold)
                    {
                        refusal = "魔币不足";
                    }
                    else
                    {
                        c.Gold -= m_World.TrustRefreshGold;
                        c.TrustRefreshes++;
                        task.Star++;
                        PushPlayer(p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD; p.Gold = c.Gold; });
                    }
                    break;
                case "提交任务":
                    refusal = task == null || task.Finished ? "任务已完成" : HandIn(c, task, msg);
                    break;
                case "任务奖励":
                    if (task == null || !task.Finished || task.GotAward)
                    {
                        refusal = "没有可领取的奖励";
                    }
                    else
                    {
                        task.GotAward = true;
                        c.Gold += task.Template.Gold * task.Star;
                        c.Exp += (int)(c.MaxExp * task.Template.Exp * task.Star / 10000);
                        c.Fame += task.Template.Fame * task.Star;
                        PushPlayer(p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD; p.Gold = c.Gold; },
                            p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_EXP; p.Exp = c.Exp; },
                            p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAME; p.Fame = c.Fame; });
                    }
                    break;
                case "领取奖励":
                    TrustReward tier = m_World.TrustRewards.ElementAtOrDefault(msg.RewardIdx - 1);
                    if (tier == null || TrustStars(c) < tier.StarNeed)
                    {
                        refusal = "星级不足，无法领取";
                    }
                    else if (!c.TrustRewardsGot.Add(msg.RewardIdx))
                    {
                        refusal = "该奖励已领取";
                    }
                    else
                    {
                        foreach (TrustItem item in tier.Items)
                        {
                            SendItems(c.AddItem(m_World, item.Id, item.Count));
                        }
                    }
                    break;
                default:
                    return;
            }
            if (refusal != null)
            {
                Refuse("王宫悬赏", refusal);
            }
            SendTrust(c);
        }

        /// <summary>A refusal in a server message box of the title's type (a notice: its buttons close it, nothing to answer).</summary>
        private void Refuse(string title, string refusal)
        {
            AskMessageBox(new Proto_SC_MessageBox { Type = title, Btntype = 1, Title = title, Msg = refusal }, (operation, select) => { });
        }

        /// <summary>Hands in what the task asks for; the refusal, or null when the task is done.</summary>
        private string HandIn(Character c, TrustTask task, Proto_CS_Trust msg)
        {
            switch (task.Template.Type)
            {
                case 2:
                    Proto_PetInfo pet = c.Pet(msg.PetIdx);
                    if (pet == null || pet.Id != task.Template.PetId)
                    {
                        return "宠物不符合要求";
                    }
                    c.Pets.Remove(pet);
                    SendPet(msg.PetIdx);
                    break;
                case 3:
                    Item item = msg.BagIndexs.Count > 0 ? c.ItemAt(msg.BagIndexs[0]) : null;
                    if (item == null || item.Id != task.Template.ItemId || item.Pile < task.Template.Count)
                    {
                        return "道具不符合要求";
                    }
                    c.TakeFrom(item, task.Template.Count);
                    SendItems(item.Index);
                    break;
                default:
                    return "该任务需要前往讨伐";
            }
            task.Finished = true;
            return null;
        }

        private static int TrustStars(Character c)
        {
            return c.Trust.Where(t => t.Finished).Sum(t => t.Star);
        }

        /// <summary>The board: the tasks with their stars and awards (gold, exp in hundredths of a percent, fame, times the stars), the reward tiers.</summary>
        private void SendTrust(Character c)
        {
            var reply = new Proto_SC_Trust
            {
                Type = "显示信息", RefreshNeedGold = m_World.TrustRefreshGold, RefreshCount = c.TrustRefreshes,
                RefreshMax = m_World.TrustRefreshMax, Maxcnt = TrustStars(c), GotState = c.TrustRewardsGot.Count == m_World.TrustRewards.Count,
            };
            foreach (TrustTask task in c.Trust)
            {
                TrustTemplate t = task.Template;
                var proto = new Proto_TrustTask
                {
                    Type = t.Type, Npcidx = t.NpcIdx, Petidx = t.PetIdx, Itemidx = t.ItemIdx, Star = task.Star,
                    Finished = task.Finished ? 1 : 0, GoAward = task.GotAward,
                };
                proto.Awards.Add(new Proto_AwardData { Tp = 3, Id = 0, Count = t.Gold * task.Star });
                proto.Awards.Add(new Proto_AwardData { Tp = 3, Id = 1, Count = t.Exp * task.Star });
                proto.Awards.Add(new Proto_AwardData { Tp = 3, Id = 2, Count = t.Fame * task.Star });
                reply.Tasks.Add(proto);
            }
            foreach (TrustReward tier in m_World.TrustRewards)
            {
                var proto = new Proto_TrustReward { Starneed = tier.StarNeed };
                proto.Items.AddRange(tier.Items.Select(i => new Proto_TrustReward_Items { Item = m_World.NewItem(i.Id, i.Count).ToProto(m_World) }));
                reply.Rewards.Add(proto);
            }
            Send(LSSPROTO.LSSPROTO_TRUST_FUNC, reply);
        }

        /// <summary>
        /// "获取数据" gives the attempts left and bought of each dungeon (by id); "购买次数" buys one for gold up to the
        /// dungeon's limit; "次数进入" spends one and starts the battle with the dungeon's boss.
        /// </summary>
        private void OnDungeonEnter(byte[] data)
        {
            var msg = Proto_CS_DungeonEnter.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Dungeon dungeon = m_World.Dungeons.FirstOrDefault(d => d.Id == msg.Id);
            if (c == null || dungeon == null)
            {
                return;
            }
            c.DungeonUsed.TryGetValue(dungeon.Id, out int used);
            c.DungeonBought.TryGetValue(dungeon.Id, out int bought);
            string refusal = null;
            switch (msg.Type)
            {
                case "获取数据":
                    break;
                case "购买次数":
                    if (bought >= dungeon.BuyLimit)
                    {
                        refusal = "购买次数已达上限";
                    }
                    else if (c.Gold < dungeon.BuyGold)
                    {
                        refusal = "魔币不足";
                    }
                    else
                    {
                        c.Gold -= dungeon.BuyGold;
                        c.DungeonBought[dungeon.Id] = bought + 1;
                        PushPlayer(p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD; p.Gold = c.Gold; });
                    }
                    break;
                case "次数进入":
                    if (used >= dungeon.Times + bought)
                    {
                        refusal = "挑战次数不足";
                    }
                    else if (c.Level < dungeon.Level)
                    {
                        refusal = $"需要{dungeon.Level}级才能进入";
                    }
                    else if (m_World.FindBattle(m_Role.Cdkey) == null)
                    {
                        c.DungeonUsed[dungeon.Id] = used + 1;
                        StartEncounter(dungeon.Boss, true);
                    }
                    break;
                default:
                    return;
            }
            if (refusal != null)
            {
                Refuse("勇者的试炼", refusal);
            }
            var reply = new Proto_SC_DungeonEnter();
            for (int id = 0; id <= m_World.Dungeons.Max(d => d.Id); id++)
            {
                Dungeon d = m_World.Dungeons.FirstOrDefault(x => x.Id == id);
                c.DungeonUsed.TryGetValue(id, out int u);
                c.DungeonBought.TryGetValue(id, out int b);
                reply.Times.Add(d == null ? 0 : d.Times + b - u);
                reply.BuyTimes.Add(b);
            }
            Send(LSSPROTO.LSSPROTO_DUNGEON_ENTER_FUNC, reply);
        }
    }
}
