// Game server stand-in: the activities. Each group of activities answers in its own file
// (GameSession.Hub/Chests/Games/Events.cs), registered here.
namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterActivities()
        {
            RegisterHub();
            RegisterChests();
            RegisterGames();
            RegisterEvents();
        }

        /// <summary>The activity panel and its tabs: sign-ins, level-up and online rewards, CD keys, sharing.</summary>
        partial void RegisterHub();

        /// <summary>Treasure hunt, the bright and crystal chests, the prize pool, the card warehouse, the daily calendar.</summary>
        partial void RegisterChests();

        /// <summary>Seven-day tasks, the capsule egg, the fruit machine, the layer box.</summary>
        partial void RegisterGames();

        /// <summary>Magical ruins, space travel, five blessings, the world boss chest.</summary>
        partial void RegisterEvents();
    }
}
