// Game server stand-in: the world of the seven-day tasks, the capsule egg, the fruit machine and the layer
// box: when the events end, the machine's rates, each character's progress; seeded from assets/server/world.games.json.
using System.Collections.Generic;

namespace GameServer
{
    public partial class World
    {
        /// <summary>When the layer box ends (Unix seconds); the easter egg and the fruity box end at EggEnd and FruityEnd.</summary>
        public int LayerBoxEnd;

        /// <summary>The chance in percent that an open of the layer box climbs a layer (4 the bottom, 1 the top).</summary>
        public int LayerBoxClimb = 30;

        /// <summary>The fruit machine's payout: the score won for each coin bet on the fruit that the machine stops on.</summary>
        public Dictionary<string, int> FruityRates = new Dictionary<string, int>();

        /// <summary>How many more cells the machine runs when it stops on its lucky cell.</summary>
        public int FruityLuckyRuns = 3;
    }

    public partial class Character
    {
        /// <summary>The new player's seven days: when they began (0: on the next login), the tasks done and claimed, the score, the chests claimed.</summary>
        public int SevenDayStart;
        public List<int> SevenDayDone = new List<int>();
        public List<int> SevenDayClaimed = new List<int>();
        public int SevenDayScore;
        public List<int> SevenDayBoxes = new List<int>();

        /// <summary>The keys that open the layer box (PROTO_CURRENCY_DRAW_MCZS) and the box's layer (4 the bottom, 1 the top).</summary>
        public int KeyMczs;
        public int LayerBoxLayer = 4;

        /// <summary>The capsule egg's round: its layer, whether a round runs (Init) and may draw on (Draw), the last move, the protected draws failed on this layer.</summary>
        public int EggLayer, EggRetLayer, EggProtects;
        public bool EggInit, EggDraw;

        /// <summary>The fruit machine's coins (its score is FruityScore).</summary>
        public int FruityCoin;
    }
}
