using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Client-side store of the account's characters: each character's data, items, pets, skills,
/// settings and friends by uid, the main and selected character, the team, the login account and
/// server, and the change events that RefreshData raises.
/// </summary>
public static class PlayerDataHolder
{
    /// <summary>
    /// Uid of the character logged in (the one the player walks with); "" before login.
    /// </summary>
    public static string MainPlayerUid = "";

    /// <summary>
    /// Uid of the character chosen in the character switcher.
    /// </summary>
    public static string SelectPlayerUid = "";

    public static string account;
    public static string password;
    public static string accountId;
    public static string accountPwd;

    public static GAME_TYPE GameType;
    public static GameServerInfo currentServerInfo;
    public static GameServerInfo lastServerInfo;
    public static ServerGroupInfo currentServerGroupInfo;
    public static int serverNumber;
    public static bool isSwitchRoute;

    /// <summary>
    /// Map location of the main character as walked on the client, and as last confirmed by the
    /// server.
    /// </summary>
    public static Vector2Int location;
    public static Vector2Int serverLocation;

    /// <summary>
    /// The five team slots, leader first.
    /// </summary>
    public static Proto_TeamInfo[] teamData = new Proto_TeamInfo[5];
    public static bool partyModeFlag;
    public static int tradeStatus;
    public static int HpMpPoolMax;
    public static bool firstFsFlag = true;
    public static bool ResetPetTipFlag;

    public static event Action<string> OnPlayerDataChanged;
    public static event Action<string> OnItemDataChanged;
    public static event Action<string> OnPetDataChanged;
    public static event Action<string> OnGoldChanged;
    public static event Action<string> OnPetSkillChanged;
    public static event Action<string> OnFsChanged;
    public static event Action<Dictionary<int, MagicData>> OnMagicDataChanged;
    public static event Action OnPartyInfoChanged;

    /// <summary>
    /// Called once the machine verification the server asked for has passed.
    /// </summary>
    public static Action OnMachineVerifyCallback;

    public static Action OnSelectServer;

    private static readonly Dictionary<string, PlayerData> s_Players = new Dictionary<string, PlayerData>();
    private static readonly Dictionary<string, List<ItemData>> s_Items = new Dictionary<string, List<ItemData>>();
    private static readonly Dictionary<string, List<PetData>> s_Pets = new Dictionary<string, List<PetData>>();
    private static readonly Dictionary<string, Dictionary<int, MagicData>> s_Magics = new Dictionary<string, Dictionary<int, MagicData>>();
    private static readonly Dictionary<string, Proto_PlayerFlg> s_Configs = new Dictionary<string, Proto_PlayerFlg>();
    private static readonly Dictionary<string, Dictionary<FRIEND_INFO_TYPE, List<FriendInfo>>> s_Friends = new Dictionary<string, Dictionary<FRIEND_INFO_TYPE, List<FriendInfo>>>();
    private static readonly Dictionary<string, Dictionary<FRIEND_INFO_TYPE, Dictionary<string, int>>> s_FriendIndexes = new Dictionary<string, Dictionary<FRIEND_INFO_TYPE, Dictionary<string, int>>>();
    private static readonly Dictionary<string, Action<Proto_PlayerInfo>> s_QueryCallbacks = new Dictionary<string, Action<Proto_PlayerInfo>>();

    public static PlayerData playerData
    {
        get { return GetPlayerFromUid(MainPlayerUid); }
    }

    public static List<PetData> petDatas
    {
        get { return GetPetDatasFromUid(MainPlayerUid); }
    }

    public static Dictionary<int, MagicData> magicDatas
    {
        get { return GetMagicDatasFromUid(MainPlayerUid); }
    }

    public static Proto_PlayerFlg Config
    {
        get { return GetConfigFromUid(MainPlayerUid); }
    }

    /// <summary>
    /// The character's data, made empty on first use.
    /// </summary>
    public static PlayerData GetPlayerFromUid(string uid)
    {
        PlayerData data = GetOrAdd(s_Players, uid);
        data.Uid = uid;
        return data;
    }

    /// <summary>
    /// The character's item slots, all CharacterDefine.MAX_ITEM_COUNT of them (empty ones have
    /// useFlag 0).
    /// </summary>
    public static List<ItemData> GetItemDatasFromUid(string uid)
    {
        List<ItemData> items = GetOrAdd(s_Items, uid);
        while (items.Count < CharacterDefine.MAX_ITEM_COUNT)
        {
            items.Add(new ItemData());
        }
        return items;
    }

    /// <summary>
    /// The character's CharacterDefine.MAX_PET pet slots.
    /// </summary>
    public static List<PetData> GetPetDatasFromUid(string uid)
    {
        List<PetData> pets = GetOrAdd(s_Pets, uid);
        while (pets.Count < CharacterDefine.MAX_PET)
        {
            pets.Add(new PetData { index = pets.Count });
        }
        return pets;
    }

    /// <summary>
    /// The character's skill slots by slot number, 0 to 14.
    /// </summary>
    public static Dictionary<int, MagicData> GetMagicDatasFromUid(string uid)
    {
        Dictionary<int, MagicData> magics = GetOrAdd(s_Magics, uid);
        for (int i = magics.Count; i < 15; i++)
        {
            if (!magics.ContainsKey(i))
            {
                magics.Add(i, new MagicData { index = i });
            }
        }
        return magics;
    }

