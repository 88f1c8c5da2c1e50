// Game server stand-in: the return to town's part of the world model — the header's balance that no other part keeps yet (the pet-reset
// stones; vigor and its daily cap are Character.Vigor, DayVigor), and what the return to town costs.
using System.Collections.Generic;

namespace GameServer
{
    public partial class World
    {
        /// <summary>The ways to pay for the return to town (MENU 3), one of which the player picks in the server's message box.</summary>
        public List<CurrencyCost> ReturnCosts = new List<CurrencyCost>();
    }

    public partial class Character
    {
        public int StoneItem;
    }

    /// <summary>An amount of one currency (PROTO_CURRENCY).</summary>
    public class CurrencyCost
    {
        public int MoneyType;
        public string Name = "";
        public int Need;
    }
}
