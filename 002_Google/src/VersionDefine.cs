/// <summary>
/// Compile-time constants: a version flag, named key strings, a platform tag and booleans marking
/// the target as iOS.
/// </summary>
public static class VersionDefine
{
    public const char VERSION_FLAG = 'N';
    public const string XXT_KEY = "<XXT_KEY>";
    public const string LUA_KEY = "<LUA_KEY>";
    public const string XXTEA_KEY_CG = "<XXTEA_KEY_CG>";
    public const string AES_KEY_CG = "<AES_KEY_CG>";
    public const string BLOWFISH_KEY = "<BLOWFISH_KEY>";
    public const string LOGIN_KEY = "<LOGIN_KEY>";
    public const string GAME_CORE_KEY = "<GAME_CORE_KEY>";
    public const string GAME_VERSION_KEY = "<GAME_VERSION_KEY>";
    public const string YUNCENG_KEY = "<YUNCENG_KEY>";
    public const string MAC_VERSION = "pg1";
    public const string SYSTEM_PLATFORM = "ios";
    /// <summary>
    /// Being const, these values are copied into code that reads them, which sees a change only
    /// after rebuilding.
    /// </summary>
    public const bool isUnityAndroid = false;
    public const bool isUnityIos = true;
    public const bool isUnityStandaloneWin = false;
}
