// Game server stand-in, part P04: the battle model (the monsters met on encounters, the battles running and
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

        /// <summary>The battles running now.</summary>
        public List<Battle> Battles = new List<Battle>();

        private int m_NextBattleIndex = 1;
        private int m_NextEncounter;

        public int NextBattleIndex()
        {
            return m_NextBattleIndex++;
        }

        /// <summary>The next group of monsters met, in turn.</summary>
        public List<Monster> NextEncounter()
        {
            List<string> group = EncounterGroups[m_NextEncounter++ % EncounterGroups.Count];
            return group.Select(name => Monsters.First(m => m.Name == name)).ToList();
        }

        public Battle FindBattle(string uid)
        {
            return Battles.FirstOrDefault(b => b.Fighters.Any(f => f.Uid == uid && !f.IsPet && !f.Gone));
        }
    }

    public partial class Character
    {
        /// <summary>Idle farming (encounter in place): 0 off, 1 on, 2 paused.</summary>
        public int EncounterStatus;
        /// <summary>When the idle farming began (Unix seconds) and what it has brought (exp, gold).</summary>
        public int OnHookStart;
        public int OnHookExp, OnHookGold;
        /// <summary>Monsters this character has defeated, pets it has sealed and magic stones the monsters left (its reputation: Fame).</summary>
        public int Kills, Seals, MagicStones;
        /// <summary>The auto-battle actions of the character: type (1 attack, 2 guard, 3 skill, 4 idle), skill and tech index.</summary>
        public List<int[]> AutoConfig = new List<int[]>();
    }

    /// <summary>A leaderboard: its id, the name listed and the type of its entries' reply, and how many entries it shows.</summary>
    public class RankBoard
    {
        public int RankId;
        public string Name = "";
        public string Type = "";
        public int Size = 50;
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
    }

    /// <summary>A battle: its fighters by battle index, the sessions of its players and of its watchers, the round.</summary>
    public class Battle
    {
        public int Index;
        /// <summary>BATTLE_TYPE of the fighters: 1 against monsters, 2 between players.</summary>
        public int Mode = 1;
        public int Round;
        /// <summary>Seconds a round waits for the commands.</summary>
        public int RoundTime = 30;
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
        public Character Character;

        public bool Alive
        {
            get { return Hp > 0 && !Gone; }
        }
    }
}
