// Game server stand-in: the character's attributes, BP schemes, saved jobs, skills, titles, frames and skins,
// buffs, HP/MP pool and vigor (part P07), seeded from assets/server/world.p07.json.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class World
    {
        /// <summary>Gold for each BP scheme opened beyond the first.</summary>
        public int BpSchemePrice = 500;
        /// <summary>Gold for each job storage slot opened.</summary>
        public int JobSlotPrice = 500;
        /// <summary>Most job storage slots a character may open.</summary>
        public int JobSlotMax = 5;
        /// <summary>Gold for each skill slot opened (HaveSkillLimit up to 15).</summary>
        public int SkillSlotPrice = 200;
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
