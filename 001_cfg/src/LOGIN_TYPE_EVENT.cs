public enum LOGIN_TYPE_EVENT
{
    /// <summary>
    /// Values are implicit from zero, so appending keeps existing event numbers stable.
    /// </summary>
    LOADING,                // 登录加载界面
    CLOSE_LOADING,          // 关闭登录加载界面
    UPDATE_ACCOUNT,         // 更新记住账号界面
    CLEAN,                  // 清空消息
    REFRESH_NOTICE,         // 刷新公告
    REFRESH_HolidayNOTICE,  // 刷新试玩
    CLOSE_LOGIN,            // 点击进入游戏
    CLOSE_PASSWORD,         // 忘记密码
    CLOSE_ACCOUNT,          // 账号注册
    SHOW_ROUTE,             // 显示线路
    LOGIN_PANEL,            // 切换 login 页面和 notice 页面
    SWITCH_SEVER,           // 切换服务器
}
