// Game server stand-in: the battle model (the monsters met on encounters, the battles running and
// their fighters) and what the character gathers by fighting (idle farming, kills).
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public partial class World
    {
        /// <summary>The monsters of the encounters, by name.</summary>
        public List<Monster> Monsters = new List<Monster>();

        /// <summary>The groups of monsters met together; encounters take them in turn.</summary>
        public List<List<string>> EncounterGroups = new List<List<string>>();

        /// <summary>The leaderboards offered, in the order the client lists them.</summary>
        public List<RankBoard> RankBoards = new List<RankBoard>();

        /// <summary>The tasks of the bounty board, its reward tiers, and the gold and daily count of adding a star.</summary>
        public List<TrustTemplate> TrustTasks = new List<TrustTemplate>();
        public List<TrustReward> TrustRewards = new List<TrustReward>();
        public int TrustRefreshGold = 100;
        public int TrustRefreshMax = 5;

        /// <summary>The dungeons entered from the dungeon panel.</summary>
        public List<Dungeon> Dungeons = new List<Dungeon>();

        /// <summary>The PvP ladders by their activity.</summary>
        public List<Ladder> Ladders = new List<Ladder>();

        /// <summary>What a pet's skill does in battle, by its skill id: "strike" hits, "guard" guards; another takes the turn only.</summary>
        public Dictionary<int, string> PetSkillKinds = new Dictionary<int, string>();

        /// <summary>The battles running now.</summary>
        public List<Battle> Battles = new List<Battle>();

        private int m_NextBattleIndex = 1;
        private int m_NextEncounter;

        public int NextBattleIndex()
        {
            return m_NextBattleIndex++;
        }

        /// <summary>The monsters of the group, or of the next encounter group in turn.</summary>
        public List<Monster> Encounter(List<string> group)
        {
            group = group ?? EncounterGroups[m_NextEncounter++ % EncounterGroups.Count];
            return group.Select(name => Monsters.First(m => m.Name == name)).ToList();
        }

        public Battle FindBattle(string uid)
        {
            return Battles.FirstOrDefault(b => b.Fighters.Any(f => f.Uid == uid && !f.IsPet && !f.Gone));
        }
    }

    public partial class Character
    {
        /// <summary>When the idle farming (EncounterStatus 1 on, 2 paused) began (Unix seconds) and what it has brought (exp, gold).</summary>
        public int OnHookStart;
        public int OnHookExp, OnHookGold;
        /// <summary>The character's buffs that raise the idle farming's efficiency (id 101 the idle card, 2 the exp bonus), in percent.</summary>
        public List<IdleBuff> IdleBuffs = new List<IdleBuff>();
        /// <summary>Monsters this character has defeated, pets it has sealed, magic stones the monsters left.</summary>
        public int Kills, Seals, MagicStones;
        /// <summary>The character's bounty tasks of the day, the stars it added, the reward tiers it took (by number, from 1).</summary>
        public List<TrustTask> Trust = new List<TrustTask>();
        public int TrustRefreshes;
        public HashSet<int> TrustRewardsGot = new HashSet<int>();
        /// <summary>Dungeon attempts used and bought, by dungeon id.</summary>
        public Dictionary<int, int> DungeonUsed = new Dictionary<int, int>();
        public Dictionary<int, int> DungeonBought = new Dictionary<int, int>();
        /// <summary>The slots of the character's pets it put on the pet board.</summary>
        public List<int> RankedPets = new List<int>();
        /// <summary>What the character bought of each ladder shop row.</summary>
        public Dictionary<int, int> LadderBought = new Dictionary<int, int>();
        /// <summary>The auto-battle actions of the character: type (1 attack, 2 guard, 3 skill, 4 idle), skill and tech index.</summary>
        public List<int[]> AutoConfig = new List<int[]>();
        /// <summary>The form the character may take in battle (its animation), 0 when it cannot transform.</summary>
        public uint VariantImgno;
    }

    /// <summary>A buff of the idle farming: its id, icon, name, percent, and when it runs out (Unix seconds, -1 never).</summary>
    public class IdleBuff
    {
        public int Id, Icon, Value, Time = -1;
        public string Name = "";
    }

    /// <summary>A leaderboard: its id, the name listed and the type of its entries' reply, and how many entries it shows.</summary>
    public class RankBoard
    {
        public int RankId;
        public string Name = "";
        public string Type = "";
        public int Size = 50;
    }

    /// <summary>
    /// A bounty task: type 1 fight at an NPC (NpcIdx), 2 hand in a pet of a kind (PetIdx, PetId), 3 hand in items
    /// (ItemIdx, ItemId, Count); the gold, exp (hundredths of a percent of the level's) and fame it pays a star.
    /// </summary>
    public class TrustTemplate
    {
        public int Type;
        public int NpcIdx, PetIdx, ItemIdx;
        public int PetId, ItemId, Count = 1;
        public int Gold, Exp, Fame;
    }

    public class TrustTask
    {
        public TrustTemplate Template;
        public int Star;
        public bool Finished, GotAward;
    }

    /// <summary>A reward tier of the bounty board: the stars of finished tasks it needs and its items.</summary>
    public class TrustReward
    {
        public int StarNeed;
        public List<TrustItem> Items = new List<TrustItem>();
    }

    public class TrustItem
    {
        public int Id, Count = 1;
    }

    /// <summary>A dungeon: its id (the client's table row), attempts a period, buyable attempts and their gold, the level and the boss group.</summary>
    public class Dungeon
    {
        public int Id;
        public int Times = 1;
        public int BuyLimit, BuyGold;
        public int Level;
        public List<string> Boss = new List<string>();
    }

    /// <summary>
    /// A PvP ladder: its activity, the reply type the client shows it by, the season and last champion, the teams, the
    /// length a team name takes and the score a team starts with, and its shop paid in the coin item.
    /// </summary>
    public class Ladder
    {
        public int ActivityId;
        public string Type = "";
        public int Season;
        public string Champion = "";
        public int NameMin = 2, NameMax = 6, StartScore = 1000;
        public int CoinId;
        public List<LadderTeam> Teams = new List<LadderTeam>();
        public List<LadderGoods> Shop = new List<LadderGoods>();
    }

    public class LadderTeam
    {
        public string Name = "";
        public string Leader = "";
        public int Score;
    }

    /// <summary>A row of a ladder shop (its config row's id): the item and count it gives, how many a character may buy, the coins it costs.</summary>
    public class LadderGoods
    {
        public int Id, ItemId, Count = 1, Limit, Price;
    }

    /// <summary>A monster of the encounters: its look, level, bars, fighting values and what it leaves.</summary>
    public class Monster
    {
        public string Name = "";
        public uint AnimationId;
        public int Level = 1;
        public int Hp, Mp;
        public int Attack, Defense, Agility;
        public int Fire, Earth, Water, Wind;
        public int Exp, Gold;
        /// <summary>Magic stones it leaves when defeated.</summary>
        public int Stones;
        /// <summary>The tech it strikes with instead of the plain attack (skill × 100 + level; its TechConfig move), 0 none.</summary>
        public int TechId;
        public string TechName = "";
        /// <summary>The monster it calls by its summon tech (skill × 100 + level) while none of them stands on its side; "" none.</summary>
        public string Summon = "";
        public int SummonTech;
    }

    /// <summary>A battle: its fighters by battle index, the sessions of its players and of its watchers, the round.</summary>
    public class Battle
    {
        public int Index;
        /// <summary>BATTLE_TYPE of the fighters: 1 against monsters, 2 between players.</summary>
        public int Mode = 1;
        public int Round;
        /// <summary>A boss battle (of a dungeon).</summary>
        public bool Boss;
        /// <summary>Seconds a round waits for the commands.</summary>
        public int RoundTime = 30;
        /// <summary>The map the battle is fought on.</summary>
        public int MapId;
        public string MapName = "";
        public List<Fighter> Fighters = new List<Fighter>();
        public List<GameSession> Players = new List<GameSession>();
        public List<GameSession> Watchers = new List<GameSession>();
        public Timer RoundTimer;
    }

    /// <summary>One fighter: a character (Uid set), its pet, or a monster; side 0 holds indexes 0-9, side 1 10-19.</summary>
    public class Fighter
    {
        public int Index;
        public int Side;
        public string Uid = "";
        public bool IsPet;
        public string Name = "";
        public uint AnimationId;
        public int Level;
        public int Hp, MaxHp, Mp, MaxMp;
        public int Attack, Defense, Agility;
        public int Fire, Earth, Water, Wind;
        public int Exp, Gold, Stones;
        /// <summary>Guarding this round; standing in the back row; escaped.</summary>
        public bool Guard, Back, Gone;
        /// <summary>The commands given this round (a character gives two: its own, then its pet's or a second one).</summary>
        public List<string> Commands = new List<string>();
        /// <summary>The commands of the last round, remembered for the command panel.</summary>
        public List<string> LastCommands = new List<string>();
        /// <summary>The character of the fighter, or the owner of the pet; a pet's slot among its owner's pets.</summary>
        public Character Character;
        public int PetIndex;
        /// <summary>Transform: 0 none, 1 offered, 2 transformed; the other form (swapped with AnimationId); asked this round.</summary>
        public int Variant;
        public uint VariantImgno;
        public bool VariantAsked;
        /// <summary>The monster it was met as (its tech, struck instead of the plain attack, and its summon with it).</summary>
        public Monster Monster;

        public bool Alive
        {
            get { return Hp > 0 && !Gone; }
        }
    }
}
