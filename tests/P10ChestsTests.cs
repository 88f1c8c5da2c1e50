using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Chests and draws, played on one logged-in game against the game server stand-in: the crystal
/// chest of the activity panel (a draw for money, the prize pool; the bright chest is in P10BrightChestTests), the
/// treasure hunt (wish, draw, key exchange) and the daily activity calendar, which nothing in the client opens.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P10ChestsTests : IClassFixture<TestHost.Game>
{
    private const string Act = "UIRoot/ActivityPanel/";
    private const string Tabs = Act + "URollv_Page/Viewport/Content/Com_Page(Clone)";
    private const string Hunt = Act + "Com_TreasureHunt/";

    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P10ChestsTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void CrystalChestShowsItsPrizePoolAndRefusesTenDrawsWithoutTheMoney()
    {
        const string Pool = "UIRoot/ActivityJackpotPanel/Rollv_JackpotScrollView/Viewport/Content/Com_JackpotTemplate(Clone)/Rollv_ItemScrollView/Viewport/Content/Com_JackpotItemGroup(Clone)/Com_Item(Clone)/Txt_Name";
        List<string> trace = m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "call P10ChestsTests.CrystalTab",
            "waitfor screen> " + Act + "Txt_Title | 水晶宝箱",
            "click " + Act + "Com_CrystalChest/Btn_Jackpot",
            "waitfor screen> " + Pool + " | 高级水晶经验石",
            "click UIRoot/ActivityJackpotPanel/Btn_Close",
            "click " + Act + "Com_CrystalChest/Btn_OpenTen",                               // 900 crystal, more than the character has
            "waitfor -> LSSPROTO_TOOLTIP_FUNC",
            "wait 1",
            "click " + Act + "Btn_Close");

        Assert.Contains("screen> " + Pool + " | 木材", trace);                           // the plain prizes below the best
        Assert.Contains(trace, l => l.StartsWith("screen> " + Act + "Com_CrystalChest/Com_MoneyTen/Txt_Money | ") && l.Contains(">900<"));
        Assert.DoesNotContain(trace, l => l.Contains("ChestShowAwardPanel"));           // nothing drawn
    }

    [Fact]
    public void TreasureHuntWantsAWishThenDrawsForAKeyAndExchangesOresAndAPetForKeys()
    {
        const string Ore = Hunt + "GRoll_ExchangeItemScrollView/Viewport/Content/Cell1/Txt_Num | ";
        List<string> trace = m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "call P10ChestsTests.TreasureTab",
            "waitfor screen> " + Hunt + "Txt_KeyNum | 12",
            "click " + Hunt + "Btn_GetOne",                                                // no wish chosen yet
            "waitfor [Tip] 请先选择有效心愿奖励",
            "click " + Hunt + "Btn_WishList",
            "click " + Hunt + "Btn_WishSubmit",
            "waitfor screen> " + Hunt + "Com_TreasureItem/Txt_Num | 1");
        // A draw is at random: the wish brings the whole board, which the bag may not hold (refused, no key spent): draw again.
        for (int i = 0; i < 8 && !trace.Contains("screen> " + Hunt + "Txt_KeyNum | 11"); i++)
        {
            trace.AddRange(m_Game.Do(t => t.Contains("screen> " + Hunt + "Txt_KeyNum | 11") || t.Any(l => l.Contains("-> LSSPROTO_TOOLTIP_FUNC")), 10,
                "click " + Hunt + "Btn_GetOne"));
        }
        trace.AddRange(m_Game.Do(t => true, 20,
            "click " + Hunt + "Btn_DrawListClose",
            "click " + Hunt + "Btn_AddKey",
            "waitfor screen> " + Hunt + "GRoll_ExchangeItemScrollView/Viewport/Content/Cell1/Txt_Description | 铜矿换钥匙",
            "click " + Hunt + "GRoll_ExchangeItemScrollView/Viewport/Content/Cell1/Btn_Go",
            "waitfor screen> " + Hunt + "Txt_KeyNum | 12",
            "waitfor screen> " + Ore + "活动限购：<color=#665A4E>1/3</color>",
            "click " + Hunt + "Btn_ExchangePet",
            "waitfor screen> " + Hunt + "Txt_ExchangeDetail | 可兑换钥匙：<color=#ec630e>0/10</color>",
            "click " + Hunt + "GRoll_ExchangePetScrollView/Viewport/Content/Cell0/Btn_NeedItemDetial",
            "waitfor screen> UIRoot/TreasurePetTipsPanel/Txt_Name | 哥布林",
            "click UIRoot/TreasurePetTipsPanel/Btn_Bg",
            "click " + Hunt + "GRoll_ExchangePetScrollView/Viewport/Content/Cell0/Btn_Go",  // the goblin for two keys
            "waitfor screen> " + Hunt + "Txt_KeyNum | 14",
            "click " + Act + "Btn_Close"));

        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_ACTIVITY_FUNC",                              // 更换心愿
            "game 13800000001-1 -> LSSPROTO_ACTIVITY_FUNC",
            "game 13800000001-1 <- LSSPROTO_ACTIVITY_FUNC",                              // 钥匙一次
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",                                  // the prize
            "game 13800000001-1 -> LSSPROTO_ACTIVITY_FUNC",                              // 夺宝行动抽中奖励
            "screen> " + Hunt + "Txt_KeyNum | 11",
            "game 13800000001-1 <- LSSPROTO_ACTIVITY_FUNC",                              // 夺宝兑换
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",                                  // five copper ores taken
            "screen> " + Hunt + "Txt_KeyNum | 12",
            "screen> " + Ore + "活动限购：<color=#665A4E>1/3</color>",                      // the counts come back with it
            "screen> UIRoot/TreasurePetTipsPanel/Txt_Name | 哥布林",
            "game 13800000001-1 <- LSSPROTO_ACTIVITY_FUNC",                              // 夺宝兑换 of the pet row
            "game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC",                            // its slot emptied
            "screen> " + Hunt + "Txt_KeyNum | 14");
        Assert.Contains("screen> " + Hunt + "Txt_GetOne | ×1", trace);                   // the config row's costs
        Assert.Contains("screen> " + Hunt + "Txt_GetByIcon | ×5000", trace);
    }

    [Fact]
    public void DailyCalendarOpensOnTodayAndListsItsActivities()
    {
        List<string> trace = m_Game.Do(t => true, 10,
            "call P10ChestsTests.OpenDaily",
            "waitfor -> LSSPROTO_DAILY_EXPAND_FUNC",
            "waitfor -> LSSPROTO_DAILY_EXPAND_FUNC",
            "wait 1",
            "call P10ChestsTests.PrintDaily",
            "click UIRoot/DailyPanel/Btn_Close");

        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_DAILY_EXPAND_FUNC",                          // 列表信息
            "game 13800000001-1 -> LSSPROTO_DAILY_EXPAND_FUNC",
            "game 13800000001-1 <- LSSPROTO_DAILY_EXPAND_FUNC",                          // 活动列表 of today's tab
            "game 13800000001-1 -> LSSPROTO_DAILY_EXPAND_FUNC",
            "[daily] ");
        Assert.Contains(trace, l => l.StartsWith("[daily] ") && l.Contains("等级≥"));
    }

    private static void BrightTab(List<string> trace) => ClickTab("璀璨宝箱");

    private static void CrystalTab(List<string> trace) => ClickTab("水晶宝箱");

    private static void TreasureTab(List<string> trace) => ClickTab("夺宝行动");

    /// <summary>Clicks the activity list's tab of this title (the list holds every part's activities).</summary>
    private static void ClickTab(string title)
    {
        Transform content = GameObject.Find(Tabs.Substring(0, Tabs.LastIndexOf('/'))).transform;
        var tabs = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).Where(t => t.name == "Com_Page(Clone)").ToList();
        int n = tabs.FindIndex(t => t.Find("Name").GetComponent<TMPro.TextMeshProUGUI>().text == title) + 1;
        TestHost.Command("click " + Tabs + ":" + n);
    }

    private static void OpenDaily(List<string> trace) => Manager<ActivityManager>.Instance.OpenDaily();

    /// <summary>The calendar's rows as the list shows them: name, condition, memo.</summary>
    private static void PrintDaily(List<string> trace)
    {
        Transform content = GameObject.Find("UIRoot/DailyPanel/Rollv_Daily/Viewport/Content").transform;
        for (int i = 0; i < content.childCount; i++)
        {
            Transform row = content.GetChild(i);
            if (row.gameObject.activeSelf)
            {
                Console.WriteLine("[daily] " + string.Join(" ", new[] { "name", "need", "memo" }.Select(n => row.Find(n).GetComponent<UnityEngine.UI.Text>().text)));
            }
        }
    }
}

