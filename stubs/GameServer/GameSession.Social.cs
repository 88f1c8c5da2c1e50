// Game server stand-in: the social handlers — chat channels and private talk, the paid broadcast, the
// channel filter, friends, mail, the player card, nearby players, emotes, and the relay of requests and answers
// between two logged-in sessions. Teams, trades, families and red packets are in GameSession.Groups.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>The MiniChannel bit that lets a character receive a channel (chat HUD's receive filters).</summary>
        private static readonly Dictionary<PROTO_CHANNEL_TYPE, int> s_ChannelBits = new Dictionary<PROTO_CHANNEL_TYPE, int>
        {
            [PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_SYSTEM] = 1,
            [PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_WORLD] = 2,
            [PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FAMILY] = 4,
            [PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_NEARBY] = 8,
            [PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_TEAM] = 16,
        };

        partial void RegisterSocial()
        {
            Chain(LSSPROTO.LSSPROTO_TALK_FUNC, OnTalk);
            Chain(LSSPROTO.LSSPROTO_BATTLE_FUNC, OnDuel);
            Chain(LSSPROTO.LSSPROTO_LOGIN_FUNC, OnBanned);
            m_Handlers[LSSPROTO.LSSPROTO_BROADCAST_FUNC] = OnBroadcast;
            m_Handlers[LSSPROTO.LSSPROTO_PLAYER_CONFIG_FUNC] = OnChannels;
            m_Handlers[LSSPROTO.LSSPROTO_FRIEND_FUNC] = OnFriend;
            m_Handlers[LSSPROTO.LSSPROTO_MAIL_FUNC] = OnMail;
            m_Handlers[LSSPROTO.LSSPROTO_QUERCHARACTER_FUNC] = OnQuery;
            m_Handlers[LSSPROTO.LSSPROTO_NEARBY_FUNC] = OnNearby;
            m_Handlers[LSSPROTO.LSSPROTO_ACTION_FUNC] = OnAction;
            RegisterGroups();
            m_OnCharLogin.Add(OnEnterSocial);
        }

        partial void RegisterGroups();

        /// <summary>Entering the game: the session is reachable; the channel filter, friends, mail and family follow.</summary>
        private void OnEnterSocial()
        {
            m_World.Sessions[m_Role.Cdkey] = this;
            Send(LSSPROTO.LSSPROTO_PLAYER_CONFIG_FUNC, new Proto_PlayerFlg { Channel = Me.ChatChannels, KUid = m_Role.Cdkey });
            SendFriends(m_Role, "");
            SendMails(m_Role);
            SendFamilyFields(m_Role);
            SendRedPackets(m_Role);
        }

        /// <summary>A character banned by a GM gets the login refused.</summary>
        private bool OnBanned(byte[] data)
        {
            var msg = Proto_CS_Login.Parser.ParseFrom(data);
            if (m_World.FindRole(msg.Cdkey)?.Character?.Disabled != true)
            {
                return false;
            }
            Send(LSSPROTO.LSSPROTO_LOGIN_FUNC, new Proto_SC_Login { Result = 3, Data = "账号已被封停" });
            return true;
        }

        /// <summary>The session in which the character uid plays (its main character or one controlled beside it), or null.</summary>
        private GameSession Session(string uid)
        {
            return m_World.Sessions.Values.FirstOrDefault(s => s.m_Role != null && s.m_Role.Online && s.Me != null
                && (s.m_Role.Cdkey == uid || s.m_Multi.Any(r => r.Cdkey == uid)));
        }

        /// <summary>Sends to whichever session plays uid; false when it is not in the game.</summary>
        private bool RelayTo(string uid, LSSPROTO id, IMessage msg)
        {
            GameSession session = Session(uid);
            session?.Send(id, msg);
            return session != null;
        }

        private static string JobName(World world, int job)
        {
            return (string)world.ConfigRow("skill_tbjobsconfig", "JOBSID", job)?["JOBSNAME"] ?? "";
        }

        /// <summary>A player's card (PlayerInfoPanel, friend rows, request rows): who, where, team, family, battle.</summary>
        private Proto_PlayerInfo PlayerInfo(string uid)
        {
            Role role = m_World.FindRole(uid);
            Character c = role?.Character;
            if (c == null)
            {
                return new Proto_PlayerInfo { Uid = uid ?? "" };
            }
            Family family = m_World.FamilyOf(c);
            return new Proto_PlayerInfo
            {
                Uid = uid, Name = c.Name, Level = c.Level, Job = JobName(m_World, c.Job), Head = c.Imgno, Grano = c.Imgno,
                Online = Session(uid) != null ? 1 : 0, Gmsvid = m_World.ServerNumber, CreateTime = c.CreateTime,
                TeamNum = m_World.TeamOf(uid)?.Count ?? 0, BattleStatus = m_World.FindBattle(uid) != null ? 1 : 0,
                Family = new Proto_PlayerInfo_Family { Index = family?.Id ?? 0, Name = family?.Name ?? "" },
            };
        }

        #region chat

        /// <summary>
        /// "聊天": a private message goes to the friend named and back to the sender; a channel message to those the
        /// channel reaches (world: everyone, family, team, nearby: the same map), each as its filter lets it, and
        /// always back to the sender; the system channel is the server's own. GM commands that act on another player
        /// are taken here, other GM commands and other talk are handed on.
        /// </summary>
        private bool OnTalk(byte[] data)
        {
            var msg = Proto_CS_Talk.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (msg.Type != "聊天" || role?.Character == null)
            {
                return false;
            }
            if (msg.Channel == PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM)
            {
                return OnGmOnPlayer(role, msg.Msg);
            }
            if (role.Character.ShutUpUntil > Now())
            {
                SendNotice("你已被禁言");
                return true;
            }
            if (msg.Channel == PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_SYSTEM)
            {
                SendNotice("系统频道不能发言");
                return true;
            }
            var talk = new Proto_SC_TalkEx { Msg = msg.Msg, Channel = msg.Channel, Player = PlayerInfo(role.Cdkey), Time = Now(), Id = role.Cdkey };
            talk.Attach.AddRange(msg.Attach.Select(a => Attach(role, a)));
            if (msg.Channel == PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND)
            {
                Character to = m_World.FindRole(msg.Touid)?.Character;
                if (to == null || Session(msg.Touid) == null)
                {
                    SendNotice("对方不在线");
                    return true;
                }
                if (to.Blacks.Contains(role.Cdkey))
                {
                    SendNotice("对方已将你拉黑");
                    return true;
                }
                talk.Toplayer = new Proto_SC_TalkEx_Toplayer { Uid = msg.Touid };
                RelayTo(msg.Touid, LSSPROTO.LSSPROTO_TALK_FUNC, WithKUid(talk, msg.Touid));
                Send(LSSPROTO.LSSPROTO_TALK_FUNC, WithKUid(talk, role.Cdkey));
                return true;
            }
            s_ChannelBits.TryGetValue(msg.Channel, out int bit);
            foreach (string uid in ChannelAudience(role, msg.Channel))
            {
                Character c = m_World.FindRole(uid).Character;
                if (uid == role.Cdkey || ((c.ChatChannels & bit) != 0 && !c.Blacks.Contains(role.Cdkey)))
                {
                    RelayTo(uid, LSSPROTO.LSSPROTO_TALK_FUNC, WithKUid(talk, uid));
                }
            }
            return true;
        }

        private static Proto_SC_TalkEx WithKUid(Proto_SC_TalkEx talk, string uid)
        {
            Proto_SC_TalkEx copy = talk.Clone();
            copy.KUid = uid;
            return copy;
        }

        /// <summary>The characters in the game that a channel reaches from the speaker (the speaker included).</summary>
        private IEnumerable<string> ChannelAudience(Role speaker, PROTO_CHANNEL_TYPE channel)
        {
            Character me = speaker.Character;
            var online = m_World.Sessions.Values.Where(s => s.m_Role != null && s.m_Role.Online && s.Me != null).Select(s => s.m_Role.Cdkey).ToList();
            switch (channel)
            {
                case PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FAMILY:
                    return online.Where(u => me.FamilyId != 0 && m_World.FindRole(u).Character.FamilyId == me.FamilyId);
                case PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_TEAM:
                    return online.Where(u => m_World.TeamOf(speaker.Cdkey)?.Contains(u) ?? u == speaker.Cdkey);
                case PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_NEARBY:
                    return online.Where(u => m_World.FindRole(u).Character.MapId == me.MapId && m_World.FindRole(u).Character.Floor == me.Floor);
                default:
                    return online;
            }
        }

        /// <summary>An item (by bag slot) or pet (by slot) that the speaker shows in the message, as the listeners' links open it.</summary>
        private Proto_AttachInfo Attach(Role role, Proto_AttachServerInfo a)
        {
            var info = new Proto_AttachInfo { Type = a.Type };
            if (a.Type == PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_ITEM)
            {
                info.Item = role.Character.ItemAt(a.Item)?.ToProto(m_World);
            }
            else if (a.Type == PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_PET)
            {
                info.Pet = role.Character.Pets.FirstOrDefault(p => p.Index == a.Pet);
            }
            return info;
        }

        /// <summary>
        /// The world broadcast that ChatWorldPanel sends: its price in crystal is taken, then every character in the game gets
        /// the banner (BROADCAST back with the speaker and the text); too little crystal gets the refusal.
        /// </summary>
        private void OnBroadcast(byte[] data)
        {
            var msg = Proto_CS_Broadcast.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null || string.IsNullOrWhiteSpace(msg.Msg))
            {
                return;
            }
            if (!Pay(role, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, m_World.BroadcastPrice))
            {
                return;
            }
            foreach (string uid in ChannelAudience(role, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_WORLD))
            {
                RelayTo(uid, LSSPROTO.LSSPROTO_BROADCAST_FUNC, new Proto_SC_Broadcast { Talker = c.Name, Msg = msg.Msg, Count = 2, KUid = uid });
            }
        }

        /// <summary>The channels a character receives (channelSetupPanel): kept, and the talk sent to it filtered by them.</summary>
        private void OnChannels(byte[] data)
        {
            var msg = Proto_PlayerFlg.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (role?.Character != null)
            {
                role.Character.ChatChannels = msg.Channel;
            }
        }

        /// <summary>
        /// GM commands from a player card (PlayerInfoPanel, GMSmallPanel) about the player named second: lookPlayer,
        /// refuseChat (seconds), kickPlayer, disableByCdkey, giveGold, giveItem (id, count), warpPlayer (floor).
        /// Other GM commands are handed on; a character without GM rights gets the refusal.
        /// </summary>
        private bool OnGmOnPlayer(Role gm, string command)
        {
            string[] args = (command ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var known = new[] { "lookPlayer", "refuseChat", "kickPlayer", "disableByCdkey", "giveGold", "giveItem", "warpPlayer" };
            if (args.Length < 2 || !known.Contains(args[0]))
            {
                return false;
            }
            Role target = m_World.FindRole(args[1]);
            int Arg(int i) => i < args.Length && int.TryParse(args[i], out int v) ? v : 0;
            if (gm.Character.GmMode == 999)
            {
                SendNotice("你没有GM权限");
                return true;
            }
            if (target?.Character == null)
            {
                SendNotice("玩家不存在：" + args[1]);
                return true;
            }
            Character c = target.Character;
            GameSession there = Session(target.Cdkey);
            switch (args[0])
            {
                case "lookPlayer":
                    SendNotice($"{c.Name} Lv.{c.Level} 魔币{c.Gold} 地图{c.MapId}/{c.Floor} ({c.X},{c.Y}) {(there != null ? "在线" : "离线")}");
                    return true;
                case "refuseChat":
                    c.ShutUpUntil = Now() + (long)Arg(2);
                    there?.SendNotice("你已被禁言");
                    break;
                case "kickPlayer":
                case "disableByCdkey":
                    c.Disabled = args[0] == "disableByCdkey";
                    there?.Send(LSSPROTO.LSSPROTO_KICK_OUT, new Proto_SC_KickOut { Notice = c.Disabled ? "账号已被封停" : "你已被踢下线" });
                    there?.Close();
                    break;
                case "giveGold":
                    c.Gold = Math.Max(0, c.Gold + Arg(2));
                    there?.SendPlayerField(target, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, p => p.Gold = c.Gold);
                    break;
                case "giveItem":
                    List<int> slots = c.AddItem(m_World, Arg(2), Math.Max(1, Arg(3)));
                    if (slots == null)
                    {
                        SendNotice("物品不存在或对方背包已满");
                        return true;
                    }
                    there?.SendSlots(target, slots);
                    break;
                case "warpPlayer":
                    c.Floor = Arg(2);
                    there?.LeaveMap();
                    there?.EnterMap();
                    break;
            }
            SendNotice("已执行：" + command);
            return true;
        }

        /// <summary>Bag slots of a character (the main one of its session or one controlled beside it) as they are now.</summary>
        private void SendSlots(Role role, IEnumerable<int> slots)
        {
            var push = new Proto_SC_Item { KUid = role.Cdkey };
            push.Items.AddRange(slots.Select(i => role.Character.ItemAt(i)?.ToProto(m_World) ?? new Proto_ItemData { Index = i }));
            Send(LSSPROTO.LSSPROTO_ITEM_FUNC, push);
        }

        #endregion

        #region friends

        /// <summary>
        /// "添加好友" asks the other player (the request shows in its friend panel; a request that it made first is taken
        /// as the answer), "同意好友" makes both friends, "删除好友" takes the player off the friend, request and black
        /// lists, "拉黑好友" blacklists it (and ends the friendship). Both sides get their lists again.
        /// </summary>
        private void OnFriend(byte[] data)
        {
            var msg = Proto_CS_Friend.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Role other = m_World.FindRole(msg.Id);
            if (role?.Character == null)
            {
                return;
            }
            Character me = role.Character, them = other?.Character;
            if (them == null || other == role)
            {
                SendFriends(role, "玩家不存在");
                return;
            }
            string note = "";
            switch (msg.Type)
            {
                case "添加好友":
                    if (me.Friends.Contains(other.Cdkey))
                    {
                        note = "对方已是你的好友";
                    }
                    else if (them.Blacks.Contains(role.Cdkey))
                    {
                        note = "对方已将你拉黑";
                    }
                    else if (me.FriendAdds.Contains(other.Cdkey))
                    {
                        MakeFriends(role, other);
                        note = "已添加好友";
                    }
                    else
                    {
                        if (!them.FriendAdds.Contains(role.Cdkey))
                        {
                            them.FriendAdds.Add(role.Cdkey);
                        }
                        note = "好友申请已发送";
                    }
                    break;
                case "同意好友":
                    if (!me.FriendAdds.Contains(other.Cdkey))
                    {
                        note = "申请已失效";
                        break;
                    }
                    MakeFriends(role, other);
                    note = "已添加好友";
                    break;
                case "删除好友":
                    me.Friends.Remove(other.Cdkey);
                    me.FriendAdds.Remove(other.Cdkey);
                    me.Blacks.Remove(other.Cdkey);
                    them.Friends.Remove(role.Cdkey);
                    break;
                case "拉黑好友":
                    me.Friends.Remove(other.Cdkey);
                    me.FriendAdds.Remove(other.Cdkey);
                    them.Friends.Remove(role.Cdkey);
                    if (!me.Blacks.Contains(other.Cdkey))
                    {
                        me.Blacks.Add(other.Cdkey);
                    }
                    break;
                default:
                    return;
            }
            SendFriends(role, note);
            Session(other.Cdkey)?.SendFriends(other, "");
        }

        private static void MakeFriends(Role a, Role b)
        {
            a.Character.FriendAdds.Remove(b.Cdkey);
            b.Character.FriendAdds.Remove(a.Cdkey);
            if (!a.Character.Friends.Contains(b.Cdkey))
            {
                a.Character.Friends.Add(b.Cdkey);
            }
            if (!b.Character.Friends.Contains(a.Cdkey))
            {
                b.Character.Friends.Add(a.Cdkey);
            }
        }

        /// <summary>The friend, request and black lists of a character, each player with its card.</summary>
        private void SendFriends(Role role, string note)
        {
            Character c = role.Character;
            var msg = new Proto_SC_Friend { Type = "好友列表", Msg = note ?? "", KUid = role.Cdkey };
            msg.Friends.AddRange(c.Friends.Select(PlayerInfo));
            msg.Adds.AddRange(c.FriendAdds.Select(PlayerInfo));
            msg.Blacks.AddRange(c.Blacks.Select(PlayerInfo));
            Send(LSSPROTO.LSSPROTO_FRIEND_FUNC, msg);
        }

        #endregion

        #region mail

        /// <summary>
        /// "读取邮件" sends the mail whole and marks it read; "领取邮件" gives its attachments (id "0": of every mail) and
        /// marks it taken; "删除邮件" deletes it (id "0": every mail whose attachments are taken or that has none).
        /// </summary>
        private void OnMail(byte[] data)
        {
            var msg = Proto_CS_Mail.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null)
            {
                return;
            }
            List<Mail> mails = msg.Id == "0" ? c.Mails.ToList() : c.Mails.Where(m => m.Id == msg.Id).ToList();
            if (mails.Count == 0)
            {
                SendNotice("邮件不存在");
                return;
            }
            var reply = new Proto_SC_Mail { Type = msg.Type, Id = msg.Id, KUid = role.Cdkey };
            switch (msg.Type)
            {
                case "读取邮件":
                    mails.ForEach(m => m.Status = Math.Max(m.Status, 1));
                    break;
                case "领取邮件":
                    foreach (Mail m in mails.Where(m => m.Status != 2 && m.Attach.Count > 0 && (m.Dtime == 0 || m.Dtime > Now())))
                    {
                        if (!GiveAttach(role, m.Attach))
                        {
                            break;
                        }
                        m.Status = 2;
                    }
                    break;
                case "删除邮件":
                    c.Mails.RemoveAll(m => mails.Contains(m) && (msg.Id != "0" || m.Attach.Count == 0 || m.Status == 2));
                    reply.List.AddRange(c.Mails.Select(m => MailInfo(m, false)));
                    Send(LSSPROTO.LSSPROTO_MAIL_FUNC, reply);
                    return;
                default:
                    return;
            }
            reply.List.AddRange(mails.Select(m => MailInfo(m, true)));
            Send(LSSPROTO.LSSPROTO_MAIL_FUNC, reply);
        }

        /// <summary>Puts a mail's attachments on the character: items into free bag slots, pets into free pet slots, currencies added; false (nothing given) when they don't fit.</summary>
        private bool GiveAttach(Role role, List<MailAttach> attach)
        {
            Character c = role.Character;
            int items = attach.Count(a => a.Tp == 1), pets = attach.Count(a => a.Tp == 2);
            if (Enumerable.Range(8, c.ItemGridNum - 8).Count(i => c.ItemAt(i) == null) < items || Character.MaxPets - c.Pets.Count < pets)
            {
                SendNotice(items > 0 ? "背包已满" : "宠物栏已满");
                return false;
            }
            foreach (MailAttach a in attach)
            {
                switch (a.Tp)
                {
                    case 1:
                        SendSlots(role, c.AddItem(m_World, a.Id, a.Count) ?? new List<int>());
                        break;
                    case 2:
                        int slot = c.FreePetSlot();
                        c.Pets.Add(m_World.NewPet(a.Id, slot));
                        SendPetSlot(role, slot);
                        break;
                    case 3:
                        AddMoney(c, (PROTO_CURRENCY)a.Id, a.Count);
                        SendMoney(role, (PROTO_CURRENCY)a.Id);
                        break;
                }
            }
            return true;
        }

        /// <summary>A pet slot of the session's main character as it is now (other characters' pets show when they play).</summary>
        private void SendPetSlot(Role role, int slot)
        {
            if (role == m_Role)
            {
                SendPet(slot);
            }
        }

        /// <summary>The character's mail list ("邮件列表": heads only, the body comes with "读取邮件").</summary>
        private void SendMails(Role role)
        {
            var msg = new Proto_SC_Mail { Type = "邮件列表", KUid = role.Cdkey };
            msg.List.AddRange(role.Character.Mails.Select(m => MailInfo(m, false)));
            Send(LSSPROTO.LSSPROTO_MAIL_FUNC, msg);
        }

        /// <summary>A mail as the list shows it (its attachments, to tell what is left to take); whole adds its text.</summary>
        private Proto_SC_MailInfo MailInfo(Mail m, bool whole)
        {
            var info = new Proto_SC_MailInfo { Id = m.Id, Title = m.Title, Time = m.Time, Dtime = m.Dtime, Status = m.Status, Isred = m.Status == 0, Isdata = whole };
            info.Message = whole ? m.Message : "";
            info.Attach.AddRange(m.Attach.Select(a => new Proto_AwardData
            {
                Tp = a.Tp, Id = a.Id, Count = a.Count,
                Item = a.Tp == 1 ? m_World.NewItem(a.Id, a.Count)?.ToProto(m_World) : null,
                Pet = a.Tp == 2 ? m_World.NewPet(a.Id, 0) : null,
            }));
            return info;
        }

        /// <summary>Puts a mail into a character's box (and its list, when it is in the game).</summary>
        private void MailTo(string uid, string title, string text, params MailAttach[] attach)
        {
            Role role = m_World.FindRole(uid);
            if (role?.Character == null)
            {
                return;
            }
            role.Character.Mails.Add(new Mail { Id = "m" + m_World.NextMailId++, Title = title, Message = text, Time = Now(), Attach = attach.ToList() });
            Session(uid)?.SendMails(role);
        }

        #endregion

        #region card, nearby, emotes, duels

        /// <summary>The card of the player asked for (QUERCHARACTER answers with the bare Proto_PlayerInfo); Btflg 1 when the two are of different families.</summary>
        private void OnQuery(byte[] data)
        {
            var msg = Proto_CS_QuerCharacter.Parser.ParseFrom(data);
            Character them = m_World.FindRole(msg.Uid)?.Character;
            if (them == null)
            {
                SendNotice("玩家不存在");
                return;
            }
            Proto_PlayerInfo card = PlayerInfo(msg.Uid);
            Family mine = m_World.FamilyOf(Me), theirs = m_World.FamilyOf(them);
            card.Btflg = mine != null && theirs != null && mine != theirs ? 1 : 0;     // players of two families fight a family PK
            Send(LSSPROTO.LSSPROTO_QUERCHARACTER_FUNC, card);
        }

        /// <summary>
        /// "对象数据": for each object index asked for that is a character on this floor, its job and what it is open to:
        /// the size of its team (to join), trade and duel as its switches allow, and a battle to watch.
        /// </summary>
        private void OnNearby(byte[] data)
        {
            var msg = Proto_CS_Nearby.Parser.ParseFrom(data);
            if (msg.Type != "对象数据" || Me == null)
            {
                return;
            }
            var reply = new Proto_SC_Nearby { Type = msg.Type };
            foreach (GameSession s in Others().Where(s => msg.Ids.Contains(s.m_ObjIndex)))
            {
                string uid = s.m_Role.Cdkey;
                Character c = s.Me;
                bool fighting = m_World.FindBattle(uid) != null;
                reply.Objs.Add(new Proto_SC_Nearby_Objs
                {
                    Objindex = s.m_ObjIndex, Job = JobName(m_World, c.Job), Teamnum = m_World.TeamOf(uid)?.Count ?? 0,
                    Trade = Allows(c, PROTO_CHAR_FS.PROTO_CHAR_FS_TRADEITEM) && m_World.TradeOf(uid) == null ? 1 : 0,
                    Battle = Allows(c, PROTO_CHAR_FS.PROTO_CHAR_FS_DUEL) && !fighting ? 1 : 0,
                    Watch = fighting ? 1 : 0,
                });
            }
            Send(LSSPROTO.LSSPROTO_NEARBY_FUNC, reply);
        }

        /// <summary>Whether a character's settings switch (SwitchSetPanel) lets others ask it for this.</summary>
        private static bool Allows(Character c, PROTO_CHAR_FS flag)
        {
            return (c.Flags & (int)flag) != 0;
        }

        /// <summary>An emote (ActionPanel): the others on the floor see the character play it (OBJ_ADDITIONAL with its act).</summary>
        private void OnAction(byte[] data)
        {
            var msg = Proto_CS_Action.Parser.ParseFrom(data);
            if (Me == null)
            {
                return;
            }
            ToOthers(LSSPROTO.LSSPROTO_OBJ_ADDITIONAL_FUNC, s => new Proto_SC_ObjAdditional
            {
                Objs = { new Proto_SC_ObjAdditional_Objs { Index = m_ObjIndex, X = Me.X, Y = Me.Y, Act = msg.Actionno, Dir = 0 } },
            });
        }

        /// <summary>
        /// "PK" (a duel from the player card or the nearby list) starts a battle between the two characters when the other
        /// allows duels and neither fights; "观战" puts the character among the watchers of the battle the other fights.
        /// Other battle requests are handed on.
        /// </summary>
        private bool OnDuel(byte[] data)
        {
            var msg = Proto_CS_Battle.Parser.ParseFrom(data);
            if ((msg.Type != "PK" && msg.Type != "观战") || Me == null)
            {
                return false;
            }
            GameSession other = Session(msg.Uid);
            Battle battle = m_World.FindBattle(msg.Uid);
            if (msg.Type == "观战")
            {
                if (battle == null || battle.Players.Contains(this))
                {
                    SendNotice("对方不在战斗中");
                    return true;
                }
                battle.Watchers.Add(this);
                SendBattle(battle, "开始");
                SendBattle(battle, "回合");
                return true;
            }
            if (other == null || other == this || other.m_Role.Cdkey != msg.Uid)
            {
                SendNotice("对方不在线");
            }
            else if (!Allows(other.Me, PROTO_CHAR_FS.PROTO_CHAR_FS_DUEL))
            {
                SendNotice("对方拒绝切磋");
            }
            else if (battle != null || m_World.FindBattle(m_Role.Cdkey) != null)
            {
                SendNotice("对方正在战斗中");
            }
            else
            {
                var duel = new Battle { Index = m_World.NextBattleIndex(), Mode = 2, MapId = Me.MapId, MapName = m_World.Start.MapName };
                duel.Fighters.Add(CharacterFighter(m_Role, 0, 0));
                duel.Fighters.Add(CharacterFighter(other.m_Role, 10, 1));
                StartBattle(duel, this, other);
            }
            return true;
        }

        #endregion
    }
}
