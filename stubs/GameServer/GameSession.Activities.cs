// Game server stand-in, part P10: the activities. Each group of activities answers in its own file
// (GameSession.Hub/Chests/Games/Events.cs), registered here.
namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterP10()
        {
            RegisterP10Hub();
            RegisterP10Chests();
            RegisterP10Games();
            RegisterP10Events();
        }

        /// <summary>The activity panel and its tabs: sign-ins, level-up and online rewards, CD keys, sharing.</summary>
        partial void RegisterP10Hub();

        /// <summary>Treasure hunt, the bright and crystal chests, the prize pool, the card warehouse, the daily calendar.</summary>
        partial void RegisterP10Chests();

        /// <summary>Seven-day tasks, the capsule egg, the fruit machine, the layer box.</summary>
        partial void RegisterP10Games();

        /// <summary>Magical ruins, space travel, five blessings, the world boss chest.</summary>
        partial void RegisterP10Events();
    }
}
