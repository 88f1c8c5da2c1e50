/// <summary>
/// State of the battle the client is in: whether one runs, its kind, the acting character and the
/// reconnect flags.
/// </summary>
public static class BattleDataHolder
{
    public static bool IsInBattle;

    public static BATTLE_TYPE battleModeFlag;

    public static BattleActivityType BattleActivity;

    /// <summary>
    /// Index of the running battle, sent again when the character logs in during it.
    /// </summary>
    public static int BattleIndex = -1;

    /// <summary>
    /// Uid of the character whose commands are being entered.
    /// </summary>
    public static string CurrentAccount = "";

    /// <summary>
    /// Uid of the character whose auto-battle settings are being changed.
    /// </summary>
    public static string SettingAccount = "";

    /// <summary>
    /// The battle unit last selected as a target.
    /// </summary>
    public static BattleUnitUI LastUnit;

    /// <summary>
    /// 0: no transform; 1: transforming offered; other values as the battle sends them.
    /// </summary>
    public static int CanVariant;

    public static bool m_HasSendVariantCmd;

    public static bool ReConnectFlag;

    public static bool IsReConnectFlag;
}
