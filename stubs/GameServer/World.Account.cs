// Game server stand-in: the account's world (login and account, settings, multi-character, GM tools, customer service):
// the characters' settings, secondary password and GM level, the customer-service agents and their chat sessions.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class World
    {
        /// <summary>Gold given once for downloading the remaining resources.</summary>
        public int DownloadAward;

        /// <summary>Customer-service agents (the kbs list of the support chat).</summary>
        public List<SupportAgent> SupportAgents = new List<SupportAgent>();

        /// <summary>Support chat sessions, one per player account and agent.</summary>
        public List<SupportSession> SupportSessions = new List<SupportSession>();

        public Account AccountOf(Role role)
        {
            return Accounts.FirstOrDefault(a => a.Roles.Contains(role));
        }

        public SupportSession SupportSession(string phone, int agent)
        {
            SupportSession session = SupportSessions.FirstOrDefault(s => s.Phone == phone && s.Agent == agent);
            if (session == null)
            {
                session = new SupportSession { Id = SupportSessions.Count + 1, Phone = phone, Agent = agent };
                SupportSessions.Add(session);
            }
            return session;
        }
    }

    public partial class Character
    {
        /// <summary>The settings switches (PROTO_CHAR_FS bits).</summary>
        public int Flags;
        /// <summary>GM level of the GM tools; 999 is an ordinary player.</summary>
        public int GmMode = 999;
        /// <summary>The 6-digit secondary password, when LockSet.</summary>
        public bool LockSet;
        public int LockPass;
        /// <summary>On-the-spot encounters (1) or not (0).</summary>
        public int EncounterStatus;
        /// <summary>Clocked in (1) or not (0), and the card time left in seconds.</summary>
        public int CardStatus;
        public int CardTime = 3600;
        /// <summary>Offline-battle time left, in minutes.</summary>
        public int OfflineTime;
        /// <summary>The resource-download reward was claimed (1).</summary>
        public int Download;
        /// <summary>HP/MP-pool thresholds (percent, 100 = off) and the pets' use of the pools.</summary>
        public int LowRateHp = 100, LowRateFp = 100;
        public bool PetOpenHp, PetOpenFp;
        /// <summary>Unix seconds of creation; orders the account's characters in the multi-character list.</summary>
        public int CreateTime;
    }

    public class SupportAgent
    {
        public int Id;
        public string Nickname = "";
        public string Bio = "";
        public int Status;
    }

    public class SupportSession
    {
        public int Id;
        public string Phone;
        public int Agent;
        /// <summary>The player's chat id (login_success id).</summary>
        public int User;
        public List<SupportMessage> Messages = new List<SupportMessage>();
    }

    public class SupportMessage
    {
        /// <summary>True when the player sent it.</summary>
        public bool FromPlayer;
        public string Message = "";
        /// <summary>"default" (text) or "image" (a URL).</summary>
        public string Type = "default";
        public long CreateTime;
        public int Status;
    }
}
