// Game server stand-in: the maps' world model — the maps (floors, their size, name, warps), the NPCs with their
// dialogue windows, the objects on the ground (items, gold, pets), the sessions standing on the maps, and each
// character's quest events. Seeded from assets/server/world.maps.json.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class World
    {
        public List<GameMap> Maps = new List<GameMap>();

        /// <summary>The sessions whose characters stand on a map: the ones that see each other's pushes.</summary>
        public List<GameSession> MapSessions = new List<GameSession>();

        /// <summary>Where digging finds treasure, and what it finds, in turn.</summary>
        public Treasure Dig;

        /// <summary>The map of a floor (id 0: the fixed maps, else a dungeon's id); its objects get their indexes on first use.</summary>
        public GameMap MapAt(int mapId, int floor)
        {
            GameMap map = Maps.FirstOrDefault(m => m.MapId == mapId && m.Floor == floor);
            if (map != null && !map.Indexed)
            {
                map.Indexed = true;
                map.Npcs.ForEach(n => n.ObjIndex = NextObjIndex());
                map.Ground.ForEach(g => g.ObjIndex = NextObjIndex());
            }
            return map;
        }

        /// <summary>The NPC with this object index on any map already entered, or null.</summary>
        public Npc FindNpc(int objIndex, out GameMap map)
        {
            map = Maps.FirstOrDefault(m => m.Indexed && m.Npcs.Any(n => n.ObjIndex == objIndex));
            return map?.Npcs.First(n => n.ObjIndex == objIndex);
        }
    }

    /// <summary>One floor: its size in cells, its name as MAP_NAME gives it ("name|palette"), its warps and what stands on it.</summary>
    public class GameMap
    {
        public int MapId;
        public int Floor;
        public string Name = "";
        public int Width = 100;
        public int Height = 100;
        public int Bgm;
        public List<Warp> Warps = new List<Warp>();
        public List<Npc> Npcs = new List<Npc>();
        public List<GroundObject> Ground = new List<GroundObject>();
        public bool Indexed;

        /// <summary>The event number of a cell (a warp's), 0 for none.</summary>
        public int EventAt(int x, int y)
        {
            return Warps.FirstOrDefault(w => w.X == x && w.Y == y)?.Event ?? 0;
        }
    }

    /// <summary>A cell that takes who steps on it to another map (ToMapId 0: a fixed map, else a dungeon).</summary>
    public class Warp
    {
        public int X, Y, Event;
        public int ToMapId, ToFloor, ToX, ToY;
    }

    /// <summary>
    /// An NPC: its look (Type is the client's CharacterEntityType), what its talk does (Fun: "" opens Windows[0];
    /// "healer" the healer's list; another part's function by name), its windows and its answers to typed words.
    /// </summary>
    public class Npc
    {
        public int NpcIndex;
        public string Name = "";
        public int Image;
        public int X, Y, Dir;
        public int Type = 12;
        public int Chat;
        public string Fun = "";
        public List<NpcWindow> Windows = new List<NpcWindow>();
        public Dictionary<string, string> Answers = new Dictionary<string, string>();
        public int ObjIndex;
    }

    /// <summary>
    /// A window of an NPC's talk (Type: the client's WindowsMessageType), its buttons as "value|name|..." (values
    /// over 64 are a picked line), and the window each chosen value leads to.
    /// </summary>
    public class NpcWindow
    {
        public int Type;
        public string Text = "";
        public string Buttons = "";
        public Dictionary<string, int> Next = new Dictionary<string, int>();
    }

    /// <summary>What lies on the ground: Type 1 a pet (a character; Pet is the pet), 2 an item, 3 gold.</summary>
    public class GroundObject
    {
        public int Type = 2;
        public Proto_PetInfo Pet;
        public string Name = "";
        public int Image;
        public int ItemId;
        public int Pile = 1;
        public int Gold;
        public int X, Y;
        public int ObjIndex;
    }

    /// <summary>
    /// The treasure floor, the shovel that must be worn (in the first weapon slot) to dig, and its finds
    /// (GroundObjects without place or index), handed out in turn.
    /// </summary>
    public class Treasure
    {
        public int Floor;
        public int ShovelId;
        public List<GroundObject> Finds = new List<GroundObject>();
        public int Next;
    }

    public partial class Character
    {
        /// <summary>Walk speed: 100 walks, over 100 runs (the chat bar's sprint switch).</summary>
        public int WalkSpeed = 100;

        /// <summary>Quest event ids (0..1023): in progress, completed, reset.</summary>
        public List<int> MissionNow = new List<int>();
        public List<int> MissionDone = new List<int>();
        public List<int> MissionReset = new List<int>();
    }
}
