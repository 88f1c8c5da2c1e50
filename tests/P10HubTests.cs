using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The activity hub, played on one logged-in game against the game server stand-in: the activity
/// panel's tab list (the promotions and the ladders), opened from the sidebar, by an activity's id and from an item's
/// source; the daily, weekly and new-year sign-ins, the online and level rewards, the CD keys and the share page.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P10HubTests : IClassFixture<TestHost.Game>
{
    private const string Act = "UIRoot/ActivityPanel/";
    private const string Tabs = Act + "URollv_Page/Viewport/Content/Com_Page(Clone)";
    private const string Box = "UIRoot/MessageBoxPanel/";
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P10HubTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    /// <summary>Opens the activity panel from the sidebar, then the tab at (1-based) index, until its title shows.</summary>
    private List<string> onTab(int index, string title, params string[] commands)
    {
        return m_Game.Do(t => true, 20, new[]
        {
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "click " + Tabs + ":" + index,
            "waitfor screen> " + Act + "Txt_Title | " + title,
        }.Concat(commands).Append("click " + Act + "Btn_Close").ToArray());
    }

    /// <summary>The peak contest's button on the sidebar (ActivityManager.OpenActivity(15)).</summary>
    private static void OpenPeakLadder(List<string> trace)
    {
        Manager<ActivityManager>.Instance.OpenActivity(15);
    }

    /// <summary>An item's source "每日签到" (Com_ItemSource's click): the activity panel at the daily sign-in.</summary>
    private static void OpenItemSource(List<string> trace)
    {
        Manager<ItemManager>.Instance.GoToItemResource(6, 60011);
    }

    /// <summary>An activity that the list does not hold.</summary>
    private static void OpenMissingActivity(List<string> trace)
    {
        Manager<ActivityManager>.Instance.OpenActivity(299);
    }

    [Fact]
    public void ActivityPanelListsItsTabsAndOpensAtAnActivityById()
    {
        List<string> trace = m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "click " + Act + "Btn_Close",
            "call P10HubTests.OpenPeakLadder",
            "waitfor screen> " + Act + "Txt_Title | 巅峰争霸赛",
            "click " + Act + "Btn_Close",
            "call P10HubTests.OpenItemSource",
            "waitfor screen> " + Act + "Txt_Title | 每日签到",
            "click " + Act + "Btn_Close",
            "call P10HubTests.OpenMissingActivity",
            "waitfor [Tip] 该活动尚未开启");

        foreach (string name in new[] { "首充奖励", "每日签到", "每周签到", "新春签到", "在线领奖", "等级福利", "CDKey兑换", "分享有礼", "巅峰争霸赛", "全民争霸赛" })
        {
            Assert.Contains("screen> " + Tabs + "/Name | " + name, trace);
        }
        Assert.Contains("[Tip] 该活动尚未开启", trace.Last(l => l.Contains("[Tip]")));
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_ACTIVITY_FUNC",                             // 活动列表
            "game 13800000001-1 -> LSSPROTO_ACTIVITY_FUNC",
            "game 13800000001-1 <- LSSPROTO_ACTIVITY_FUNC",                             // 活动信息 of the first tab
            "screen> " + Act + "Com_FirstRecharge",
            "screen> " + Act + "Com_PVPSkyLadder/Txt_Season",                           // the ladder's page, by id 15
            "screen> " + Act + "Com_SignIn/Txt_Time");                                  // the sign-in, from the item's source
    }

    [Fact]
    public void SignInsGiveTheDaysRewardOnce()
    {
        const string Week = Act + "Tran_Right/SingInChildPanel/Tran_SingInRoot/Com_SingInTemplate(Clone)";
        const string Buy = Act + "Tran_Right/SingInChildPanel/Obj_Advanced/Btn_BuyAdvanced";
        const string Tip = "UIRoot/RechargeTipPanel/";
        int today = ((int)DateTime.Now.DayOfWeek + 6) % 7 + 1;                          // the weekly row of today, Monday 1
        List<string> trace = m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "click " + Tabs + ":6",
            "waitfor screen> " + Act + "Txt_Title | 每日签到",
            "click " + Act + "Com_SignIn/Btn_Submit",
            "waitfor screen> " + Act + "Com_SignIn/Obj_Item/Com_Item(Clone)/status | 已签到",
            "click " + Act + "Com_SignIn/Btn_Submit",                                  // again the same day
            "waitfor screen> " + Box + "Txt_ContentClient | 今天已经签到",
            "click " + Box + "Btn_Confirm",
            "click " + Tabs + ":7",
            "waitfor screen> " + Act + "Txt_Title | 签到",
            "click " + Week + ":" + today + "/Btn_Get",
            "waitfor screen> " + Week + "/Com_Item/Obj_GouXuan | 已领取",
            "click " + Week + "/Btn_GetAdd",                                           // an earlier day, for magic crystal (none on a Monday)
            "wait 1",
            "click " + Tabs + ":8",
            "waitfor screen> " + Act + "Txt_Title | 五一签到",
            "click " + Act + "Com_NewyearSignIn/Btn_Submit",
            "waitfor screen> " + Act + "Com_NewyearSignIn/Obj_Item/Com_Item(Clone)/status | 已签到",
            "click " + Tabs + ":7",
            "waitfor screen> " + Act + "Txt_Title | 签到",
            "click " + Buy,                                                              // the advanced rewards: a top-up order
            "waitfor screen> " + Tip + "Txt_Commodity | 高级签到",
            "click " + Tip + "Btn_Confirm",
            "waitfor screen> " + Tip + "Txt_PayMessage | 订单未支付，支付完成后到账");
        string order = trace.Last(l => l.StartsWith("screen> " + Tip + "Txt_CommodityCode | ")).Split(" | ")[1];
        var world = TestHost.World;
        Assert.True(world.MarkPaid(order));                                               // the test's own call: billing never pays
        List<string> paid = m_Game.Do(t => true, 10,
            "click " + Tip + "Btn_SubClose",                                              // the top-up took the activity panel's place
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "click " + Tabs + ":7",
            "waitfor screen> " + Act + "Txt_Title | 签到",
            "click " + Act + "Btn_Close");

        int makeUps = today > 1 ? 1 : 0;
        Assert.Equal(3 + makeUps, trace.Count(l => l.Contains("-> LSSPROTO_ITEM_FUNC")));  // one reward a sign-in, none for the second try
        Assert.Contains("screen> " + Act + "Com_SignIn/Obj_Item/Com_Item(Clone)/Txt_Num | 5", trace);   // day 1: 5 potions
        Assert.Contains("screen> " + Week + "/Btn_Get/Text | 领 取", trace);
        Assert.Contains("screen> " + Tip + "Txt_Money | 30", trace);
        Assert.Contains("screen> " + Buy + "/Text | 开通高级签到", trace);
        Assert.Contains("screen> " + Act + "Txt_Title | 签到", paid);
        Assert.DoesNotContain(paid, l => l.StartsWith("screen> " + Buy));                 // paid: the advanced rewards are on
    }

    [Fact]
    public void OnlineAndLevelRewardsAreClaimedOnceReached()
    {
        const string Online = Act + "Com_OnlineRewards/URollv_Infos/Viewport/Content/Com_ActivityListInfo(Clone)";
        const string Level = Act + "Com_LevelingUp/URollv_Infos/Viewport/Content/Com_ActivityListInfo(Clone)";
        List<string> trace = onTab(9, "在线领奖",
            "waitfor screen> " + Online + "/Txt_Msg | 累计在线0分钟",
            "click " + Online + ":1/Btn_Submit",
            "waitfor screen> " + Online + "/Img_Receive/Text | 已领取",
            "click " + Online + ":1/Btn_Submit",                                         // now the 30 minutes, not reached
            "waitfor screen> " + Box + "Txt_ContentClient | 尚未达成",
            "click " + Box + "Btn_Confirm",
            "click " + Tabs + ":10",
            "waitfor screen> " + Act + "Txt_Title | 等级福利",
            "click " + Level + ":1/Btn_Submit",
            "waitfor screen> " + Level + "/Img_Receive/Text | 已领取");

        Assert.Contains("screen> " + Online + "/Btn_Submit/Text | 未达成", trace);
        Assert.Contains("screen> " + Level + "/Txt_Msg | 等级达到10级", trace);
        Assert.Contains("screen> " + Act + "Com_LevelingUp/Txt_Level | 1", trace);
        Assert.Contains("screen> " + Level + "/Img_Receive/Text | 已领取", trace);
        Assert.Equal(2, trace.Count(l => l.Contains("-> LSSPROTO_ITEM_FUNC")));
    }

    [Fact]
    public void CdKeyIsRedeemedOnceAndUsedOrUnknownKeysAreRefused()
    {
        const string Key = Act + "Com_Cdkey/";
        List<string> trace = onTab(11, "CDKey兑换",
            "click " + Key + "Btn_Submit",                                                 // nothing typed: nothing sent
            "type " + Key + "ITxt_Input WELCOME2026",
            "click " + Key + "Btn_Submit",
            "waitfor screen> " + Box + "Txt_ContentClient | 兑换成功",
            "click " + Box + "Btn_Confirm",
            "click " + Key + "Btn_Submit",
            "waitfor screen> " + Box + "Txt_ContentClient | 兑换码已使用",
            "click " + Box + "Btn_Confirm",
            "type " + Key + "ITxt_Input NOSUCHKEY",
            "click " + Key + "Btn_Submit",
            "waitfor screen> " + Box + "Txt_ContentClient | 兑换码不存在",
            "click " + Box + "Btn_Confirm");

        Assert.Contains("screen> " + Box + "Txt_ContentClient | 兑换码不存在", trace);
        Assert.Equal(6, trace.Count(l => l.Contains("<- LSSPROTO_ACTIVITY_FUNC")));     // list, first page, the tab, three keys: the empty one unsent
        TestHost.InOrder(trace,
            "-> LSSPROTO_ITEM_FUNC",                                                       // the key's potions
            "-> LSSPROTO_UPDATE_PLAYER_FUNC",                                              // and its gold
            "screen> " + Box + "Txt_ContentClient | 兑换成功");
    }

    [Fact]
    public void SharePageShowsTheInvitesAndSavesTheQrPicture()
    {
        const string Share = Act + "Com_Share/";
        List<string> trace = onTab(12, "分 享",
            "click " + Share + "Btn_Share",
            "waitfor screen> " + Share + "Com_ShareSave/Btn_Save/Text | 保存图片",
            "click " + Share + "Com_ShareSave/Btn_Save",
            "waitfor [Tip] 保存成功",
            "click " + Share + "Btn_SeeInvite",
            "waitfor screen> " + Share + "Obj_SeeInviteWin/Txt_InviteDetail",
            "click " + Share + "Obj_SeeInviteWin/Btn_CloseSeeInviteWin");

        Assert.Contains(trace, l => l.StartsWith("screen> " + Share + "Obj_SeeInviteWin/Txt_InviteDetail | 总共邀请好友：<color=#DDDF06>5个</color>"));
    }
}