    public static Proto_PlayerFlg GetConfigFromUid(string uid)
    {
        return GetOrAdd(s_Configs, uid);
    }

    /// <summary>
    /// The character's friends, friend requests or blacklist.
    /// </summary>
    public static List<FriendInfo> GetFriendInfoByUid(string uid, FRIEND_INFO_TYPE type)
    {
        return GetOrAdd(GetOrAdd(s_Friends, uid), type);
    }

    /// <summary>
    /// Friend uid to list position, for the *_INDEX kinds.
    /// </summary>
    public static Dictionary<string, int> GetFriendInfoIndexByUid(string uid, FRIEND_INFO_TYPE type)
    {
        return GetOrAdd(GetOrAdd(s_FriendIndexes, uid), type);
    }

    /// <summary>
    /// Pets the character carries.
    /// </summary>
    public static int HavePetCount(string uid)
    {
        int count = 0;
        foreach (PetData pet in GetPetDatasFromUid(uid))
        {
            if (pet != null && pet.useFlag == 1)
            {
                count++;
            }
        }
        return count;
    }

    public static void SetTeamData(int index, Proto_TeamInfo info)
    {
        teamData[index] = info;
    }

    /// <summary>
    /// A change to one slot: its use, position, object and away flags.
    /// </summary>
    public static void SetTeamData(int index, Proto_SC_Team_Info info)
    {
        Proto_TeamInfo slot = teamData[index] ?? new Proto_TeamInfo();
        slot.UseFlag = info.UseFlag;
        slot.Index = info.Index;
        slot.ObjIndex = info.ObjIndex;
        slot.IsAfk = info.IsAfk;
        teamData[index] = slot;
    }

    /// <summary>
    /// Raises the change events of the kinds named (flags) for the character.
    /// </summary>
    public static void RefreshData(DataRefreshType type, string uid)
    {
        if ((type & DataRefreshType.PlayerData) != 0)
        {
            OnPlayerDataChanged?.Invoke(uid);
        }
        if ((type & DataRefreshType.ItemData) != 0)
        {
            OnItemDataChanged?.Invoke(uid);
        }
        if ((type & DataRefreshType.PetData) != 0)
        {
            OnPetDataChanged?.Invoke(uid);
        }
        if ((type & DataRefreshType.MagicData) != 0)
        {
            OnMagicDataChanged?.Invoke(GetMagicDatasFromUid(uid));
        }
        if ((type & DataRefreshType.PartyInfo) != 0)
        {
            OnPartyInfoChanged?.Invoke();
        }
        if ((type & DataRefreshType.Currency) != 0)
        {
            OnGoldChanged?.Invoke(uid);
        }
        if ((type & DataRefreshType.PetSkill) != 0)
        {
            OnPetSkillChanged?.Invoke(uid);
        }
        if ((type & DataRefreshType.FS) != 0)
        {
            OnFsChanged?.Invoke(uid);
        }
    }

    /// <summary>
    /// A team member seen on the map: its look, name and level go into that character's data.
    /// </summary>
    public static void RefreshPlayerData(uint animationDataID, uint weaponsAnimid, uint headGrano, string uid, string name, int level, uint headId, int rideSkin, int roleHole)
    {
        PlayerData data = GetPlayerFromUid(uid);
        data.animationDataID = animationDataID;
        data.weaponsAnimid = weaponsAnimid;
        data.headDress = headGrano;
        data.name = name;
        data.level = level;
        data.headID = (int)headId;
        data.RideSkinId = rideSkin;
        data.RoleHole = roleHole;
        RefreshData(DataRefreshType.PlayerData, uid);
    }

    /// <summary>
    /// Shows a character's details: at once when they are at hand, else when the server's
    /// QUERCHARACTER reply arrives (QueryCharacterInfo).
    /// </summary>
    public static void initQueryCharacterInfo(string uid, Proto_PlayerInfo info, Action<Proto_PlayerInfo> callback)
    {
        if (info != null)
        {
            callback?.Invoke(info);
            return;
        }
        s_QueryCallbacks[uid ?? ""] = callback;
        var proto = new Proto_CS_QuerCharacter();
        proto.Uid = uid ?? "";
        proto.KUid = MainPlayerUid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_QUERCHARACTER_FUNC, proto);
    }

    /// <summary>
    /// The server's character details: handed to the callback that asked for them.
    /// </summary>
    public static void QueryCharacterInfo(Proto_PlayerInfo info)
    {
        Action<Proto_PlayerInfo> callback;
        if (s_QueryCallbacks.TryGetValue(info.Uid ?? "", out callback))
        {
            s_QueryCallbacks.Remove(info.Uid ?? "");
            callback?.Invoke(info);
        }
    }

    private static TValue GetOrAdd<TKey, TValue>(Dictionary<TKey, TValue> map, TKey key) where TValue : new()
    {
        TValue value;
        if (!map.TryGetValue(key, out value))
        {
            value = new TValue();
            map.Add(key, value);
        }
        return value;
    }
}
