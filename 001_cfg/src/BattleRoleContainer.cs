using System.Collections.Generic;

/// <summary>
/// The roles on the battle field by battle index, the battle indexes of the client's own
/// characters, and the playback speed shared by all roles.
/// </summary>
public static class BattleRoleContainer
{
    public static Dictionary<int, BattleRole> BattleRoleDic = new Dictionary<int, BattleRole>();

    /// <summary>
    /// Playback speed of the roles; 0 pauses them (replay pause).
    /// </summary>
    public static float GlobalTimeScale = 1f;

    private static readonly Dictionary<string, int> s_AccountIndexDic = new Dictionary<string, int>();

    /// <summary>
    /// Battle index of each own character (the main one and the multi-client ones) in the current
    /// battle, by uid; built from the fighters BattleManager holds.
    /// </summary>
    public static Dictionary<string, int> AccountIndexDic
    {
        get
        {
            s_AccountIndexDic.Clear();
            List<Proto_BattleChar> chars = Manager<BattleManager>.Instance.BattleChars;
            if (chars == null)
            {
                return s_AccountIndexDic;
            }
            foreach (Proto_BattleChar battleChar in chars)
            {
                if (!battleChar.IsPet && IsOwnAccount(battleChar.Uid))
                {
                    s_AccountIndexDic[battleChar.Uid] = battleChar.Index;
                }
            }
            return s_AccountIndexDic;
        }
    }

    private static bool IsOwnAccount(string uid)
    {
        if (string.IsNullOrEmpty(uid))
        {
            return false;
        }
        if (uid == PlayerDataHolder.MainPlayerUid)
        {
            return true;
        }
        Dictionary<int, string> mulit = Manager<TeamManager>.Instance.MulitObjindex;
        return mulit != null && mulit.ContainsValue(uid);
    }

    /// <summary>
    /// True when the character fights riding its pet, and so with the pet's skills.
    /// </summary>
    public static bool CheckRide(string uid)
    {
        List<Proto_BattleChar> chars = Manager<BattleManager>.Instance.BattleChars;
        if (chars == null)
        {
            return false;
        }
        foreach (Proto_BattleChar battleChar in chars)
        {
            if (!battleChar.IsPet && battleChar.Uid == uid)
            {
                return battleChar.Ride;
            }
        }
        return false;
    }

    public static void SetAllRoleTimeScale(float value)
    {
        GlobalTimeScale = value;
        foreach (BattleRole role in BattleRoleDic.Values)
        {
            role.SetGlobalTimeScale(value);
        }
    }
}
