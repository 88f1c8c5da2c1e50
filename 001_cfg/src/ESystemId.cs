/// <summary>
/// UI ID，尽量与 screen_setting表一致
/// </summary>
public enum ESystemId
{
    /// <summary>
    /// Values are explicit and follow the screen setting table, so keep each number fixed when
    /// adding or reordering entries; gaps such as 13 are deliberate.
    /// </summary>
    None = 0,
    Com_StallPanel = 11,
    Com_Pet_Main = 12, // 宠物
    Com_StoreMain = 14, // 商城
    Com_Equipment_Main = 15, // 人物
    Com_MainBackpack = 16, // 背包
    Com_TaskView = 17, // 任务
    Com_FamilyMain = 18, // 家族
    Com_Stall = 19, // 摆摊界面
    Com_TeamWindos = 20, // 组队界面
    Com_ChatMain = 22, // 聊天
    Com_AutoBattle = 23, // 挂机设置
    Com_PetBook = 25, // 图鉴
    Com_Replenish = 26, // 补给
    Com_PartnerView = 27, // 同伴界面
    Com_RankingMain = 28, // 排行榜
    Com_Friend = 29, // 好友
    Com_Mail = 30, // 信箱
    Com_Activity = 31, // 活动
    Com_Welfare = 32, // 公告
    Com_Permanent = 33,  // 永久活动
    Com_SignInView = 34, // 签到
    Com_Laijika = 35, // 锦标赛
    Com_RedBag = 36, // 红包
    Com_Trad = 38, // 交易
    Com_Recharge = 40, //充值

}
