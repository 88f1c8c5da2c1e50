// Game server stand-in: teams (join, invite, leader actions, settings), trades between two players or two
// characters of one account, families (list, create, join, members and ranks, recruit, expand, trial, brawl) and the
// family's red packets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterGroups()
        {
            m_Handlers[LSSPROTO.LSSPROTO_TEAM_FUNC] = OnTeam;
            m_Handlers[LSSPROTO.LSSPROTO_TEAMCONFIG_FUNC] = OnTeamConfig;
            m_Handlers[LSSPROTO.LSSPROTO_TRADE_FUNC] = OnTrade;
            m_Handlers[LSSPROTO.LSSPROTO_FAMILY_FUNC] = OnFamily;
            m_Handlers[LSSPROTO.LSSPROTO_FAMILY_REDPACK] = OnRedPacket;
            m_Handlers[LSSPROTO.LSSPROTO_FAMILY_TRIAL] = OnFamilyTrial;
            m_Handlers[LSSPROTO.LSSPROTO_FAMILY_BRAWL] = OnFamilyBrawl;
        }

        #region team

        /// <summary>
        /// The team requests of the character: create, invite (the other gets the invitation to accept), join (an
        /// invitation accepted, or a team whose leader's settings let the character in), leave, and the leader's
        /// kick, hand over, dismiss, call and stacking. Every member gets the team again.
        /// </summary>
        private void OnTeam(byte[] data)
        {
            var msg = Proto_CS_Team.Parser.ParseFrom(data);
            if (Me == null)
            {
                return;
            }
            string me = m_Role.Cdkey;
            List<string> team = m_World.TeamOf(me);
            bool leader = team != null && team[0] == me;
            switch (msg.Type)
            {
                case "创建队伍":
                    if (team != null)
                    {
                        SendNotice("你已有队伍");
                        return;
                    }
                    team = new List<string> { me };
                    m_World.Teams.Add(team);
                    SendTeam(team, me, 1);
                    return;
                case "邀请组队":
                    GameSession other = Session(msg.Id);
                    if (other == null || msg.Id == me)
                    {
                        SendNotice("对方不在线");
                    }
                    else if (m_World.TeamOf(msg.Id) != null)
                    {
                        SendNotice("对方已有队伍");
                    }
                    else if (!Allows(m_World.FindRole(msg.Id).Character, PROTO_CHAR_FS.PROTO_CHAR_FS_PARTY))
                    {
                        SendNotice("对方拒绝组队");
                    }
                    else if (team != null && team.Count >= 5)
                    {
                        SendNotice("队伍已满");
                    }
                    else
                    {
                        m_World.Invites.Add(me + ">" + msg.Id);
                        other.Send(LSSPROTO.LSSPROTO_TEAM_FUNC, new Proto_SC_Team { Type = "邀请组队", Role = PlayerInfo(me), Id = me, KUid = msg.Id });
                        SendNotice("已发送组队邀请");
                    }
                    return;
                case "加入队伍":
                    JoinTeam(msg.Id);
                    return;
                case "离开队伍":
                    if (team != null)
                    {
                        LeaveTeam(team, me);
                    }
                    return;
                case "解散队伍":
                    if (leader)
                    {
                        team.ToList().ForEach(m => LeaveTeam(team, m));
                    }
                    return;
                case "踢出队伍":
                    if (leader && msg.Id != me && team.Contains(msg.Id))
                    {
                        LeaveTeam(team, msg.Id);
                    }
                    return;
                case "转让队伍":
                    if (leader && msg.Id != me && team.Contains(msg.Id))
                    {
                        team.Remove(msg.Id);
                        team.Insert(0, msg.Id);
                        SendTeam(team, null, 0);
                    }
                    return;
                case "队伍召集":
                case "重叠站位":
                    if (!leader)
                    {
                        SendNotice("只有队长可以操作");
                        return;
                    }
                    foreach (GameSession s in team.Skip(1).Select(Session).Where(s => s != null && s.Me != null))
                    {
                        bool again = s.Me.MapId != Me.MapId || s.Me.Floor != Me.Floor || msg.Type == "重叠站位";
                        if (again)
                        {
                            s.LeaveMap();
                        }
                        s.Me.MapId = Me.MapId;
                        s.Me.Floor = Me.Floor;
                        s.Me.X = Me.X;
                        s.Me.Y = Me.Y;
                        if (again)
                        {
                            s.EnterMap();
                        }
                        s.SendNotice(msg.Type == "队伍召集" ? "队长召集队员" : "队伍重叠站位");
                    }
                    return;
            }
        }

        /// <summary>
        /// Joins the team of the player uid: at its invitation (a team is formed with it as leader), or as its leader's settings let in.
        /// The one joining is the session's character that uid invited (a character of the account controlled beside the main one), else the main one.
        /// </summary>
        private void JoinTeam(string uid)
        {
            string me = m_Multi.Select(r => r.Cdkey).FirstOrDefault(c => m_World.Invites.Contains(uid + ">" + c)) ?? m_Role.Cdkey;
            List<string> team = m_World.TeamOf(uid);
            bool invited = m_World.Invites.Remove(uid + ">" + me);
            if (m_World.TeamOf(me) != null)
            {
                SendNotice("你已有队伍");
                return;
            }
            if (team == null && !invited)
            {
                SendNotice("对方没有队伍");
                return;
            }
            if (team != null && team.Count >= 5)
            {
                SendNotice("队伍已满");
                return;
            }
            if (team == null)
            {
                if (Session(uid) == null)
                {
                    SendNotice("对方不在线");
                    return;
                }
                team = new List<string> { uid };
                m_World.Teams.Add(team);
            }
            else if (!invited && !TeamLetsIn(m_World.FindRole(team[0]).Character, team[0]))
            {
                SendNotice("队长设置了入队条件");
                return;
            }
            team.Add(me);
            SendTeam(team, team.Count == 2 ? team[0] : null, 1);
            SendTeam(team, me, 1);
        }

        /// <summary>Whether a leader's team settings let this character in without an invitation.</summary>
        private bool TeamLetsIn(Character leader, string leaderUid)
        {
            Proto_TeamConfig config = leader.TeamConfig;
            return config.Type == 0
                || (config.FamilyFlag == 1 && leader.FamilyId != 0 && leader.FamilyId == Me.FamilyId)
                || (config.FriendFlag == 1 && leader.Friends.Contains(m_Role.Cdkey))
                || (config.CustomizeFlag == 1 && config.NameList.Contains(Me.Name));
        }

        /// <summary>A member leaves: it gets an empty team and leaves party mode; the others get the team without it (a team left empty ends).</summary>
        private void LeaveTeam(List<string> team, string uid)
        {
            team.Remove(uid);
            var empty = new Proto_SC_Team { Type = "队伍全部信息", KUid = uid };
            for (int i = 0; i < 5; i++)
            {
                empty.AllInfo.Add(new Proto_TeamInfo { Index = i });
            }
            RelayTo(uid, LSSPROTO.LSSPROTO_TEAM_FUNC, empty);
            RelayTo(uid, LSSPROTO.LSSPROTO_OPERATION_TEAM_FUNC, new Proto_SC_OperationTeam { Request = 0, Result = 1, KUid = uid });
            if (team.Count == 0)
            {
                m_World.Teams.Remove(team);
                return;
            }
            SendTeam(team, null, 0);
        }

        /// <summary>
        /// "队伍全部信息" to every member: the five slots (the leader first) with each member's card and object index (a
        /// character controlled beside a session's main one has none of its own);
        /// joined (when set) also gets party mode (OPERATION_TEAM 1/1).
        /// </summary>
        private void SendTeam(List<string> team, string joined, int request)
        {
            var all = new List<Proto_TeamInfo>();
            for (int i = 0; i < 5; i++)
            {
                GameSession s = i < team.Count ? Session(team[i]) : null;
                all.Add(i < team.Count
                    ? new Proto_TeamInfo { UseFlag = 1, Index = i, Player = PlayerInfo(team[i]), ObjIndex = s?.m_Role.Cdkey == team[i] ? s.m_ObjIndex : 0 }
                    : new Proto_TeamInfo { Index = i });
            }
            foreach (string uid in team)
            {
                var msg = new Proto_SC_Team { Type = "队伍全部信息", KUid = uid };
                msg.AllInfo.AddRange(all);
                RelayTo(uid, LSSPROTO.LSSPROTO_TEAM_FUNC, msg);
            }
            if (joined != null)
            {
                RelayTo(joined, LSSPROTO.LSSPROTO_OPERATION_TEAM_FUNC, new Proto_SC_OperationTeam { Request = request, Result = 1, KUid = joined });
            }
        }

        /// <summary>"请求组队设置" opens TeamSettingPanel with the character's settings; "组队设置" keeps what it sends.</summary>
        private void OnTeamConfig(byte[] data)
        {
            var msg = Proto_CS_TeamConfig.Parser.ParseFrom(data);
            if (Me == null)
            {
                return;
            }
            if (msg.Type == "组队设置" && msg.Config != null)
            {
                Me.TeamConfig = msg.Config;
                SendNotice("组队设置已保存");
            }
            else if (msg.Type == "请求组队设置")
            {
                Send(LSSPROTO.LSSPROTO_TEAMCONFIG_FUNC, new Proto_SC_TeamConfig { Config = Me.TeamConfig });
            }
        }

        #endregion

        #region trade

        /// <summary>
        /// "请求交易" asks the other player (a character of the same account starts at once); "开始交易" accepts, and both
        /// get the trade; "增加商品"/"删除商品" put items (bag slots), pets (slots), gold and crystal (amounts) on the table
        /// or take them off; "锁定交易" locks a side; "确认交易" on both locked sides exchanges it all; "关闭交易" ends it.
        /// </summary>
        private void OnTrade(byte[] data)
        {
            var msg = Proto_CS_Trade.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (role?.Character == null)
            {
                return;
            }
            string me = role.Cdkey;
            Trade trade = m_World.TradeOf(me);
            switch (msg.Type)
            {
                case "请求交易":
                    Role other = m_World.FindRole(msg.Id);
                    if (other?.Character == null || Session(msg.Id) == null || msg.Id == me)
                    {
                        SendNotice("对方不在线");
                    }
                    else if (trade != null || m_World.TradeOf(msg.Id) != null)
                    {
                        SendNotice("对方正在交易中");
                    }
                    else if (Session(msg.Id) == this)
                    {
                        StartTrade(new Trade { A = me, B = msg.Id, SameAccount = true });
                    }
                    else if (!Allows(other.Character, PROTO_CHAR_FS.PROTO_CHAR_FS_TRADEITEM))
                    {
                        SendNotice("对方拒绝交易");
                    }
                    else
                    {
                        m_World.Invites.Add("trade:" + me + ">" + msg.Id);
                        RelayTo(msg.Id, LSSPROTO.LSSPROTO_TRADE_FUNC, new Proto_SC_Trade { Type = "请求交易", Role = PlayerInfo(me), Cdkey = me, KUid = msg.Id });
                    }
                    return;
                case "开始交易":
                    if (!m_World.Invites.Remove("trade:" + msg.Id + ">" + me) || trade != null || m_World.TradeOf(msg.Id) != null || Session(msg.Id) == null)
                    {
                        SendNotice("交易已失效");
                        return;
                    }
                    StartTrade(new Trade { A = msg.Id, B = me });
                    return;
            }
            if (trade == null)
            {
                return;
            }
            switch (msg.Type)
            {
                case "增加商品":
                case "删除商品":
                    if (trade.Locked.Contains(me))
                    {
                        SendNotice("交易已锁定");
                        return;
                    }
                    List<Proto_TradeInfo> changed = msg.Type == "增加商品" ? Offer(trade, role, msg.List) : Withdraw(trade, me, msg.List);
                    if (changed.Count > 0)
                    {
                        TradeSend(trade, new Proto_SC_Trade { Type = msg.Type, Id = me, Objdata = { changed } });
                    }
                    return;
                case "锁定交易":
                    foreach (string uid in trade.SameAccount ? new[] { trade.A, trade.B } : new[] { me })
                    {
                        trade.Locked.Add(uid);
                        TradeSend(trade, new Proto_SC_Trade { Type = msg.Type, Id = uid });
                    }
                    return;
                case "确认交易":
                    if (trade.Locked.Count < 2)
                    {
                        SendNotice("双方锁定后才能确认");
                        return;
                    }
                    trade.Confirmed.Add(me);
                    TradeSend(trade, new Proto_SC_Trade { Type = msg.Type, Id = me });
                    if (trade.SameAccount || trade.Confirmed.Count == 2)
                    {
                        ExchangeTradeGoods(trade);
                    }
                    return;
                case "关闭交易":
                    EndTrade(trade, "交易已取消");
                    return;
            }
        }

        private void StartTrade(Trade trade)
        {
            m_World.Trades.Add(trade);
            trade.Offers[trade.A] = new List<Proto_TradeInfo>();
            trade.Offers[trade.B] = new List<Proto_TradeInfo>();
            Session(trade.A).Send(LSSPROTO.LSSPROTO_TRADE_FUNC, new Proto_SC_Trade
            {
                Type = "开始交易", Cdkey = trade.B, Id = m_World.FindRole(trade.B).Character.Name, SameAccount = trade.SameAccount, KUid = Session(trade.A).m_Role.Cdkey,
            });
            if (!trade.SameAccount)
            {
                Session(trade.B).Send(LSSPROTO.LSSPROTO_TRADE_FUNC, new Proto_SC_Trade { Type = "开始交易", Cdkey = trade.A, Id = m_World.FindRole(trade.A).Character.Name, KUid = trade.B });
            }
        }

        /// <summary>A trade message to each session of the trade, as the main character of that session.</summary>
        private void TradeSend(Trade trade, Proto_SC_Trade msg)
        {
            foreach (GameSession s in new[] { Session(trade.A), Session(trade.B) }.Where(s => s != null).Distinct())
            {
                Proto_SC_Trade copy = msg.Clone();
                copy.KUid = s.m_Role.Cdkey;
                s.Send(LSSPROTO.LSSPROTO_TRADE_FUNC, copy);
            }
        }

        /// <summary>The offers a list puts on the table (type 1 bag slots, 2 pet slots, 3 gold, 4 crystal), each checked against what the character has.</summary>
        private List<Proto_TradeInfo> Offer(Trade trade, Role role, Proto_TradeList list)
        {
            Character c = role.Character;
            List<Proto_TradeInfo> offers = trade.Offers[role.Cdkey];
            var added = new List<Proto_TradeInfo>();
            foreach (int index in list?.Index ?? Enumerable.Empty<int>())
            {
                var offer = new Proto_TradeInfo { Type = list.Type, Id = trade.NextId++, Index = index };
                switch (list.Type)
                {
                    case 1:
                        Item item = c.ItemAt(index);
                        if (item == null || index < 8 || item.Locked != 0 || offers.Any(o => o.Type == 1 && o.Index == index))
                        {
                            continue;
                        }
                        offer.ItemInfo = item.ToProto(m_World);
                        break;
                    case 2:
                        Proto_PetInfo pet = c.Pets.FirstOrDefault(p => p.Index == index);
                        if (pet == null || offers.Any(o => o.Type == 2 && o.Index == index))
                        {
                            continue;
                        }
                        offer.PetInfo = pet;
                        break;
                    case 3:
                    case 4:
                        if (index <= 0 || index > (list.Type == 3 ? c.Gold : c.Crystal))
                        {
                            SendNotice(list.Type == 3 ? "魔币不足" : "鼠钻不足");
                            continue;
                        }
                        offer.Id = -list.Type;
                        offers.RemoveAll(o => o.Type == list.Type);
                        break;
                    default:
                        continue;
                }
                offers.Add(offer);
                added.Add(offer);
            }
            return added;
        }

        /// <summary>The offers taken off the table, by their ids.</summary>
        private static List<Proto_TradeInfo> Withdraw(Trade trade, string uid, Proto_TradeList list)
        {
            List<Proto_TradeInfo> offers = trade.Offers[uid];
            List<Proto_TradeInfo> removed = offers.Where(o => list != null && list.Index.Contains(o.Id)).ToList();
            offers.RemoveAll(removed.Contains);
            return removed;
        }

        /// <summary>Both sides give what they offered and take what the other offered, when it all fits; the trade ends either way.</summary>
        private void ExchangeTradeGoods(Trade trade)
        {
            Role a = m_World.FindRole(trade.A), b = m_World.FindRole(trade.B);
            if (!TradeFits(a.Character, trade.Offers[trade.B]) || !TradeFits(b.Character, trade.Offers[trade.A]))
            {
                EndTrade(trade, "背包或宠物栏空间不足，交易取消");
                return;
            }
            var given = new[] { (a, b, trade.Offers[trade.A]), (b, a, trade.Offers[trade.B]) }
                .Select(t => (t.Item1, t.Item2, Take: TakeOffers(t.Item1.Character, t.Item3))).ToList();
            foreach ((Role from, Role to, List<object> things) in given)
            {
                foreach (object thing in things)
                {
                    Put(to.Character, thing);
                }
            }
            foreach (Role role in new[] { a, b })
            {
                GameSession s = Session(role.Cdkey);
                s?.SendSlots(role, Enumerable.Range(8, role.Character.ItemGridNum - 8));
                Enumerable.Range(0, Character.MaxPets).ToList().ForEach(i => s?.SendPetSlot(role, i));
                s?.SendMoney(role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL);
            }
            EndTrade(trade, "交易成功");
        }

        private static bool TradeFits(Character c, List<Proto_TradeInfo> incoming)
        {
            return Enumerable.Range(8, c.ItemGridNum - 8).Count(i => c.ItemAt(i) == null) >= incoming.Count(o => o.Type == 1)
                && Character.MaxPets - c.Pets.Count >= incoming.Count(o => o.Type == 2);
        }

        /// <summary>Takes the offered things from the giver: items and pets as they are, money as its amount (a boxed negative type for crystal).</summary>
        private static List<object> TakeOffers(Character c, List<Proto_TradeInfo> offers)
        {
            var taken = new List<object>();
            foreach (Proto_TradeInfo o in offers)
            {
                switch (o.Type)
                {
                    case 1:
                        Item item = c.ItemAt(o.Index);
                        c.Items.Remove(item);
                        taken.Add(item);
                        break;
                    case 2:
                        Proto_PetInfo pet = c.Pets.First(p => p.Index == o.Index);
                        c.Pets.Remove(pet);
                        taken.Add(pet);
                        break;
                    case 3:
                        int gold = Math.Min(o.Index, c.Gold);
                        c.Gold -= gold;
                        taken.Add(gold);
                        break;
                    case 4:
                        int crystal = Math.Min(o.Index, c.Crystal);
                        c.Crystal -= crystal;
                        taken.Add(-crystal);
                        break;
                }
            }
            return taken;
        }

        private static void Put(Character c, object thing)
        {
            switch (thing)
            {
                case Item item:
                    item.Index = c.FreeSlot();
                    c.Items.Add(item);
                    break;
                case Proto_PetInfo pet:
                    pet.Index = c.FreePetSlot();
                    pet.DepartureBattleStatus = 0;
                    c.Pets.Add(pet);
                    break;
                case int gold when gold >= 0:
                    c.Gold += gold;
                    break;
                case int crystal:
                    c.Crystal -= crystal;
                    break;
            }
        }

        private void EndTrade(Trade trade, string note)
        {
            m_World.Trades.Remove(trade);
            TradeSend(trade, new Proto_SC_Trade { Type = "关闭交易" });
            foreach (GameSession s in new[] { Session(trade.A), Session(trade.B) }.Where(s => s != null).Distinct())
            {
                s.SendNotice(note);
            }
        }

        #endregion

        #region family

        /// <summary>
        /// The family requests: the list by pages, one family's info, the own family, its members by pages, apply (a
        /// recruiting family takes the character at once, another puts it on its waiting list), join any recruiting one,
        /// create (its price in gold), expand (the next size of the expansion table), recruit on/off, change the memo,
        /// quit, dissolve, and the ranks: hand over the presidency, vice-president, backbone, member (also approves a
        /// waiting applicant), kick.
        /// </summary>
        private void OnFamily(byte[] data)
        {
            var msg = Proto_CS_Family.Parser.ParseFrom(data);
            Character c = Me;
            if (c == null)
            {
                return;
            }
            Family mine = m_World.FamilyOf(c);
            FamilyMember self = mine?.Members.FirstOrDefault(m => m.Uid == m_Role.Cdkey);
            FamilyMember target = mine?.Members.FirstOrDefault(m => m.Uid == msg.Id);
            const int PageSize = 5;
            switch (msg.Type)
            {
                case "家族列表":
                    int pages = Math.Max(1, (m_World.Families.Count + PageSize - 1) / PageSize);
                    int page = Math.Clamp(msg.NowPage, 1, pages);
                    var list = new Proto_FamilyList { NowPage = page, TotalPage = pages };
                    list.Info.AddRange(m_World.Families.Skip((page - 1) * PageSize).Take(PageSize).Select(FamilyInfo));
                    Send(LSSPROTO.LSSPROTO_FAMILY_FUNC, new Proto_SC_Family { Type = msg.Type, FamilyList = list });
                    return;
                case "查询家族信息":
                    Family found = m_World.Families.FirstOrDefault(f => f.Id.ToString() == msg.Id);
                    if (found == null)
                    {
                        SendNotice("公会不存在");
                        return;
                    }
                    Send(LSSPROTO.LSSPROTO_FAMILY_FUNC, new Proto_SC_Family { Type = msg.Type, OnlyFamilyInfo = FamilyInfo(found) });
                    return;
                case "申请加入":
                case "一键加入":
                    Family join = msg.Type == "一键加入"
                        ? m_World.Families.FirstOrDefault(f => f.Status == 1 && Joined(f) < f.Maxnum)
                        : m_World.Families.FirstOrDefault(f => f.Id.ToString() == msg.Id);
                    if (mine != null)
                    {
                        SendNotice("你已有公会");
                    }
                    else if (join == null)
                    {
                        SendNotice(msg.Type == "一键加入" ? "暂无招募中的公会" : "公会不存在");
                    }
                    else if (Joined(join) >= join.Maxnum)
                    {
                        SendNotice("公会人数已满");
                    }
                    else if (join.Members.Any(m => m.Uid == m_Role.Cdkey))
                    {
                        SendNotice("已申请，请等待审核");
                    }
                    else
                    {
                        join.Members.Add(new FamilyMember { Uid = m_Role.Cdkey, Identity = join.Status == 1 ? 1 : 0 });
                        if (join.Status == 1)
                        {
                            EnterFamily(m_Role.Cdkey, join, 1);
                            Send(LSSPROTO.LSSPROTO_FAMILY_FUNC, new Proto_SC_Family { Type = "家族信息", SelfInfo = SelfInfo(join, join.Members.Last()) });
                        }
                        else
                        {
                            SendNotice("已申请加入，请等待审核");
                        }
                    }
                    return;
                case "创建家族":
                    Proto_CreateFamilyInfo create = msg.CreateFamilyInfo;
                    int cost = (int?)m_World.ConfigRows("family_tbfamilybaseconfig").FirstOrDefault()?["CreateCost"] ?? 0;
                    if (mine != null || create == null || string.IsNullOrWhiteSpace(create.Name))
                    {
                        SendNotice(mine != null ? "你已有公会" : "请输入公会名");
                    }
                    else if (m_World.Families.Any(f => f.Name == create.Name))
                    {
                        SendNotice("公会名已存在");
                    }
                    else if (c.Gold < cost)
                    {
                        SendNotice("魔币不足");
                    }
                    else
                    {
                        c.Gold -= cost;
                        SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, p => p.Gold = c.Gold);
                        var family = new Family
                        {
                            Id = m_World.Families.Select(f => f.Id).DefaultIfEmpty(10000).Max() + 1, Name = create.Name, Badge = create.Badge, Memo = create.Memo,
                            Maxnum = m_World.ConfigRows("other_tbfamilyexpandconfig").Select(r => (int)r["Maxnum"]).DefaultIfEmpty(20).Min(),
                        };
                        m_World.Families.Add(family);
                        family.Members.Add(new FamilyMember { Uid = m_Role.Cdkey, Identity = 4 });
                        EnterFamily(m_Role.Cdkey, family, 4);
                        Send(LSSPROTO.LSSPROTO_FAMILY_FUNC, new Proto_SC_Family { Type = "家族信息", SelfInfo = SelfInfo(family, family.Members[0]) });
                    }
                    return;
            }
            if (self == null)
            {
                SendNotice("你还没有公会");
                return;
            }
            switch (msg.Type)
            {
                case "家族信息":
                    break;
                case "成员列表":
                    SendMembers(mine, msg.NowPage);
                    return;
                case "招募成员":
                case "停止招募":
                case "修改工会介绍":
                case "扩建人数":
                    if (self.Identity < (msg.Type == "修改工会介绍" || msg.Type == "扩建人数" ? 4 : 3))
                    {
                        SendNotice("权限不足");
                        return;
                    }
                    if (msg.Type == "扩建人数")
                    {
                        int next = m_World.ConfigRows("other_tbfamilyexpandconfig").Select(r => (int)r["Maxnum"]).Where(n => n > mine.Maxnum).DefaultIfEmpty(0).Min();
                        if (next == 0)
                        {
                            SendNotice("当前已达公会人数上限，无法再扩建");
                            return;
                        }
                        mine.Maxnum = next;
                    }
                    else if (msg.Type == "修改工会介绍")
                    {
                        mine.Memo = msg.Memo;
                    }
                    else
                    {
                        mine.Status = msg.Type == "招募成员" ? 1 : 0;
                    }
                    break;
                case "退出工会":
                    if (self.Identity == 4)
                    {
                        SendNotice("会长不能退出公会");
                        return;
                    }
                    LeaveFamily(mine, m_Role.Cdkey);
                    return;
                case "解散工会":
                    if (self.Identity != 4)
                    {
                        SendNotice("权限不足");
                        return;
                    }
                    if (!CodeRight(msg.Code))
                    {
                        SendNotice("验证码错误");
                        return;
                    }
                    mine.Members.ToList().ForEach(m => LeaveFamily(mine, m.Uid));
                    m_World.Families.Remove(mine);
                    return;
                case "转移会长":
                case "设为副会长":
                case "设为骨干":
                case "审核成员":
                case "踢出工会":
                    int rank = msg.Type == "转移会长" ? 4 : msg.Type == "设为副会长" ? 3 : msg.Type == "设为骨干" ? 2 : 1;
                    if (target == null || target == self || target.Identity >= self.Identity || (rank >= self.Identity && rank != 4) || (rank == 4 && self.Identity != 4))
                    {
                        SendNotice("权限不足");
                        return;
                    }
                    if (rank == 4 && !CodeRight(msg.Code))
                    {
                        SendNotice("验证码错误");
                        return;
                    }
                    if (msg.Type == "踢出工会")
                    {
                        LeaveFamily(mine, target.Uid);
                    }
                    else
                    {
                        if (rank == 1 && target.Identity == 0 && Joined(mine) >= mine.Maxnum)
                        {
                            SendNotice("公会人数已满");
                            return;
                        }
                        EnterFamily(target.Uid, mine, rank);
                        if (rank == 4)
                        {
                            EnterFamily(m_Role.Cdkey, mine, 3);
                        }
                    }
                    SendMembers(mine, 1);
                    return;
                default:
                    return;
            }
            Send(LSSPROTO.LSSPROTO_FAMILY_FUNC, new Proto_SC_Family { Type = "家族信息", SelfInfo = SelfInfo(mine, self) });
        }

        private static int Joined(Family f)
        {
            return f.Members.Count(m => m.Identity > 0);
        }

        /// <summary>The code of the verification box (messageCodePanel) against the one last sent to the account's phone.</summary>
        private bool CodeRight(string code)
        {
            string phone = m_World.AccountOf(m_Role)?.Phone ?? "";
            return !string.IsNullOrEmpty(code) && m_World.Codes.TryGetValue(phone, out string sent) && sent == code;
        }

        /// <summary>A character takes a rank in a family: its family fields follow, and a newcomer gets the family's red packets.</summary>
        private void EnterFamily(string uid, Family family, int identity)
        {
            Role role = m_World.FindRole(uid);
            bool newcomer = role.Character.FamilyId != family.Id;
            family.Members.First(m => m.Uid == uid).Identity = identity;
            role.Character.FamilyId = family.Id;
            role.Character.FamilyJob = identity;
            family.Log += $"{role.Character.Name} {(newcomer ? "加入了公会" : "成为" + new[] { "", "成员", "骨干", "副会长", "会长" }[identity])}\n";
            GameSession s = Session(uid);
            s?.SendFamilyFields(role);
            if (newcomer)
            {
                s?.SendRedPackets(role);
            }
        }

        private void LeaveFamily(Family family, string uid)
        {
            Role role = m_World.FindRole(uid);
            family.Members.RemoveAll(m => m.Uid == uid);
            if (role.Character.FamilyId == family.Id)
            {
                role.Character.FamilyId = 0;
                role.Character.FamilyJob = 0;
                family.Log += role.Character.Name + " 离开了公会\n";
            }
            Session(uid)?.SendFamilyFields(role);
        }

        /// <summary>The family name, rank and badge of a character (the client's familyName, familyJob, familyBadge).</summary>
        private void SendFamilyFields(Role role)
        {
            Family family = m_World.FamilyOf(role.Character);
            var update = new Proto_SC_UpdatePlayer { KUid = role.Cdkey };
            update.Players.Add(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAMILYNAME, FamilyName = family?.Name ?? "" });
            update.Players.Add(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAMILYJOB, FamilyJob = family == null ? 0 : role.Character.FamilyJob });
            update.Players.Add(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAMILYBADGE, FamilyBadge = family?.Badge ?? 0 });
            Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, update);
        }

        private Proto_FamilyListInfo FamilyInfo(Family f)
        {
            string president = f.Members.Where(m => m.Identity == 4).Select(m => m_World.FindRole(m.Uid)?.Character?.Name).FirstOrDefault() ?? "";
            return new Proto_FamilyListInfo
            {
                Id = f.Id.ToString(), Name = f.Name, Level = f.Level, Num = Joined(f), Maxnum = f.Maxnum, Active = f.Active,
                Badge = f.Badge, Status = f.Status, PresidentName = president, Memo = f.Memo,
            };
        }

        private Proto_FamilySelfInfo SelfInfo(Family f, FamilyMember self)
        {
            Proto_FamilyListInfo info = FamilyInfo(f);
            return new Proto_FamilySelfInfo
            {
                Id = f.Id, FamilyName = f.Name, Level = f.Level, Num = info.Num, Maxnum = f.Maxnum, PresidentName = info.PresidentName,
                Active = f.Active, Territory = f.Territory, Badge = f.Badge, Memo = f.Memo, LogInfo = f.Log, Status = f.Status,
                Identity = self.Identity, OneActive = self.Active,
            };
        }

        /// <summary>"成员信息": a page of ten members (the waiting ones too), with the member count and the family's size.</summary>
        private void SendMembers(Family f, int page)
        {
            const int PageSize = 10;
            int pages = Math.Max(1, (f.Members.Count + PageSize - 1) / PageSize);
            page = Math.Clamp(page, 1, pages);
            var members = new Proto_FamilyMember { NowPage = page, TotalPage = pages, NowNum = Joined(f), TotalNum = f.Maxnum };
            foreach (FamilyMember m in f.Members.OrderByDescending(m => m.Identity).Skip((page - 1) * PageSize).Take(PageSize))
            {
                Character c = m_World.FindRole(m.Uid)?.Character;
                members.Info.Add(new Proto_FamilyMemberInfo
                {
                    Id = m.Uid, Name = c?.Name ?? "", Level = c?.Level ?? 0, Job = JobName(m_World, c?.Job ?? 0),
                    Active = m.Active, Online = Session(m.Uid) != null ? 1 : 0, Identity = m.Identity,
                });
            }
            Send(LSSPROTO.LSSPROTO_FAMILY_FUNC, new Proto_SC_Family { Type = "成员信息", MemberInfo = members });
        }

        /// <summary>"获取数据": the family's trial boss and its challenges left today; "开始挑战" spends one and meets the boss.</summary>
        private void OnFamilyTrial(byte[] data)
        {
            var msg = Proto_CS_FamilyTrial.Parser.ParseFrom(data);
            Family family = m_World.FamilyOf(Me);
            if (family == null)
            {
                SendNotice("你还没有公会");
                return;
            }
            int limit = (int?)m_World.ConfigRows("family_tbfamilybaseconfig").FirstOrDefault()?["TrialTimes"] ?? 0;
            if (msg.Type == "开始挑战")
            {
                if (family.TrialLeft <= 0 || m_World.FindBattle(m_Role.Cdkey) != null)
                {
                    SendNotice("挑战次数不足");
                    return;
                }
                family.TrialLeft--;
                string boss = (string)m_World.ConfigRow("family_tbfamilytrialbossconfig", "Id", family.TrialBoss)?["BossName"];
                StartEncounter(boss == null ? null : new List<string> { boss }, true);
                return;
            }
            Send(LSSPROTO.LSSPROTO_FAMILY_TRIAL, new Proto_SC_FamilyTrial { Boss = family.TrialBoss, Left = family.TrialLeft, Limit = limit });
        }

        /// <summary>
        /// The family brawl: with no one named, the brawl's state (challenges of the family trial's kind: left and the limit);
        /// naming a player of another family forces a battle with it.
        /// </summary>
        private void OnFamilyBrawl(byte[] data)
        {
            var msg = Proto_CS_FamilyBrawl.Parser.ParseFrom(data);
            Family family = m_World.FamilyOf(Me);
            if (family == null)
            {
                SendNotice("你还没有公会");
                return;
            }
            if (string.IsNullOrEmpty(msg.Cdkey))
            {
                int limit = (int?)m_World.ConfigRows("family_tbfamilybaseconfig").FirstOrDefault()?["TrialTimes"] ?? 0;
                Send(LSSPROTO.LSSPROTO_FAMILY_BRAWL, new Proto_SC_FamilyTrial { Left = family.TrialLeft, Limit = limit });
                return;
            }
            GameSession other = Session(msg.Cdkey);
            Family theirs = m_World.FamilyOf(m_World.FindRole(msg.Cdkey)?.Character);
            if (other == null || theirs == null || theirs == family || m_World.FindBattle(msg.Cdkey) != null || m_World.FindBattle(m_Role.Cdkey) != null)
            {
                SendNotice("无法对该玩家发起家族PK");
                return;
            }
            var battle = new Battle { Index = m_World.NextBattleIndex(), Mode = 2, MapId = Me.MapId, MapName = m_World.Start.MapName };
            battle.Fighters.Add(CharacterFighter(m_Role, 0, 0));
            battle.Fighters.Add(CharacterFighter(other.m_Role, 10, 1));
            StartBattle(battle, this, other);
        }

        #endregion

        #region red packets

        /// <summary>"新增红包": the red packets of the character's family that it has not opened and that have shares left.</summary>
        private void SendRedPackets(Role role)
        {
            Family family = m_World.FamilyOf(role.Character);
            var msg = new Proto_SC_FamilyRedPacket { Type = "新增红包", KUid = role.Cdkey };
            msg.RedPacketInfos.AddRange((family?.RedPackets ?? new List<RedPacket>())
                .Where(p => p.Takers.Count < p.Count && !p.Takers.Contains(role.Cdkey))
                .Select(p => new Proto_RedPacket_Info { Id = p.Id, Fname = p.Fname }));
            if (msg.RedPacketInfos.Count > 0)
            {
                Send(LSSPROTO.LSSPROTO_FAMILY_REDPACK, msg);
            }
        }

        /// <summary>
        /// "开启红包": a share of what is left (the last share takes the rest) goes to the character's crystal, and it gets who
        /// took what; a packet with no share left, or one it opened already, is "红包没了".
        /// </summary>
        private void OnRedPacket(byte[] data)
        {
            var msg = Proto_CS_FamilyRedPacket.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            RedPacket packet = m_World.FamilyOf(role?.Character)?.RedPackets.FirstOrDefault(p => p.Id == msg.Id);
            if (packet == null || msg.Type != "开启红包")
            {
                return;
            }
            var reply = new Proto_SC_FamilyRedPacket { Type = "红包没了", KUid = role.Cdkey };
            var info = new Proto_RedPacket_Info { Id = packet.Id, Fname = packet.Fname };
            if (packet.Takers.Count < packet.Count && !packet.Takers.Contains(role.Cdkey))
            {
                int left = packet.Total - packet.Shares.Sum(), sharesLeft = packet.Count - packet.Takers.Count;
                int share = sharesLeft == 1 ? left : Random.Shared.Next(1, Math.Max(2, left * 2 / sharesLeft));
                packet.Takers.Add(role.Cdkey);
                packet.Shares.Add(share);
                AddMoney(role.Character, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL, share);
                SendMoney(role, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL);
                reply.Type = "开启红包";
                info.My = share;
                info.Name.AddRange(packet.Takers.Select(u => m_World.FindRole(u)?.Character?.Name ?? ""));
                info.Num.AddRange(packet.Shares);
            }
            reply.RedPacketInfos.Add(info);
            Send(LSSPROTO.LSSPROTO_FAMILY_REDPACK, reply);
        }

        #endregion
    }
}
