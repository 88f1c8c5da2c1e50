// Game server stand-in: P01's part of the world model — the character's balances beside its gold (the currency header),
// and what the return to town costs.
using System.Collections.Generic;

namespace GameServer
{
    public partial class World
    {
        /// <summary>The ways to pay for the return to town (MENU 3), one of which the player picks in the server's message box.</summary>
        public List<Cost> ReturnCosts = new List<Cost>();
    }

    public partial class Character
    {
        public int Vigor, DayVigor, VigorCount;
        public int Crystal, LockCrystal, MagicCore;
        public int SharePoint, StoneItem;
    }

    /// <summary>An amount of one currency (PROTO_CURRENCY).</summary>
    public class Cost
    {
        public int MoneyType;
        public string Name = "";
        public int Need;
    }
}