/// <summary>
/// The bright chest as the seed's lucky player (13800000004, ten chest keys and a bag with room): a draw for a
/// key puts a card into the card warehouse, and cards picked there are taken out into the bag together.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P10BrightChestTests : IClassFixture<TestHost.Game>
{
    private const string Act = "UIRoot/ActivityPanel/";

    private readonly TestHost.Game m_Game;

    public P10BrightChestTests(TestHost.Game game)
    {
        m_Game = game;
    }

    [Fact]
    public void BrightChestDrawForAKeyPutsACardIntoTheWarehouseThatTakesTwoPickedOutTogether()
    {
        const string Cards = "UIRoot/LotteryWarehousePanel/URollv_Warehouse/Viewport/Content/Com_CardWarehousePage(Clone)/";
        m_Game.LogIn("13800000004");
        List<string> trace = m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "call P10ChestsTests.BrightTab",
            "waitfor screen> " + Act + "Com_BrightChest/Txt_Num | 卡仓：0/300",
            "click " + Act + "Com_BrightChest/Btn_OpenOne",
            "waitfor screen> UIRoot/ChestShowAwardPanel/Btn_Again/Text | 开启一次",
            "wait 2",                                                                      // the cards turn, then it closes
            "click UIRoot/ChestShowAwardPanel/Btn_Again",                                  // a second card (the bag has room for both)
            "waitfor screen> " + Act + "Com_BrightChest/Txt_Num | 卡仓：2/300",
            "wait 2",
            "click UIRoot/ChestShowAwardPanel/Btn_Close",
            "click " + Act + "Com_BrightChest/Btn_Warehouse",
            "waitfor screen> UIRoot/LotteryWarehousePanel/UTog_page1/Label",
            "click UIRoot/LotteryWarehousePanel/Btn_ItemMore",
            "click UIRoot/LotteryWarehousePanel/Btn_TakeOut",                           // multi-select: both cards picked
            "click " + Cards + "Com_Item0",
            "click " + Cards + "Com_Item1",
            "click UIRoot/LotteryWarehousePanel/Btn_Sure",
            "waitfor -> LSSPROTO_ACTIVITY_FUNC");
        Assert.Empty(TestHost.World.FindRole("13800000004-1").Character.ChestWarehouse.Values.SelectMany(c => c.Values));
        trace.AddRange(m_Game.Do(t => true, 10,
            "click UIRoot/LotteryWarehousePanel/Btn_ItemMore",
            "click UIRoot/LotteryWarehousePanel/Btn_TakeOutAll",
            "waitfor -> LSSPROTO_ACTIVITY_FUNC",
            "click UIRoot/LotteryWarehousePanel/Btn_Close",
            "click " + Act + "Btn_Close"));

        Assert.Contains("screen> " + Act + "Com_BrightChest/Com_Item/Txt_Num | <color=#04ed1a>10/1</color>", trace);
        TestHost.InOrder(trace,
            "game 13800000004-1 <- LSSPROTO_ACTIVITY_FUNC",                              // 宝箱抽奖
            "game 13800000004-1 -> LSSPROTO_ITEM_FUNC",                                  // one key taken
            "game 13800000004-1 -> LSSPROTO_ACTIVITY_FUNC",                              // 璀璨宝箱抽奖: one card
            "screen> " + Act + "Com_BrightChest/Txt_Num | 卡仓：1/300",
            "screen> " + Act + "Com_BrightChest/Com_Item/Txt_Num | <color=#04ed1a>9/1</color>",
            "screen> UIRoot/ChestShowAwardPanel/Com_ChestAward1/Txt_Name",
            "game 13800000004-1 <- LSSPROTO_ACTIVITY_FUNC",                              // 批量取出
            "game 13800000004-1 -> LSSPROTO_ITEM_FUNC",                                  // the cards into the bag
            "game 13800000004-1 -> LSSPROTO_ACTIVITY_FUNC",
            "game 13800000004-1 <- LSSPROTO_ACTIVITY_FUNC",                              // 全部取出: nothing left
            "game 13800000004-1 -> LSSPROTO_ACTIVITY_FUNC");                             // 卡仓信息: empty
    }
}
