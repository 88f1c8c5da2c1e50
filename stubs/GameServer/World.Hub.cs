// Game server stand-in: the activity panel's own tabs (the daily, weekly and new-year sign-ins, the online-time
// and level-up rewards, the CD keys, the share promotion): their rewards and keys, and what each character has of them;
// seeded from assets/server/world.hub.json (the tabs themselves are rows of "promotions").
using System.Collections.Generic;

namespace GameServer
{
    public partial class World
    {
        /// <summary>The rewards and keys of the activity panel's own tabs.</summary>
        public HubRewards Hub = new HubRewards();
    }

    public partial class Character
    {
        /// <summary>What the character has of the activity panel's own tabs.</summary>
        public HubState Hub = new HubState();
    }

    /// <summary>
    /// The sign-ins' rewards (daily and new-year: 14 days each; weekly: Monday to Sunday, plain and advanced), the online
    /// and level rewards, what a weekly make-up costs (magic crystal), and the CD keys.
    /// </summary>
    public class HubRewards
    {
        public List<HubReward> Daily = new List<HubReward>();
        public List<HubReward> NewYear = new List<HubReward>();
        public List<HubReward> Weekly = new List<HubReward>();
        public List<HubReward> WeeklyAdvanced = new List<HubReward>();
        public int MakeUpCost = 10;
        public List<HubReward> Online = new List<HubReward>();
        public List<HubReward> Levels = new List<HubReward>();
        public List<CdKey> CdKeys = new List<CdKey>();
    }

    /// <summary>A reward row: Count of the item ItemId; an online reward after Minutes online, a level reward from Level.</summary>
    public class HubReward
    {
        public int Id;
        public int ItemId;
        public int Count = 1;
        public int Minutes;
        public int Level;
    }

    /// <summary>A CD key: its code and the awards (Type 1 an item, 3 a currency) it gives once to each character.</summary>
    public class CdKey
    {
        public string Code = "";
        public List<Award> Awards = new List<Award>();
    }

    public class Award
    {
        public int Type = 1;
        public int Id;
        public int Count = 1;
    }

    /// <summary>
    /// A character's sign-ins (days signed of the 14-day calendars and the day number of the last; the weekly one's
    /// Monday and its days signed, plain and advanced, and whether the advanced one is bought), the online seconds of
    /// the day counted up to when, the online and level rewards claimed, the keys used, and the friends invited.
    /// </summary>
    public class HubState
    {
        public int DailyDays, DailyLast, NewYearDays, NewYearLast;
        public int WeekMonday;
        public bool[] Week = new bool[7], WeekAdvanced = new bool[7];
        public bool AdvVip;
        public int OnlineDay, OnlineSeconds, OnlineSince;
        public List<int> OnlineClaimed = new List<int>();
        public List<int> LevelsClaimed = new List<int>();
        public List<string> KeysUsed = new List<string>();
        public int ScoreShare, MoneyShare, ScoreShareCheck;
    }
}
