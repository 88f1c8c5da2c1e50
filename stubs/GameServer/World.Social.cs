// Game server stand-in: the social model — friends, mail, families with their red packets, teams, trades,
// the chat's channel filter and the sessions online (the relay between two players). Seeded from assets/server/world.social.json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace GameServer
{
    public partial class World
    {
        /// <summary>The sessions of the characters in the game, by the cdkey of their main character: whom a relay reaches.</summary>
        [JsonIgnore]
        public Dictionary<string, GameSession> Sessions = new Dictionary<string, GameSession>();

        public List<Family> Families = new List<Family>();

        /// <summary>The teams formed: each a list of members' cdkeys, the leader first.</summary>
        [JsonIgnore]
        public List<List<string>> Teams = new List<List<string>>();

        /// <summary>The trades open, one a pair of characters.</summary>
        [JsonIgnore]
        public List<Trade> Trades = new List<Trade>();

        /// <summary>Requests waiting for the other's answer: team invitations "inviter>invitee", trade requests "trade:asker>asked".</summary>
        [JsonIgnore]
        public HashSet<string> Invites = new HashSet<string>();

        /// <summary>Crystal that a world broadcast (ChatWorldPanel) costs.</summary>
        public int BroadcastPrice = 10;

        public int NextMailId = 1000;

        public Family FamilyOf(Character c)
        {
            return c == null || c.FamilyId == 0 ? null : Families.FirstOrDefault(f => f.Id == c.FamilyId);
        }

        public List<string> TeamOf(string uid)
        {
            return Teams.FirstOrDefault(t => t.Contains(uid));
        }

        public Trade TradeOf(string uid)
        {
            return Trades.FirstOrDefault(t => t.A == uid || t.B == uid);
        }
    }

    public partial class Character
    {
        /// <summary>Cdkeys of the friends, of those asking to be friends, and of the blacklisted.</summary>
        public List<string> Friends = new List<string>();
        public List<string> FriendAdds = new List<string>();
        public List<string> Blacks = new List<string>();

        public List<Mail> Mails = new List<Mail>();

        /// <summary>The family (0: none) and the rank in it (0 waiting, 1 member, 2 backbone, 3 vice-president, 4 president).</summary>
        public int FamilyId;
        public int FamilyJob;

        /// <summary>The chat channels received (MiniChannel bits: system 1, world 2, family 4, nearby 8, team 16).</summary>
        public int ChatChannels = 31;

        /// <summary>Who may join the character's team without asking (TeamSettingPanel): type 0 anyone, 1 only those the flags name.</summary>
        public Proto_TeamConfig TeamConfig = new Proto_TeamConfig();

        /// <summary>Unix seconds until which the character may not talk (GM refuseChat).</summary>
        public long ShutUpUntil;

        /// <summary>Banned by a GM (disableByCdkey): the login is refused.</summary>
        public bool Disabled;
    }

    /// <summary>A mail: Status 0 unread, 1 read, 2 attachments taken; Dtime 0 never expires.</summary>
    public class Mail
    {
        public string Id = "";
        public string Title = "";
        public string Message = "";
        public int Time;
        public int Dtime;
        public int Status;
        public List<MailAttach> Attach = new List<MailAttach>();
    }

    /// <summary>An attachment: Tp 1 an item (Id its type), 2 a pet (Id its kind), 3 a currency (Id a PROTO_CURRENCY); Count of it.</summary>
    public class MailAttach
    {
        public int Tp;
        public int Id;
        public int Count = 1;
    }

    /// <summary>A family: Status 1 while it recruits; its members and the red packets sent in it.</summary>
    public class Family
    {
        public int Id;
        public string Name = "";
        public int Badge = 1;
        public string Memo = "";
        public int Level = 1;
        public int Maxnum = 20;
        public int Active;
        public int Status;
        public string Territory = "";
        public string Log = "";
        public List<FamilyMember> Members = new List<FamilyMember>();
        public List<RedPacket> RedPackets = new List<RedPacket>();

        /// <summary>Family trial: the boss of the trial table and the challenges left today.</summary>
        public int TrialBoss = 1;
        public int TrialLeft = 3;
    }

    public class FamilyMember
    {
        public string Uid = "";
        public int Identity = 1;
        public int Active;
    }

    /// <summary>A red packet: Total crystal split into Count shares; who took what.</summary>
    public class RedPacket
    {
        public int Id;
        public string Fname = "";
        public int Total;
        public int Count;
        public List<string> Takers = new List<string>();
        public List<int> Shares = new List<int>();
    }

    /// <summary>A trade between two characters (A asked): each side's offers, its lock and its confirmation.</summary>
    public class Trade
    {
        public string A = "";
        public string B = "";
        public bool SameAccount;
        public Dictionary<string, List<Proto_TradeInfo>> Offers = new Dictionary<string, List<Proto_TradeInfo>>();
        public HashSet<string> Locked = new HashSet<string>();
        public HashSet<string> Confirmed = new HashSet<string>();
        public int NextId = 1;

        public string Other(string uid)
        {
            return uid == A ? B : A;
        }
    }
}
