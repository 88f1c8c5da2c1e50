/// <summary>
/// Bit flags, each a distinct power of two, so they combine with bitwise OR; All is -1, which sets
/// every bit.
/// </summary>
public enum FSFLAG
{
    PARTY        = 1,
    DUEL         = 2,
    FRIEND       = 4,
    TRADEITEM    = 8,
    GUILD        = 16,
    SHIELDSTREET = 32,
    LOOKEDSTREET = 64,
    PLAYERFILTER = 128,	//排除玩家的好友列表
    MUSIC        = 256,
    EFFECT       = 512,
    HIGHRATE     = 1024,
    BATTLELOCK   = 2048,	//是否锁定战斗消息的传入
    ONELOOK      = 4096,//在视野使用一张以上的相同卡片
    Pet = 8192,
    BATTLE_CARD	 = 16384,
    All          = -1,
}
