// Game server stand-in: the account handlers — settings switches, HP/MP-pool thresholds, encounters, clock-in,
// return to the login point, secondary password, risk-control check, line switch, multi-character control, GM commands.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>The account's other characters logged in beside m_Role (multi-character control).</summary>
        private readonly List<Role> m_Multi = new List<Role>();

        /// <summary>The object index of each of those characters on the map, given on first use.</summary>
        private readonly Dictionary<string, int> m_MultiObjIndexes = new Dictionary<string, int>();

        partial void RegisterAccount()
        {
            m_Handlers[LSSPROTO.LSSPROTO_CONFIG_FUNC] = OnConfig;
            m_Handlers[LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC] = OnAutoBattle;
            m_Handlers[LSSPROTO.LSSPROTO_LOGINGATE_FUNC] = OnLoginGate;
            m_Handlers[LSSPROTO.LSSPROTO_LOCK_FUNC] = OnLock;
            m_Handlers[LSSPROTO.LSSPROTO_RISK_CONTROL] = OnRiskControl;
            m_Handlers[LSSPROTO.LSSPROTO_MULTI_FUNC] = OnMulti;
            m_Handlers[LSSPROTO.LSSPROTO_OFFLINECOMMAND_FUNC] = OnOfflineCommand;
            // Ids that other parts answer too: these handlers take their own requests and hand the rest on.
            Chain(LSSPROTO.LSSPROTO_MENU_FUNC, OnClockIn);
            Chain(LSSPROTO.LSSPROTO_HPFP_FUNC, OnPoolSetting);
            Chain(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, OnDownloadAward);
            Chain(LSSPROTO.LSSPROTO_TALK_FUNC, OnGmCommand);
        }

        /// <summary>Puts handler before the one registered so far; handler returns false for requests it leaves to it.</summary>
        private void Chain(LSSPROTO id, Func<byte[], bool> handler)
        {
            m_Handlers.TryGetValue(id, out Action<byte[]> next);
            m_Handlers[id] = data =>
            {
                if (!handler(data))
                {
                    next?.Invoke(data);
                }
            };
        }

        /// <summary>The character that a request names by KUid: the main one or one of the account's logged-in others.</summary>
        private Role RoleOf(string uid)
        {
            if (string.IsNullOrEmpty(uid) || uid == m_Role?.Cdkey)
            {
                return m_Role;
            }
            return m_Multi.FirstOrDefault(r => r.Cdkey == uid);
        }

        /// <summary>One field of a character's data (an UPDATE_PLAYER with one entry).</summary>
        private void SendPlayerField(Role role, PROTO_PLAYER_TYPE type, Action<Proto_SC_UpdatePlayer_Players> set)
        {
            var entry = new Proto_SC_UpdatePlayer_Players { Type = type };
            set(entry);
            var update = new Proto_SC_UpdatePlayer { KUid = role.Cdkey };
            update.Players.Add(entry);
            Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, update);
        }

        /// <summary>A line of the system channel (the client's chat shows server notices there); refusals and notices.</summary>
        private void SendNotice(Role role, string message)
        {
            Send(LSSPROTO.LSSPROTO_TOOLTIP_FUNC, new Proto_SC_ToolTip { Message = message, KUid = role?.Cdkey ?? "" });
        }

        /// <summary>The settings switches: stored and sent back as the character's flag word.</summary>
        private void OnConfig(byte[] data)
        {
            var msg = Proto_CS_Config.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (role?.Character == null)
            {
                return;
            }
            role.Character.Flags = msg.Flg;
            Send(LSSPROTO.LSSPROTO_CONFIG_FUNC, new Proto_SC_Config { Flg = msg.Flg, KUid = role.Cdkey });
        }

        /// <summary>On-the-spot encounters on or off.</summary>
        private void OnAutoBattle(byte[] data)
        {
            var msg = Proto_CS_AutoBattle.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (role?.Character == null || (msg.Type != "开始挂机" && msg.Type != "停止挂机"))
            {
                return;
            }
            role.Character.EncounterStatus = msg.Type == "开始挂机" ? 1 : 0;
            SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ENCOUNTERSTATUS, p => p.EncounterStatus = role.Character.EncounterStatus);
            Send(LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC, new Proto_SC_AutoBattle { Type = msg.Type, StartTime = role.Character.OnHookStart, KUid = role.Cdkey });
        }

        /// <summary>Clock-in menu (func 2): card time runs while clocked in, pushed with the buffs (SendBuffs); the whole team is the account's logged-in characters.</summary>
        private bool OnClockIn(byte[] data)
        {
            var msg = Proto_CS_Menu.Parser.ParseFrom(data);
            if (msg.Func != 2 || m_Role?.Character == null)
            {
                return false;
            }
            List<Role> roles = msg.Data == "全队打卡" ? new[] { m_Role }.Concat(m_Multi).ToList() : new List<Role> { m_Role };
            foreach (Role role in roles)
            {
                Character c = role.Character;
                if (msg.Data == "停止打卡")
                {
                    c.CardStatus = 0;
                }
                else if (c.CardTime <= 0)
                {
                    SendNotice(role, "卡时不足，无法打卡");
                    continue;
                }
                else
                {
                    c.CardStatus = 1;
                }
                SendBuffs(role);
            }
            return true;
        }

        /// <summary>Back to the login point: the start of the world (ToStart).</summary>
        private void OnLoginGate(byte[] data)
        {
            if (m_Role?.Character != null)
            {
                ToStart();
            }
        }

        /// <summary>
        /// The secondary password: set once; changing it needs the SMS code sent to the account's phone; unlocking an
        /// item or pet needs the password.
        /// </summary>
        private void OnLock(byte[] data)
        {
            var msg = Proto_CS_Lock.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null)
            {
                return;
            }
            if (msg.Type == "设置安全码")
            {
                if (msg.PassWd < 0 || msg.PassWd > 999999)
                {
                    SendNotice(role, "二级安全密码须为6位数字");
                    return;
                }
                if (c.LockSet && !CodeOk(m_World.AccountOf(role), msg.Code))
                {
                    SendNotice(role, "验证码错误");
                    return;
                }
                c.LockPass = msg.PassWd;
                c.LockSet = true;
                SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LOCKFLAG, p => p.LockFlag = 1);
            }
            else if (msg.Type == "解锁道具" || msg.Type == "解锁宠物")
            {
                SendNotice(role, c.LockSet && msg.PassWd == c.LockPass ? "解锁成功" : "二级安全密码错误");
            }
        }

        private bool CodeOk(Account account, string code)
        {
            return account != null && m_World.Codes.TryGetValue(account.Phone ?? "", out string sent) && sent == code;
        }

        /// <summary>The risk-control phone check: status 1 once the SMS code sent to the account's phone is given back.</summary>
        private void OnRiskControl(byte[] data)
        {
            var msg = Proto_CS_RiskControl.Parser.ParseFrom(data);
            if (m_Role == null)
            {
                return;
            }
            bool ok = CodeOk(m_World.AccountOf(m_Role), msg.Code);
            if (!ok)
            {
                SendNotice(m_Role, "验证码错误");
            }
            Send(LSSPROTO.LSSPROTO_RISK_CONTROL, new Proto_SC_RiskControl { Status = ok ? 1 : 0 });
        }

        /// <summary>The offline-battle command: battles go on while offline, as long as offline time is left.</summary>
        private void OnOfflineCommand(byte[] data)
        {
            var msg = Proto_CS_OfflineCommand.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (role?.Character != null && msg.Type == "设置离线命令")
            {
                SendNotice(role, role.Character.OfflineTime > 0 ? "离线战斗已设置" : "离线时间不足");
            }
        }

        /// <summary>The settings tab of the HP/MP pool: thresholds (percent, 100 off) and the pets' use of the pools.</summary>
        private bool OnPoolSetting(byte[] data)
        {
            var msg = Proto_CS_HpFp.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null)
            {
                return false;
            }
            switch (msg.Type)
            {
                case "血池阈值": c.LowRateHp = msg.Rate; break;
                case "魔池阈值": c.LowRateFp = msg.Rate; break;
                case "血池宠物开启": c.PetOpenHp = true; break;
                case "血池宠物关闭": c.PetOpenHp = false; break;
                case "魔池宠物开启": c.PetOpenFp = true; break;
                case "魔池宠物关闭": c.PetOpenFp = false; break;
                case "血魔池设置": break;
                default: return false;
            }
            Send(LSSPROTO.LSSPROTO_HPFP_FUNC, new Proto_SC_HpFp
            {
                Type = "血魔池设置", LowRateHp = c.LowRateHp, LowRateFp = c.LowRateFp, PetOpenHp = c.PetOpenHp, PetOpenFp = c.PetOpenFp, KUid = role.Cdkey,
            });
            return true;
        }

        /// <summary>The reward for downloading the remaining resources, once: gold.</summary>
        private bool OnDownloadAward(byte[] data)
        {
            var msg = Proto_CS_PlayerPoint.Parser.ParseFrom(data);
            if (msg.Type != "资源下载")
            {
                return false;
            }
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null || c.Download == 1)
            {
                return true;
            }
            c.Download = 1;
            c.Gold += m_World.DownloadAward;
            SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, p => p.Gold = c.Gold);
            SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DOWNLOAD, p => p.Download = 1);
            return true;
        }

        /// <summary>
        /// Multi-character control: the account's characters with who is logged in; log another in or out, switch
        /// the main character, summon others to the main one.
        /// </summary>
        private void OnMulti(byte[] data)
        {
            var msg = Proto_CS_Multi.Parser.ParseFrom(data);
            Account account = m_Role == null ? null : m_World.AccountOf(m_Role);
            if (account == null)
            {
                return;
            }
            Role target = account.Roles.FirstOrDefault(r => r.Cdkey == msg.Id && r.Character != null);
            switch (msg.Type)
            {
                case "登陆角色":
                    if (target != null && target != m_Role && !m_Multi.Contains(target))
                    {
                        if (target.Online)
                        {
                            SendNotice(m_Role, "该角色已在线");
                            break;
                        }
                        target.Online = true;
                        m_Multi.Add(target);
                        Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, UpdatePlayer(target, MultiObjIndex(target)));
                        Send(LSSPROTO.LSSPROTO_CONFIG_FUNC, new Proto_SC_Config { Flg = target.Character.Flags, KUid = target.Cdkey });
                        Send(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, new Proto_SC_UpdateObj { KUid = m_Role.Cdkey, Objs = { MultiObjs() } });
                    }
                    break;
                case "登出角色":
                    if (target != null && m_Multi.Remove(target))
                    {
                        target.Online = false;
                        Send(LSSPROTO.LSSPROTO_CLEAR_OBJ_FUNC, new Proto_SC_ClearObj { Indexs = { MultiObjIndex(target) } });
                    }
                    break;
                case "切换角色":
                case "头像切换角色":
                    if (target != null && m_Multi.Remove(target))
                    {
                        m_Multi.Add(m_Role);
                        m_Role = target;
                        OnCharLogin(null);
                    }
                    break;
                case "召唤角色":
                case "一键召唤":
                    foreach (Role role in msg.Type == "一键召唤" ? m_Multi : m_Multi.Where(r => r == target))
                    {
                        role.Character.MapId = m_Role.Character.MapId;
                        role.Character.Floor = m_Role.Character.Floor;
                        role.Character.X = m_Role.Character.X;
                        role.Character.Y = m_Role.Character.Y;
                        SendNotice(role, role.Character.Name + "已召唤到" + m_Role.Character.Name + "身边");
                    }
                    Send(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, new Proto_SC_UpdateObj { KUid = m_Role.Cdkey, Objs = { MultiObjs() } });
                    break;
            }
            var reply = new Proto_SC_Multi();
            foreach (Role role in account.Roles.Where(r => r.Character != null))
            {
                bool online = role == m_Role || m_Multi.Contains(role);
                reply.Players.Add(new Proto_PlayerInfo
                {
                    Uid = role.Cdkey, Name = role.Character.Name, Level = role.Character.Level, Head = role.Character.Imgno,
                    Online = online ? 1 : 0, CreateTime = role.Character.CreateTime,
                });
            }
            Send(LSSPROTO.LSSPROTO_MULTI_FUNC, reply);
        }

        /// <summary>
        /// The other logged-in characters on the main one's floor, as objects there: their entities on the map, the nearby
        /// list and the player cards these open reach them (a trade or a team between one's own characters).
        /// </summary>
        private IEnumerable<Proto_ObjData> MultiObjs()
        {
            return m_Multi.Where(r => r.Character.MapId == Me.MapId && r.Character.Floor == Me.Floor).Select(r => CharObj(r, MultiObjIndex(r)));
        }

        private int MultiObjIndex(Role role)
        {
            if (!m_MultiObjIndexes.TryGetValue(role.Cdkey, out int index))
            {
                index = m_MultiObjIndexes[role.Cdkey] = m_World.NextObjIndex();
            }
            return index;
        }

        /// <summary>GM commands (the GM channel of the chat), for characters with a GM level.</summary>
        private bool OnGmCommand(byte[] data)
        {
            var msg = Proto_CS_Talk.Parser.ParseFrom(data);
            if (msg.Channel != PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM)
            {
                return false;
            }
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null)
            {
                return true;
            }
            if (c.GmMode == 999)
            {
                SendNotice(role, "你没有GM权限");
                return true;
            }
            string[] args = msg.Msg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int Arg(int i) => i < args.Length && int.TryParse(args[i], out int v) ? v : 0;
            switch (args.Length > 0 ? args[0] : "")
            {
                case "addgold":
                    c.Gold = Math.Max(0, c.Gold + Arg(1));
                    SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, p => p.Gold = c.Gold);
                    break;
                case "warp":
                    // warp 0 <floor> [x y]
                    c.Floor = Arg(2);
                    c.X = args.Length > 3 ? Arg(3) : c.X;
                    c.Y = args.Length > 4 ? Arg(4) : c.Y;
                    Send(LSSPROTO.LSSPROTO_DUNGEON_FUNC, new Proto_SC_Dungeon
                    {
                        KUid = role.Cdkey, Mapid = c.MapId, Floor = c.Floor, X = c.X, Y = c.Y,
                        Maxx = m_World.Start.MaxX, Maxy = m_World.Start.MaxY, Bgm = m_World.Start.Bgm,
                    });
                    break;
                case "superman":
                    c.Hp = c.MaxHp;
                    c.Mp = c.MaxMp;
                    SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP, p => p.Hp = c.Hp);
                    SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP, p => p.Mp = c.Mp);
                    break;
                case "additem":
                    // additem <count> <item id> [bag]: into the main character's bag
                    List<int> slots = role == m_Role && Arg(1) > 0 ? c.AddItem(m_World, Arg(2), Arg(1)) : null;
                    if (slots == null)
                    {
                        SendNotice(role, "无法添加道具：" + msg.Msg);
                        break;
                    }
                    SendItems(slots);
                    break;
                case "clearplayerbag":
                    List<int> bag = c.Items.Where(i => i.Index >= 8).Select(i => i.Index).ToList();
                    c.Items.RemoveAll(i => i.Index >= 8);
                    SendItems(bag);
                    break;
                case "makepet":
                    // makepet <pet kind>: into the first free pet slot (pets)
                    int slot = c.FreePetSlot();
                    Proto_PetInfo pet = role == m_Role && slot >= 0 ? m_World.NewPet(Arg(1), slot) : null;
                    if (pet == null)
                    {
                        SendNotice(role, slot < 0 ? "宠物栏已满" : "无法添加宠物：" + msg.Msg);
                        break;
                    }
                    c.Pets.Add(pet);
                    SendPet(slot);
                    break;
                case "delpet":
                    List<int> pets = c.Pets.Select(p => p.Index).ToList();
                    c.Pets.Clear();
                    pets.ForEach(SendPet);
                    break;
                default:
                    SendNotice(role, "未知的GM指令：" + msg.Msg);
                    break;
            }
            return true;
        }
    }
}
