// Game server stand-in: the character's attributes, BP schemes, saved jobs, skills, titles, frames and skins,
// buffs, HP/MP pool and vigor, seeded from assets/server/world.character.json.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class World
    {
        /// <summary>Gold for each BP scheme opened beyond the first.</summary>
        public int BpSchemePrice = 500;
        /// <summary>Gold for each job storage slot opened.</summary>
        public int JobSlotPrice = 200;
        /// <summary>Most job storage slots a character may open.</summary>
        public int JobSlotMax = 5;
        /// <summary>Gold for each skill slot opened (HaveSkillLimit up to 15).</summary>
        public int SkillSlotPrice = 200;
        /// <summary>The skills NPCs teach (a learnt one starts at level 1), and who teaches which.</summary>
        public List<TeachSkill> SkillBook = new List<TeachSkill>();
        public List<SkillTeacher> SkillTeachers = new List<SkillTeacher>();
        /// <summary>Every frame, skin, headgear, barrage frame, ride skin and halo there is (Kind tells which).</summary>
        public List<Cosmetic> Cosmetics = new List<Cosmetic>();
        /// <summary>Vigor one purchase gives, and its crystal price (each purchase of the day costs that much more).</summary>
        public int VigorAmount = 50;
        public int VigorPrice = 10;

        /// <summary>The HP/MP pool's size for a character: the Max of the highest pool rule (hpmppool table) its level reaches.</summary>
        public int PoolMax(Character c)
        {
            return ConfigRows("hpmppool_tbhpmppoolnoticeconfig").Where(r => (int)r["Level"] <= c.Level)
                .Select(r => (int)r["Max"]).DefaultIfEmpty(0).Last();
        }
    }

    public partial class Character
    {
        /// <summary>Unspent BP points.</summary>
        public int Point;
        /// <summary>BP schemes opened, and the one in use (1-based).</summary>
        public int BpNum = 1;
        public int BpUse = 1;
        /// <summary>The five scheme names; empty = the client's default name.</summary>
        public List<string> BpNames = new List<string> { "", "", "", "", "" };
        /// <summary>The points of the schemes not in use, by scheme number; the one in use lives in the fields.</summary>
        public Dictionary<int, BpScheme> Schemes = new Dictionary<int, BpScheme>();
        /// <summary>Reputation, and the reputation earned today.</summary>
        public int Fame, DailyFame;
        public string JobName = "";
        /// <summary>Saved jobs (job storage), and the storage slots opened.</summary>
        public List<SavedJob> Jobs = new List<SavedJob>();
        public int JobSlots = 2;
        /// <summary>Index of the saved job in use.</summary>
        public int JobUse;
        /// <summary>Battle row: 0 back, 1 front.</summary>
        public int Pos;
        /// <summary>Skill slots opened (HaveSkillLimit), and the skills by slot.</summary>
        public int SkillLimit = 5;
        public List<Skill> Skills = new List<Skill>();
        /// <summary>Titles earned, the one shown (-1 none) and the custom title's text.</summary>
        public List<Title> Titles = new List<Title>();
        public int TitleUse = -1;
        public string CustomTitle = "";
        /// <summary>Ids of the cosmetics owned, and the one worn of each kind.</summary>
        public List<int> Cosmetics = new List<int>();
        public Dictionary<string, int> Worn = new Dictionary<string, int>();
        /// <summary>Vigor, its daily cap and the purchases made today.</summary>
        public int Vigor, DayVigor = 100, VigorCount;
        /// <summary>The HP/MP pool: what each holds, whether it refills (1) and its log, newest last.</summary>
        public int HpPond, MpPond, PoolStatus;
        public List<PoolLog> PoolLogs = new List<PoolLog>();
        /// <summary>The buffs shown on the HUD.</summary>
        public List<Buff> Buffs = new List<Buff>();
    }

    /// <summary>A fill of the pool: what was added and what it held after, the potion used (0: after a battle).</summary>
    public class PoolLog
    {
        public int Time, Hp, CurHp, Fp, CurFp, ItemId, Count;
    }

    /// <summary>
    /// A buff: Id (the client's: 1 card time, 5 HP/MP pool, ...), icon, name and text. It lasts Seconds from its
    /// first showing (0: for good); Until is then its end (Unix seconds). ShowsEnd sends the end rather than the time left.
    /// </summary>
    public class Buff
    {
        public int Id;
        public int Icon;
        public string Str = "";
        public string Str2 = "";
        public string Color = "";
        public int Seconds;
        public long Until;
        public bool ShowsEnd;
    }

    /// <summary>A title earned.</summary>
    public class Title
    {
        public int Id;
        public string Name = "";
        public string Describe = "";
        public string Obtain = "";
    }

    /// <summary>
    /// A cosmetic of a kind (头像框, 聊天框, 称号框, 皮肤, 头饰, 弹幕框, 骑宠皮肤, 光环): Image is its picture or
    /// animation id, Memo how it is obtained; Attrs the attributes a skin gives.
    /// </summary>
    public class Cosmetic
    {
        public string Kind = "";
        public int Id;
        public string Name = "";
        public int Image;
        public string Memo = "";
        public Dictionary<string, int> Attrs = new Dictionary<string, int>();
    }

    /// <summary>A skill in slot Index; Id is its skill id (skill_tbskillconfig), Techs its techs by level.</summary>
    public class Skill
    {
        public int Index;
        public int Id;
        public string Name = "";
        public string Memo = "";
        public int Level = 1;
        public int MaxLevel = 10;
        public int Exp;
        public int NextExp = 100;
        public int RequireSlot = 1;
        public List<Tech> Techs = new List<Tech>();
    }

    /// <summary>A skill as taught: its price in gold.</summary>
    public class TeachSkill : Skill
    {
        public int Price;
    }

    /// <summary>A skill teacher: the NPC (Npc.NpcIndex, its Fun "teacher") who teaches the skills of these ids,
    /// or (Forget) lets skills be forgotten.</summary>
    public class SkillTeacher
    {
        public int Npc;
        public List<int> Skills = new List<int>();
        public bool Forget;
    }

    /// <summary>A tech of a skill: Fp is its MP cost; Heal the HP it restores when used out of battle (0 = battle only).</summary>
    public class Tech
    {
        public int TechId;
        public string Name = "";
        public string Memo = "";
        public int Level = 1;
        public int Fp;
        public int Heal;
    }

    /// <summary>A BP scheme: the five attributes (hundredths) and its unspent points.</summary>
    public class BpScheme
    {
        public int Vital, Str, Tgh, Quick, Magic, Point;
    }

    /// <summary>A job kept in job storage; Index is its scheme id, Job the job id (skill_tbjobsconfig).</summary>
    public class SavedJob
    {
        public int Index;
        public int Job;
        public string Name = "";
        public int Sort;
    }
}
