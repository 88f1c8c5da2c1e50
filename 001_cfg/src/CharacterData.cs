/// <summary>
/// What the server tells of a character on the map (player, pet, NPC, vendor...): who it is, how
/// it looks, where it stands and its status flags. objindex -1 (or type None) marks no character.
/// </summary>
public struct CharacterData
{
    public static readonly CharacterData invalid = new CharacterData() { objindex = -1 };

    public bool useFlag;
    public int objindex;
    public string id;
    public CharacterEntityType charEntityType;
    public CHAROBJ_TYPE category;
    public string name;
    public int level;
    public int headFrame;
    public int talkFrame;
    public uint headId;
    public uint animationDataID;
    public uint weaponsAnimid;
    public uint baseAnimid;
    public int x;
    public int y;
    public Direction direction;
    public string titleName;
    public string titleBack;
    public int showChat;
    public int Badge;
    public int PerfectPet;
    public uint AccesoryNo;
    public int npcindex;
    public int halo;
    public int rideSkinId;
    public int roleHole;
    public CharacterStatus status;

    // Filled by the nearby list.
    public string job;
    public int teamnum;
    public int trade;
    public int battle;
    public int watch;

    /// <summary>
    /// The animation of the ride skin the character sits on; 0 for none.
    /// </summary>
    public int RideSkinGrano
    {
        get
        {
            if (rideSkinId <= 0)
            {
                return 0;
            }
            var cfg = Manager<cfg.ConfigManager>.Instance.GetTbRidePetSkinConfig()?.GetOrDefault(rideSkinId);
            return cfg != null ? cfg.Grano : 0;
        }
    }

    public bool IsValid()
    {
        return objindex >= 0 && charEntityType != CharacterEntityType.None;
    }

    public bool IsLeader()
    {
        return (status & CharacterStatus.CHR_STATUS_LEADER) != 0;
    }

    public bool IsParty()
    {
        return (status & CharacterStatus.CHR_STATUS_PARTY) != 0;
    }

    /// <summary>
    /// Every character that is not a player, a pet or a vendor.
    /// </summary>
    public bool IsNPC()
    {
        return charEntityType != CharacterEntityType.None && charEntityType != CharacterEntityType.Player && charEntityType != CharacterEntityType.Pet && charEntityType != CharacterEntityType.PlayerPetNpc && charEntityType != CharacterEntityType.Vender;
    }

    public bool IsVender()
    {
        return charEntityType == CharacterEntityType.Vender;
    }

    public bool IsBus()
    {
        return charEntityType == CharacterEntityType.Bus;
    }

    /// <summary>
    /// A character with nothing to show is hidden.
    /// </summary>
    public bool IsHide()
    {
        return animationDataID == 0;
    }
}
