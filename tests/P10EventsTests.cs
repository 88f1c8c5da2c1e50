/*
 * Drives the ruins, world-boss, rocket and five-blessings events through scripted UI commands and
 * then checks the recorded trace. Each class logs one seed account in once per fixture game
 * through EventSidebar.LogIn and keeps that login trace, because some replies and the sidebar
 * state arrive only during login. Each test passes m_Game.Do a trace predicate, a number and
 * commands, then asserts order with TestHost.InOrder. "call" commands run this file's private
 * static methods by name, each taking the trace. In the trace, "<-" marks a message the client
 * sent and "->" the server's reply.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Events, as the seed's ruins player (13800000003, whose login says the advanced edition): the
/// magical ruins draw with its ranking and prize pool, reached from the map's sidebar once the server says the ruins
/// run, and the world boss chest pick (WorldBOSSPanel: ActivityManager.OpenWorldBOSSPanel has no caller, the test calls
/// it after the server told of a chest).
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P10RuinsTests : IClassFixture<TestHost.Game>
{
    private const string Ruins = "UIRoot/MagicalRuinsPanel/";
    /// <summary>
    /// Static, so the login survives xUnit creating a new class instance for each test; it is
    /// repeated only when a different fixture game arrives.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    /// <summary>
    /// The login's own trace, kept for assertions on messages that only come while logging in.
    /// </summary>
    private static List<string> s_Login;
    private readonly TestHost.Game m_Game;

    public P10RuinsTests(TestHost.Game game)
    {
        m_Game = game;
        // Reference comparison: a new game instance gets a fresh login and a fresh s_Login.
        if (s_LoggedIn != game)
        {
            s_Login = EventSidebar.LogIn(game, "13800000003");
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void MagicalRuinsDrawShowsItsPrizeThenTheRankingAndThePrizePool()
    {
        const string Rank = "UIRoot/MagicalRuinsRankListPanel/";
        // The label turning from the free text to the priced one after the prize closes shows that
        // the one free draw has been used.
        List<string> trace = m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_MagicalRuins",
            "waitfor screen> " + Ruins + "Txt_One | 免费抽取",
            "click " + Ruins + "Btn_OneBtn",
            "waitfor screen> UIRoot/MagicalRuinsAwardPanel/Com_ChestAward1/Com_Item/Txt_Name",
            "wait 1",
            "click UIRoot/MagicalRuinsAwardPanel/Btn_Background",
            "waitfor screen> " + Ruins + "Txt_One | 10万 抽取一次",
            "click " + Ruins + "Btn_Rankinglist",
            "waitfor screen> " + Rank + "Txt_MyRanking",
            "click " + Rank + "Btn_Close",
            "click " + Ruins + "Btn_AwardDetail",
            "waitfor screen> UIRoot/MagicalRuinsJackpotPanel/Rollv_JackpotScrollView",
            "click UIRoot/MagicalRuinsJackpotPanel/Btn_Close",
            "click " + Ruins + "Btn_Close");

        // For this account the login leaves the ruins and space-travel buttons shown and the
        // five-blessings button hidden.
        TestHost.InOrder(s_Login, "game 13800000003-1 -> LSSPROTO_LEGACYOFTHELOST",          // 活动时间, the advanced edition's
            "[sidebar] Btn_FiveBlessing False Btn_MagicalRuins True Btn_SpaceTravel True");
        TestHost.InOrder(trace,
            "game 13800000003-1 <- LSSPROTO_LEGACYOFTHELOST",                             // 活动信息
            "screen> " + Ruins + "Txt_Time | 活动剩余时间：<color=#DDDF06>06天23时",        // RunDay 7
            "game 13800000003-1 <- LSSPROTO_LEGACYOFTHELOST",                             // 一次抽奖, free
            "screen> UIRoot/MagicalRuinsAwardPanel/Com_ChestAward1/Com_Item/Txt_Name | ",
            "screen> " + Ruins + "Com_CharacterOne/Txt_NameLabel | 遗迹玩家",               // first on the podium
            "screen> " + Rank + "Txt_MyRanking | 我的名次：<color=#ec6e23>1</color>",
            "screen> " + Rank + "GRoll_RankList/Viewport/Content/Cell0/Txt_TwoText | 遗迹玩家",
            "screen> " + Rank + "GRoll_RankList/Viewport/Content/Cell0/Txt_ThreeText | 1",     // one draw
            "screen> " + Rank + "GRoll_MyAward/Viewport/Content/Cell1/Txt_Num | 5万");    // rank 1's awards
        // The prize pool lists its items as cloned rows under the jackpot scroll view.
        Assert.Contains(trace, l => l.Contains("Com_JackpotItemGroup(Clone)/Com_Item(Clone)/Txt_Name | 宠物升星卡"));
        // Every gold reading collapses to one distinct value; had the free draw charged gold, a
        // second value would appear and Single would fail.
        Assert.Single(trace.Where(l => l.StartsWith("screen> " + Ruins + "Currency/Txt_Gold | ")).Distinct());   // the free draw took nothing
    }

    [Fact]
    public void TenRuinsDrawsWithTooLittleGoldAreRefused()
    {
        // The predicate waits for the server's tooltip reply, the refusal of the ten-draw request.
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("-> LSSPROTO_TOOLTIP_FUNC")), 15,
            "click UIRoot/MapSidebarPanel/Btn_MagicalRuins",
            "waitfor screen> " + Ruins + "Txt_Ten | 90万 抽取十次",
            "click " + Ruins + "Btn_TenBtn");
        // Closing runs in its own Do, so trace holds only the draw attempt.
        m_Game.Do(t => true, 5, "click " + Ruins + "Btn_Close");

        // The request did reach the server, and the answer was a tooltip rather than a draw
        // result.
        TestHost.InOrder(trace, "game 13800000003-1 <- LSSPROTO_LEGACYOFTHELOST", "game 13800000003-1 -> LSSPROTO_TOOLTIP_FUNC");
        Assert.DoesNotContain(trace, l => l.Contains("UIRoot/MagicalRuinsAwardPanel"));
        Assert.Single(trace.Where(l => l.StartsWith("screen> " + Ruins + "Currency/Txt_Gold | ")).Distinct());   // no gold taken
    }

    [Fact]
    public void WorldBossChestPickRevealsTheChestsAndOnlyOnce()
    {
        // The run ends on the tooltip that the second, scripted pick draws.
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("-> LSSPROTO_TOOLTIP_FUNC")), 20,
            "call P10RuinsTests.OpenWorldBoss",
            "waitfor screen> UIRoot/WorldBOSSPanel/Txt_Title | 世界BOSS奖励",
            "click UIRoot/WorldBOSSPanel/Btn_Two",
            "waitfor -> LSSPROTO_SELECT_BOSS_BOX",
            "wait 1.5",
            "call P10RuinsTests.LogChests",
            "call P10RuinsTests.PickAgain");

        // The chest offer arrives during login, so it appears in s_Login, not in this trace.
        TestHost.InOrder(s_Login, "game 13800000003-1 -> LSSPROTO_SELECT_BOSS_BOX");      // 你有箱子
        TestHost.InOrder(trace,
            "game 13800000003-1 <- LSSPROTO_SELECT_BOSS_BOX",
            "game 13800000003-1 -> LSSPROTO_SELECT_BOSS_BOX",                             // 箱子结果
            "game 13800000003-1 <- LSSPROTO_SELECT_BOSS_BOX",                             // no chest left
            "game 13800000003-1 -> LSSPROTO_TOOLTIP_FUNC");
        string chests = trace.Single(l => l.StartsWith("[chests] "));                      // each grade in one chest
        // Each root must parent exactly one result image: "Tran_RootTwo Tran_RootOne
        // Tran_RootThree" passes, "Tran_RootOne Tran_RootOne Tran_RootThree" fails.
        Assert.True(new[] { "Tran_RootOne", "Tran_RootTwo", "Tran_RootThree" }.All(r => chests.Split(' ').Count(w => w == r) == 1), chests);
        // After the first pick's result reply, no further result reply may follow; the second pick
        // is answered only by the tooltip.
        Assert.DoesNotContain(trace.SkipWhile(l => !l.Contains("-> LSSPROTO_SELECT_BOSS_BOX")).Skip(1), l => l.Contains("-> LSSPROTO_SELECT_BOSS_BOX"));
    }

    /// <summary>
    /// The trace parameter is unused but needed to match the signature that "call" expects.
    /// </summary>
    private static void OpenWorldBoss(List<string> trace) => Manager<ActivityManager>.Instance.OpenWorldBOSSPanel();

    /// <summary>
    /// Sends a second pick straight to the server, bypassing the panel's buttons.
    /// </summary>
    private static void PickAgain(List<string> trace) => Manager<ActivityManager>.Instance.SendWorldBoss(1);

    /// <summary>The grade root (One best .. Three) that each chest's result image was put in.</summary>
    private static void LogChests(List<string> trace)
    {
        // Searches inactive children too (the true argument), and First throws if a result image
        // is missing, failing the test.
        System.Console.WriteLine("[chests] " + string.Join(" ", new[] { "Img_ResultOne", "Img_ResultTwo", "Img_ResultThree" }
            .Select(n => GameObject.Find("UIRoot/WorldBOSSPanel").GetComponentsInChildren<Transform>(true).First(t => t.name == n).parent.name)));
    }
}

/// <summary>
/// Events, as the seed's lucky player (13800000004: one rocket, one luck charm, 50 crystals): the
/// space-travel rocket lottery with its rocket purchase, and the five-blessings wheel behind its phone check, both
/// from the map's sidebar once the server says they run.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P10BlessingsTests : IClassFixture<TestHost.Game>
{
    private const string Space = "UIRoot/SpaceTravelPanel/";
    private const string Five = "UIRoot/FiveBlessingPanel/";
    private static TestHost.Game s_LoggedIn;
    private static List<string> s_Login;
    private readonly TestHost.Game m_Game;

    public P10BlessingsTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            s_Login = EventSidebar.LogIn(game, "13800000004");
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void RocketLaunchWinsAPrizeOfTheSaucers()
    {
        // The notice text appears only after the launch's result has come back.
        List<string> trace = m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_SpaceTravel",
            "waitfor screen> " + Space + "Txt_Cost | x1",
            "click " + Space + "Btn_Open",
            "waitfor screen> " + Space + "Obj_Notice/Txt_NoticeMsg | 恭喜您获得",
            "click " + Space + "Obj_Notice/Btn_Sure",
            "click " + Space + "Btn_Close");

        // For this account the five-blessings and space-travel buttons are shown and the ruins
        // button is hidden.
        TestHost.InOrder(s_Login, "game 13800000004-1 -> LSSPROTO_LUCK_ROCKETS", "[sidebar] Btn_FiveBlessing True Btn_MagicalRuins False Btn_SpaceTravel True");
        TestHost.InOrder(trace,
            "game 13800000004-1 <- LSSPROTO_LUCK_ROCKETS",                                // 活动信息
            "screen> " + Space + "Txt_ActiveTime | 活动剩余时间：<color=#dddf06>04天23小时",
            "game 13800000004-1 <- LSSPROTO_LUCK_ROCKETS",                                // 单次抽奖
            "game 13800000004-1 -> LSSPROTO_ITEM_FUNC",                                   // the rocket taken, the prize given
            "screen> " + Space + "Obj_Notice/Txt_NoticeMsg | 恭喜您获得：<color=#ff0000>");
        // Text after "| " on the last rocket-count reading, compared with the first below: one
        // rocket before the launch gives 1 then 0.
        string rockets = trace.Where(l => l.StartsWith("screen> " + Space + "Txt_Rocket | ")).Select(l => l.Split("| ")[1]).Last();
        string before = trace.First(l => l.StartsWith("screen> " + Space + "Txt_Rocket | ")).Split("| ")[1];
        Assert.Equal(int.Parse(before) - 1, int.Parse(rockets));
    }

    [Fact]
    public void RocketsAreBoughtWithCrystalsAndTooFewAreRefused()
    {
        const string Buy = Space + "Obj_BuyRocket/";
        // The predicate waits for the item update that follows the accepted purchase.
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("-> LSSPROTO_ITEM_FUNC")), 20,
            "click UIRoot/MapSidebarPanel/Btn_SpaceTravel",
            "waitfor screen> " + Space + "Txt_Cost | x1",
            "click " + Space + "Btn_RocketAdd",
            "click " + Buy + "Btn_Add",
            "click " + Buy + "Btn_Add",
            "waitfor screen> " + Buy + "Com_Need/Txt_Money | <color=#f7534b>60</color>",  // 3 at 20, of 50 crystals
            "click " + Buy + "Btn_Confirm",
            "waitfor [Tip] 您的鼠钻不足！",
            "click " + Buy + "Btn_Cut",
            "click " + Buy + "Btn_Cut",
            "click " + Buy + "Btn_Confirm");
        // A separate Do, so the close does not add to trace.
        m_Game.Do(t => true, 5, "wait 0.5", "click " + Space + "Btn_Close");

        TestHost.InOrder(trace, "game 13800000004-1 <- LSSPROTO_LUCK_ROCKETS", "[Tip] 您的鼠钻不足！",
            "game 13800000004-1 <- LSSPROTO_LUCK_ROCKETS", "game 13800000004-1 -> LSSPROTO_ITEM_FUNC");
        // Only two rocket requests reached the server: the info request and the accepted purchase.
        // The refused purchase stops in the client with the tip.
        Assert.Equal(2, trace.Count(l => l.EndsWith("<- LSSPROTO_LUCK_ROCKETS")));         // 活动信息, one 兑换道具: the refused one not sent
    }

    [Fact]
    public void FiveBlessingsAskThePhoneCodeThenTheWheelTakesALuckCharmADraw()
    {
        const string Code = "UIRoot/messageCodePanel/";
        // This first stretch ends once LoginSteps.Sent holds for the account, so SmsCode can read
        // the code from this trace.
        List<string> trace = m_Game.Do(t => LoginSteps.Sent(t, "13800000004"), 20,
            "waitfor screen> UIRoot/MapSidebarPanel/Btn_FiveBlessing",
            "click UIRoot/MapSidebarPanel/Btn_FiveBlessing",
            "waitfor screen> " + Code + "Txt_Message | 参与此活动前，请先进行账号验证",
            "click " + Code + "Btn_GetCode");
        string code = LoginSteps.SmsCode(trace, "13800000004");
        // LoginSteps.Wrong gives a code other than the real one, and the run ends on the server's
        // tooltip refusal.
        trace.AddRange(m_Game.Do(t => t.Any(l => l.Contains("-> LSSPROTO_TOOLTIP_FUNC")), 10,
            "type " + Code + "ITxt_CodeNumber " + LoginSteps.Wrong(code),                   // a wrong code: refused
            "click " + Code + "Btn_Submit"));
        // The sidebar button is clicked again because the refused submit leaves the wheel closed.
        trace.AddRange(m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_FiveBlessing",
            "waitfor screen> " + Code + "Txt_Message",
            "type " + Code + "ITxt_CodeNumber " + code,
            "click " + Code + "Btn_Submit",
            "waitfor screen> " + Five + "Txt_Title | 新春集五福",
            "click " + Five + "Btn_FiveBlessing",
            "waitfor screen> " + Five + "Obj_DrawList/Rollv_DrawListScrollView/Viewport/Content/Com_DrawListItem(Clone)/Txt_Name",
            "click " + Five + "Obj_DrawList/Btn_DrawListClose"));
        // A separate list, so the assertions on it see only the second draw; the run ends once one
        // draw request has been sent.
        List<string> again = m_Game.Do(t => t.Count(l => l.Contains("-> LSSPROTO_FIVE_CHAR_DRAW_FUNC")) == 1, 10,
            "click " + Five + "Btn_FiveBlessing");                                          // no luck charm left
        m_Game.Do(t => true, 5, "click " + Five + "Btn_Close");

        // The five-blessings request and the shown button both come during login, so they are
        // checked in s_Login.
        TestHost.InOrder(s_Login, "game 13800000004-1 -> LSSPROTO_FIVE_CHAR_DRAW_FUNC", "[sidebar] Btn_FiveBlessing True");
        TestHost.InOrder(trace,
            "game 13800000004-1 <- LSSPROTO_FIVE_CHAR_DRAW_FUNC",                         // 活动信息: not verified
            "game 13800000004-1 <- LSSPROTO_FIVE_CHAR_DRAW_FUNC",                         // 手机验证, wrong
            "game 13800000004-1 -> LSSPROTO_TOOLTIP_FUNC",
            "game 13800000004-1 <- LSSPROTO_FIVE_CHAR_DRAW_FUNC",                         // 手机验证
            "screen> " + Five + "Txt_Time | 活动剩余时间：<color=#DDDF06>09天23时",
            "screen> " + Five + "Com_ItemWish/Txt_Num | 5",                                // the default wish
            "game 13800000004-1 <- LSSPROTO_FIVE_CHAR_DRAW_FUNC",                         // 抽奖1次
            "game 13800000004-1 -> LSSPROTO_ITEM_FUNC");
        // The second draw is sent and refused with a tooltip and a failure reply, as the only luck
        // charm is spent.
        TestHost.InOrder(again, "game 13800000004-1 <- LSSPROTO_FIVE_CHAR_DRAW_FUNC", "game 13800000004-1 -> LSSPROTO_TOOLTIP_FUNC",
            "game 13800000004-1 -> LSSPROTO_FIVE_CHAR_DRAW_FUNC");                        // 新春福运转盘失败
        // No item update, so nothing was given for the refused draw.
        Assert.DoesNotContain(again, l => l.Contains("-> LSSPROTO_ITEM_FUNC"));
    }
}

/// <summary>The seed account's login, until the events' states reached the map's sidebar: its event buttons, shown or not.</summary>
internal static class EventSidebar
{
    public static List<string> LogIn(TestHost.Game game, string account)
    {
        List<string> trace = game.LogIn(account);
        // The five-blessings reply may already be in the login trace, so the predicate checks that
        // trace joined to the new lines.
        trace.AddRange(game.Do(t => trace.Concat(t).Any(l => l.EndsWith("-> LSSPROTO_FIVE_CHAR_DRAW_FUNC")), 10));
        // The short wait lets the sidebar apply the event states before Log reads them.
        trace.AddRange(game.Do(t => true, 5, "wait 0.2", "call EventSidebar.Log"));
        return trace;
    }

    private static void Log(List<string> trace)
    {
        // For each button, whether it is active in the hierarchy; inactive children are searched
        // too, and First throws if a button is missing.
        System.Console.WriteLine("[sidebar] " + string.Join(" ", new[] { "Btn_FiveBlessing", "Btn_MagicalRuins", "Btn_SpaceTravel" }
            .Select(n => n + " " + GameObject.Find("UIRoot/MapSidebarPanel").GetComponentsInChildren<Transform>(true).First(t => t.name == n).gameObject.activeInHierarchy)));
    }
}
