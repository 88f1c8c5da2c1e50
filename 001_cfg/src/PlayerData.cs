/// <summary>
/// One character of the account as the client knows it: identity, look, level and attributes,
/// money, cards and switches. Filled by the managers from the server's messages.
/// </summary>
public class PlayerData
{
    public string Uid = "";
    public string name = "";
    public string familyName = "";
    public string JobName = "";
    public string JobAncestryName = "";
    public string titleName = "";

    /// <summary>
    /// Animation ids of the body, weapon and base, and the head accessory.
    /// </summary>
    public uint animationDataID;
    public uint weaponsAnimid;
    public uint baseAnimid;
    public uint headDress;

    public PROTO_CHAR_FS etcFlag;
    public bool SpeedUp;
    public bool MonthCardOpen;

    /// <summary>
    /// Walk speed factor of the ride skin.
    /// </summary>
    public float RideSkinGoRun = 1f;

    public int level;
    /// <summary>
    /// Slot of the pet in battle, -1 for none.
    /// </summary>
    public short battlePetID = -1;
    public int vital;
    public int str;
    public int tgh;
    public int dex;
    public int magic;
    public int itemGridNum;
    public int objindex;
    public int encounterStatus;
    public int gold;
    public int Injury;
    public int avatarID;
    public int cardStatus;
    public int cardTime;
    public int vipCard;
    public int headID;
    public int titleID;
    public int pos;
    public int exp;
    public long maxExp;
    public int Penalty;
    public int pointvalue;
    public int EnjoyCardTime;
    public int PlayCardTime;
    public int HaveSkillLimit;
    public int repairBattle;
    public int lockFlag;
    public int earth;
    public int water;
    public int fire;
    public int wind;
    public int Tribe;
    public int AttackPower;
    public int DefencePower;
    public int Agility;
    public int Recovery;
    public int MagicPower;
    public int hp;
    public int maxHp;
    public int mp;
    public int maxMp;
    public int skinId;
    public int RideSkinId;
    public int ReBirthView;
    public int dropMagicStoneSwitch;
    public int walkSpeed;

    /// <summary>
    /// The animation of the ride skin (RideSkinId) the character sits on; 0 for none.
    /// </summary>
    public int RideSkinGrano
    {
        get
        {
            var cfg = RideSkinId > 0 ? Manager<cfg.ConfigManager>.Instance.GetTbRidePetSkinConfig()?.GetOrDefault(RideSkinId) : null;
            return cfg != null ? cfg.Grano : 0;
        }
    }

    public int RoleHole;
    public int Job;
    public int JobAncestry;
    public int fame;
    public int DailyFame;
    public int charm;
    public int magicStr;
    public int Poison;
    public int Sleep;
    public int Stone;
    public int Drunk;
    public int Confusion;
    public int Amnesia;
    public int ModCounter;
    public int ModHitRate;
    public int ModAvoid;
    public int ModCritical;
    public int ModStamina;
    public int ModDex;
    public int ModIntelligence;
    public int DuelPoint;
    public int magicResistance;
    public int MagicCore;
    public int mapId;
    public int floor;
    public int familyJob;
    public int familyBadge;
    public int cardGold;
    public int crystal;
    public int keyMczx;
    public int vigor;
    public int downloadResAward;
    public int bpNum;
    public int bpUse;
    public int gmMode;
    public int emptySkillSlot;
    public int vital2;
    public int str2;
    public int tgh2;
    public int dex2;
    public int magic2;
    public int chatID;
    public int offLineTime;
    public int hpPond;
    public int mpPond;
    public int validationFlag;
    public int lockCrystal;
    public int dayVigor;
    public int vigorCount;
    public int integralNum;
    public int petResetItemNum;
}
