// Game server stand-in: the character — attributes and BP points, BP schemes, renaming, battle row,
// job storage, skills and techs; each reply computed from the request and the character in the world.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterCharacter()
        {
            m_OnCharLogin.Add(SendCharacterOnLogin);
            m_Handlers[LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC] = OnUpdatePlayer;
            Chain(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, OnPlayerPoint);
            m_Handlers[LSSPROTO.LSSPROTO_POS_FUNC] = OnPos;
            m_Handlers[LSSPROTO.LSSPROTO_JOBSWITCH_FUNC] = OnJobSwitch;
            m_Handlers[LSSPROTO.LSSPROTO_PLAYER_SKILLS_FUNC] = OnPlayerSkills;
            m_Handlers[LSSPROTO.LSSPROTO_SKILL_EXCHANGE_FUNC] = OnSkillExchange;
            m_Handlers[LSSPROTO.LSSPROTO_USE_TECH_FUNC] = OnUseTech;
            m_Handlers[LSSPROTO.LSSPROTO_SKILL_FUNC] = OnSkill;
            RegisterCosmetics();
            RegisterPool();
            NpcFuns["teacher"] = OnTeacher;
            m_Handlers[LSSPROTO.LSSPROTO_CHARACTER_CHANGE_FUNC] = OnCharacterChange;
        }

        /// <summary>The character's own data on entering the game that the login push leaves out: attributes, skills, buffs.</summary>
        private void SendCharacterOnLogin()
        {
            Character c = m_Role.Character;
            SendCharacter(c, s_Attributes.Concat(new[]
            {
                PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_POINTVALUE, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BPNUM,
                PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BPUSE, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAME,
                PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DAILYFAME, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOBNAME,
                PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HAVESKILLLIMIT, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TITLENAME,
                PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HPPOND, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MPPOND,
                PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGOR, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DAYVIGOR,
                PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGORCOUNT, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_AVATARID,
            }).Concat(s_WornTypes).ToArray());
            SendSkills(c);
            SendBuffs(m_Role);
        }

        /// <summary>The attributes that BP points change.</summary>
        private static readonly PROTO_PLAYER_TYPE[] s_Attributes =
        {
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VITAL, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STR,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TGH, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DEX,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGIC, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ATTACKPOWER,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DEFENCEPOWER, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_AGILITY,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGICPOWER, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_RECOVERY,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAXHP, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAXMP, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_POINTVALUE,
        };

        /// <summary>An UPDATE_PLAYER push of the character's fields of those types.</summary>
        private void SendCharacter(Character c, params PROTO_PLAYER_TYPE[] types)
        {
            Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, PlayerFields(m_Role.Cdkey, c, m_ObjIndex, types));
        }

        /// <summary>An UPDATE_PLAYER of the character's fields of those types, for the character of uid (the login's UpdatePlayer, SendCharacter).</summary>
        private Proto_SC_UpdatePlayer PlayerFields(string uid, Character c, int objIndex, IEnumerable<PROTO_PLAYER_TYPE> types)
        {
            var update = new Proto_SC_UpdatePlayer { KUid = uid };
            foreach (PROTO_PLAYER_TYPE type in types)
            {
                var p = new Proto_SC_UpdatePlayer_Players { Type = type };
                switch (type)
                {
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CDKEY: p.Cdkey = uid; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_NAME: p.Name = c.Name; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LEVEL: p.Level = c.Level; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_EXP: p.Exp = c.Exp; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAPEXP: p.MaxExp = c.MaxExp; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOB: p.Job = c.Job; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOBNAME: p.JobName = c.JobName; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP: p.Hp = c.Hp; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAXHP: p.Maxhp = c.MaxHp; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP: p.Mp = c.Mp; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAXMP: p.MaxMp = c.MaxMp; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VITAL: p.Vital = c.Vital; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STR: p.Str = c.Str; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TGH: p.Tgh = c.Tgh; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DEX: p.Dex = c.Quick; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGIC: p.Magic = c.Magic; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_EARTH: p.Earth = c.Earth; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WATER: p.Water = c.Water; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FIRE: p.Fire = c.Fire; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WIND: p.Wind = c.Wind; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ATTACKPOWER: p.AttackPower = Derived(c, 0.1, 2, 0.2, 0.2, 0.1, 20); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DEFENCEPOWER: p.DefencePower = Derived(c, 0.1, 0.2, 2, 0.2, 0.1, 20); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_AGILITY: p.Agility = Derived(c, 0.1, 0.2, 0.2, 2, 0.1, 20); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGICPOWER: p.MagicPower = Derived(c, -0.3, -0.1, 0.2, -0.1, 0.8, 100); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_RECOVERY: p.Recovery = Derived(c, 0.8, -0.1, -0.1, 0.2, -0.3, 100); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_POINTVALUE: p.Pointvalue = c.Point; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BPNUM: p.BpNum = c.BpNum; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BPUSE: p.BpUse = c.BpUse; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAME: p.Fame = c.Fame; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DAILYFAME: p.DailyFame = c.DailyFame; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HAVESKILLLIMIT: p.HaveSkillLimit = c.SkillLimit; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD: p.Gold = c.Gold; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CRYSTAL: p.Crystal = c.Crystal; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LOCKCRYSTAL: p.LockCrystal = c.LockCrystal; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGICCORE: p.MagicCore = c.MagicCore; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SHAREPOINT: p.SharePoint = c.SharePoint; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TITLENAME: p.TitleName = TitleName(c); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BASEIMAGE: p.BaseImage = c.Imgno; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_AVATARID: p.AvatarID = c.Imgno; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HPPOND: p.HpPond = c.HpPond; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MPPOND: p.MpPond = c.MpPond; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGOR: p.Vigor = c.Vigor; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DAYVIGOR: p.DayVigor = c.DayVigor; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGORCOUNT: p.VigorCount = c.VigorCount; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STONEITEM: p.Stoneitem = c.StoneItem; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_OBJINDEX: p.Objindex = objIndex; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAPID: p.MapId = c.MapId; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FLOOR: p.Floor = c.Floor; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GMMODE: p.GmMode = c.GmMode; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LOCKFLAG: p.LockFlag = c.LockSet ? 1 : 0; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ENCOUNTERSTATUS: p.EncounterStatus = c.EncounterStatus; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DOWNLOAD: p.Download = c.Download; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_OFFLINETIME: p.OffLineTime = c.OfflineTime; break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HEADID: p.HeadID = Worn(c, "头像框"); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CHATID: p.ChatID = Worn(c, "聊天框"); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TITLEID: p.TitleID = Worn(c, "称号框"); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SKINID: p.SkinId = Worn(c, "皮肤"); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HEADDRESS: p.HeadDress = WornImage(c, "头饰"); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_RIDESKIN: p.RideSkin = Worn(c, "骑宠皮肤"); break;
                    case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ROLEHALO: p.RoleHalo = WornImage(c, "光环"); break;
                }
                update.Players.Add(p);
            }
            return update;
        }

        /// <summary>A stat from the attributes (hundredths), as the client's BP window works it out.</summary>
        private static int Derived(Character c, double vital, double str, double tgh, double quick, double magic, int baseValue)
        {
            return (int)Math.Floor((c.Vital * vital + c.Str * str + c.Tgh * tgh + c.Quick * quick + c.Magic * magic) * 0.01 + baseValue);
        }

        /// <summary>Sets the five attributes; max HP and MP (and HP, MP within them) follow the change of their formulas.</summary>
        private static void SetAttributes(Character c, int vital, int str, int tgh, int quick, int magic)
        {
            int hp = Derived(c, 8, 2, 3, 3, 1, 20), mp = Derived(c, 1, 2, 2, 2, 10, 20);
            c.Vital = vital;
            c.Str = str;
            c.Tgh = tgh;
            c.Quick = quick;
            c.Magic = magic;
            c.MaxHp = Math.Max(1, c.MaxHp + Derived(c, 8, 2, 3, 3, 1, 20) - hp);
            c.MaxMp = Math.Max(0, c.MaxMp + Derived(c, 1, 2, 2, 2, 10, 20) - mp);
            c.Hp = Math.Min(c.Hp, c.MaxHp);
            c.Mp = Math.Min(c.Mp, c.MaxMp);
        }

        /// <summary>A system message in the chat (TOOLTIP) to this session's character (SendNotice).</summary>
        private void SendNotice(string message)
        {
            SendNotice(m_Role, message);
        }

        /// <summary>Id 1: the main character's data (the currency bar asks it when shown).</summary>
        private void OnUpdatePlayer(byte[] data)
        {
            var msg = Proto_CS_UpdatePlayer.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c != null && msg.Id == 1)
            {
                SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP,
                    PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP);
            }
        }

        /// <summary>BP points, schemes, elements and the character's name (PLAYER_POING, by Type); other types go on.</summary>
        private bool OnPlayerPoint(byte[] data)
        {
            var msg = Proto_CS_PlayerPoint.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return false;
            }
            switch (msg.Type)
            {
                case "加点":
                    AddPoints(c, msg);
                    break;
                case "重置BP":
                    c.Point += (c.Vital + c.Str + c.Tgh + c.Quick + c.Magic) / 100;
                    SetAttributes(c, c.Vital % 100, c.Str % 100, c.Tgh % 100, c.Quick % 100, c.Magic % 100);
                    SendCharacter(c, s_Attributes);
                    break;
                case "切换BP":
                    SwitchScheme(c, msg.Bpindex);
                    break;
                case "开通BP":
                    if (c.BpNum >= c.BpNames.Count)
                    {
                        SendNotice("方案已全部开通");
                    }
                    else if (Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_World.BpSchemePrice))
                    {
                        c.BpNum++;
                        SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BPNUM);
                    }
                    break;
                case "获取BP名字":
                    Send(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, new Proto_SC_PlayerPoint { Type = msg.Type, Name = { c.BpNames } });
                    break;
                case "修改BP名字":
                    if (msg.Bpindex < 1 || msg.Bpindex > c.BpNames.Count || string.IsNullOrWhiteSpace(msg.Name))
                    {
                        SendNotice("方案名称不能为空");
                        return true;
                    }
                    c.BpNames[msg.Bpindex - 1] = msg.Name.Trim();
                    Send(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, new Proto_SC_PlayerPoint { Type = msg.Type, Name = { c.BpNames } });
                    break;
                case "修改名字":
                    if (string.IsNullOrWhiteSpace(msg.Name))
                    {
                        SendNotice("名字不能为空");
                    }
                    else if (m_World.NameTaken(msg.Name.Trim()))
                    {
                        SendNotice("名字已被使用");
                    }
                    else
                    {
                        c.Name = msg.Name.Trim();
                        SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_NAME);
                        SendNotice("改名成功");
                    }
                    break;
                case "修改属性":
                    SetElements(c, msg);
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>Spends unspent points on the five attributes (one point = 100 hundredths).</summary>
        private void AddPoints(Character c, Proto_CS_PlayerPoint msg)
        {
            int[] add = { msg.Vital, msg.Str, msg.Tgh, msg.Quick, msg.Magic };
            if (add.Any(n => n < 0) || add.Sum() == 0 || add.Sum() > c.Point)
            {
                SendNotice("可分配点数不足");
                return;
            }
            c.Point -= add.Sum();
            SetAttributes(c, c.Vital + add[0] * 100, c.Str + add[1] * 100, c.Tgh + add[2] * 100, c.Quick + add[3] * 100, c.Magic + add[4] * 100);
            SendCharacter(c, s_Attributes);
        }

        /// <summary>Keeps the points of the scheme in use and takes up scheme n's; a scheme never used starts with all points unspent.</summary>
        private void SwitchScheme(Character c, int n)
        {
            if (n < 1 || n > c.BpNum || n == c.BpUse)
            {
                return;
            }
            c.Schemes[c.BpUse] = new BpScheme { Vital = c.Vital, Str = c.Str, Tgh = c.Tgh, Quick = c.Quick, Magic = c.Magic, Point = c.Point };
            if (!c.Schemes.TryGetValue(n, out BpScheme next))
            {
                next = new BpScheme
                {
                    Vital = c.Vital % 100, Str = c.Str % 100, Tgh = c.Tgh % 100, Quick = c.Quick % 100, Magic = c.Magic % 100,
                    Point = c.Point + (c.Vital + c.Str + c.Tgh + c.Quick + c.Magic) / 100,
                };
            }
            c.Schemes.Remove(n);
            c.BpUse = n;
            c.Point = next.Point;
            SetAttributes(c, next.Vital, next.Str, next.Tgh, next.Quick, next.Magic);
            SendCharacter(c, s_Attributes.Append(PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BPUSE).ToArray());
        }

        /// <summary>Ten element points; earth and fire, water and wind exclude each other.</summary>
        private void SetElements(Character c, Proto_CS_PlayerPoint msg)
        {
            int[] e = { msg.Earth, msg.Water, msg.Fire, msg.Wind };
            if (e.Any(n => n < 0) || e.Sum() != 10 || e[0] > 0 && e[2] > 0 || e[1] > 0 && e[3] > 0)
            {
                SendNotice("请分配所有元素属性");
                return;
            }
            c.Earth = e[0];
            c.Water = e[1];
            c.Fire = e[2];
            c.Wind = e[3];
            SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_EARTH, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WATER,
                PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FIRE, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WIND);
        }

        /// <summary>A new look (animation id) for the price of the model-change table (other_tbmodelchangeframeconfig) in gold or crystal.</summary>
        private void OnCharacterChange(byte[] data)
        {
            var msg = Proto_CS_ChangeCharacter.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            var costs = m_World.ConfigRows("other_tbmodelchangeframeconfig").FirstOrDefault();
            bool gold = msg.Type == "更改形像魔币";
            if (c == null || costs == null || msg.Grano <= 0 || !gold && msg.Type != "更改形像魔晶")
            {
                return;
            }
            int price = (int)costs[gold ? "CostMB" : "CostMJ"][0]["Count"];
            if (gold && !Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, price))
            {
                return;
            }
            if (!gold && !Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, price))
            {
                return;
            }
            c.Imgno = msg.Grano;
            SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BASEIMAGE, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_AVATARID);
            SendNotice("形象更换成功");
        }

        /// <summary>The battle row: 0 back, 1 front.</summary>
        private void OnPos(byte[] data)
        {
            var msg = Proto_CS_Pos.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c != null && (msg.Pos == 0 || msg.Pos == 1))
            {
                c.Pos = msg.Pos;
                Send(LSSPROTO.LSSPROTO_POS_FUNC, new Proto_SC_Pos { Pos = c.Pos, KUid = m_Role.Cdkey });
            }
        }

        /// <summary>Job storage: the list, switching to a saved job, opening a slot, deleting a saved job.</summary>
        private void OnJobSwitch(byte[] data)
        {
            var msg = Proto_CS_JobSwitch.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            SavedJob job = c.Jobs.FirstOrDefault(j => j.Index == msg.Index);
            switch (msg.Type)
            {
                case "职业切换":
                    if (job == null)
                    {
                        SendNotice("职业不存在");
                        return;
                    }
                    c.JobUse = job.Index;
                    c.Job = job.Job;
                    c.JobName = job.Name;
                    SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOB, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOBNAME);
                    Send(LSSPROTO.LSSPROTO_JOBSWITCH_FUNC, JobList(c, "切换成功"));
                    return;
                case "开通储存":
                    if (c.JobSlots >= m_World.JobSlotMax)
                    {
                        SendNotice("储存栏位已全部开通");
                        return;
                    }
                    if (!Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_World.JobSlotPrice))
                    {
                        return;
                    }
                    c.JobSlots++;
                    break;
                case "删除职业":
                    if (job == null || job.Index == c.JobUse || job == c.Jobs[0])
                    {
                        SendNotice("该职业不可删除");
                        return;
                    }
                    c.Jobs.Remove(job);
                    break;
            }
            Send(LSSPROTO.LSSPROTO_JOBSWITCH_FUNC, JobList(c, "职业列表"));
        }

        private static Proto_SC_JobSwitch JobList(Character c, string type)
        {
            var reply = new Proto_SC_JobSwitch { Type = type, Id = c.JobUse, MaxCount = c.JobSlots };
            for (int i = 0; i < c.Jobs.Count; i++)
            {
                SavedJob j = c.Jobs[i];
                reply.JobList.Add(new Proto_SwitchJob { Jbid = j.Job, Index = j.Index, Del = i > 0 && j.Index != c.JobUse, Sort = j.Sort });
            }
            return reply;
        }

        /// <summary>The skills in their slots (PLAYER_MAGIC, all fifteen) and each one's techs (UPDATE_TECH).</summary>
        private void SendSkills(Character c)
        {
            var magic = new Proto_SC_PlayerMagic { KUid = m_Role.Cdkey };
            for (int i = 0; i < 15; i++)
            {
                Skill s = c.Skills.FirstOrDefault(k => k.Index == i);
                magic.Magics.Add(s == null ? new Proto_SC_PlayerMagic_Magics { Index = i, Level = -1, Exp = -1 } : new Proto_SC_PlayerMagic_Magics
                {
                    Index = i, Id = s.Id, Use = true, Name = s.Name, Level = s.Level, Exp = s.Exp, Maxlevel = s.MaxLevel,
                    Nextexp = s.NextExp, Requireslot = s.RequireSlot, Fp = s.Techs.Count > 0 ? s.Techs[0].Fp : 0, Memo = s.Memo,
                });
            }
            Send(LSSPROTO.LSSPROTO_PLAYER_MAGIC_FUNC, magic);
            foreach (Skill s in c.Skills)
            {
                var techs = new Proto_SC_UpdateTech { Skillindex = s.Index, KUid = m_Role.Cdkey };
                for (int i = 0; i < s.Techs.Count && i < 10; i++)
                {
                    Tech t = s.Techs[i];
                    techs.Techs.Add(new Proto_TechData
                    {
                        Index = i, Use = t.Level <= s.Level, TechId = t.TechId, SkillId = s.Id, Name = t.Name, Memo = t.Memo,
                        Level = t.Level, Fp = t.Fp, Field = t.Heal > 0 ? 1 : 0, Flg = true,
                    });
                }
                Send(LSSPROTO.LSSPROTO_UPDATE_TECH_FUNC, techs);
            }
        }

        /// <summary>"新增技能栏": one more skill slot, up to fifteen, for gold.</summary>
        private void OnPlayerSkills(byte[] data)
        {
            var msg = Proto_CS_PlayerSkills.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null || msg.Type != "新增技能栏")
            {
                return;
            }
            if (c.SkillLimit >= 15)
            {
                SendNotice("技能栏已全部开通");
            }
            else if (Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_World.SkillSlotPrice))
            {
                c.SkillLimit++;
                SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HAVESKILLLIMIT);
                Send(LSSPROTO.LSSPROTO_PLAYER_SKILLS_FUNC, new Proto_SC_PlayerSkills());
            }
        }

        /// <summary>Moves the skill of one slot to another (swapping with the skill there).</summary>
        private void OnSkillExchange(byte[] data)
        {
            var msg = Proto_CS_SkillExchange.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null || msg.Srcindex == msg.Dstindex || msg.Dstindex < 0 || msg.Dstindex >= c.SkillLimit)
            {
                return;
            }
            Skill from = c.Skills.FirstOrDefault(s => s.Index == msg.Srcindex);
            Skill to = c.Skills.FirstOrDefault(s => s.Index == msg.Dstindex);
            if (from == null)
            {
                return;
            }
            from.Index = msg.Dstindex;
            if (to != null)
            {
                to.Index = msg.Srcindex;
            }
            SendSkills(c);
            Send(LSSPROTO.LSSPROTO_SKILL_EXCHANGE_FUNC, new Proto_SC_SkillExchange());
        }

        /// <summary>A tech used on the map: costs its MP and restores its HP; battle techs are refused.</summary>
        private void OnUseTech(byte[] data)
        {
            var msg = Proto_CS_UseTech.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Skill s = c?.Skills.FirstOrDefault(k => k.Index == msg.Haveskillindex);
            Tech t = s != null && msg.Havetechindex >= 0 && msg.Havetechindex < s.Techs.Count ? s.Techs[msg.Havetechindex] : null;
            if (t == null || t.Level > s.Level)
            {
                return;
            }
            if (t.Heal <= 0)
            {
                SendNotice("该技能只能在战斗中使用");
            }
            else if (c.Mp < t.Fp)
            {
                SendNotice("魔力不足");
            }
            else
            {
                c.Mp -= t.Fp;
                int healed = Math.Min(t.Heal, c.MaxHp - c.Hp);
                c.Hp += healed;
                SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP);
                SendNotice($"{t.Name}：恢复{healed}点生命");
            }
        }

        /// <summary>Talking to a skill teacher (NPC function "teacher") opens the learning, or the forgetting, window.</summary>
        private void OnTeacher(Npc npc)
        {
            SkillTeacher teacher = m_World.SkillTeachers.FirstOrDefault(t => t.Npc == npc.NpcIndex);
            if (teacher == null || m_Role?.Character == null)
            {
                return;
            }
            var reply = new Proto_SC_Skill { Type = teacher.Forget ? "人物技能遗忘" : "人物学习技能", Objindex = npc.ObjIndex };
            foreach (TeachSkill s in teacher.Skills.Select(id => m_World.SkillBook.FirstOrDefault(k => k.Id == id)).Where(k => k != null))
            {
                reply.Skill.Add(new Proto_SkillItem
                {
                    Name = s.Name, Gold = s.Price, Slot = s.RequireSlot, Icon = s.Id, Level = 1, Info = s.Memo,
                    Mp = s.Techs.Count > 0 ? s.Techs[0].Fp : 0, Index = s.Id,
                });
            }
            Send(LSSPROTO.LSSPROTO_SKILL_FUNC, reply);
        }

        /// <summary>
        /// Learning a taught skill into a slot (replacing what is there) for its price, or forgetting the skill of a slot;
        /// a pet's skills ("宠物学习技能", "宠物技能遗忘") go to the pet keeper (OnPetSkill).
        /// </summary>
        private void OnSkill(byte[] data)
        {
            var msg = Proto_CS_Skill.Parser.ParseFrom(data);
            if (msg.Type.StartsWith("宠物"))
            {
                OnPetSkill(msg);
                return;
            }
            Character c = m_Role?.Character;
            Npc npc = m_World.FindNpc(msg.Objindex, out GameMap map);
            SkillTeacher teacher = m_World.SkillTeachers.FirstOrDefault(t => t.Npc == npc?.NpcIndex);
            if (c == null || teacher == null || map != MyMap)
            {
                return;
            }
            if (msg.Type == "人物技能遗忘" && teacher.Forget)
            {
                Skill old = c.Skills.FirstOrDefault(s => s.Index == msg.Skillindex);
                if (old != null)
                {
                    c.Skills.Remove(old);
                    SendSkills(c);
                    SendNotice($"已遗忘技能【{old.Name}】");
                }
                return;
            }
            TeachSkill taught = teacher.Skills.Contains(msg.Buyindex) ? m_World.SkillBook.FirstOrDefault(k => k.Id == msg.Buyindex) : null;
            if (msg.Type != "人物学习技能" || taught == null || msg.Skillindex < 0 || msg.Skillindex >= c.SkillLimit)
            {
                return;
            }
            if (c.Skills.Any(s => s.Id == taught.Id))
            {
                SendNotice("已经学会该技能");
                return;
            }
            if (!Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, taught.Price))
            {
                return;
            }
            c.Skills.RemoveAll(s => s.Index == msg.Skillindex);
            c.Skills.Add(new Skill
            {
                Index = msg.Skillindex, Id = taught.Id, Name = taught.Name, Memo = taught.Memo, Level = 1, MaxLevel = taught.MaxLevel,
                NextExp = taught.NextExp, RequireSlot = taught.RequireSlot, Techs = taught.Techs,
            });
            SendSkills(c);
            SendNotice($"学会了技能【{taught.Name}】");
        }
    }
}
