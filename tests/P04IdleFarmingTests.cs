/*
 * Drives one logged-in game through idle farming with scripted UI commands, then checks the trace
 * of screen texts and protocol lines that Do returns. The constructor logs in only when the
 * fixture's game differs from the one kept in the static field, so both tests share one session
 * and build on its state. Each test calls Do several times in turn: it enters an encounter and
 * switches on auto battle, inspects the reward and efficiency panels, then either pauses and stops
 * the farming or turns auto off and escapes.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Idle farming and auto battle, on one logged-in game: the encounter in place opens the idle
/// window with its efficiency, auto battle plays the battles through with the auto bar's skills, the rewards gather
/// in the award window, and the window pauses and stops the farming.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P04IdleFarmingTests : IClassFixture<TestHost.Game>
{
    private const string Window = "UIRoot/OnHookWindowPanel/Obj_Main/";
    private const string Auto = "UIRoot/BattlePanel/Com_BattleOperation/Com_BattleAutoFight/";

    /// <summary>
    /// xUnit makes a new test-class instance per test but hands each one the same fixture, so this
    /// static field is what limits the login to once per game.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P04IdleFarmingTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            P04BattleTests.LogIn(game);
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void AutoBattleFarmsUntilStoppedAndTheWindowsShowEfficiencyAndRewards()
    {
        // The condition counts two tooltip lines, one for each battle won on auto that the InOrder
        // check below expects.
        List<string> trace = m_Game.Do(t => t.Count(l => l.Contains("-> LSSPROTO_TOOLTIP_FUNC")) >= 2, 60,
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Commonly",
            "waitfor screen> UIRoot/CommonlyPanel/Btn_Encounter/Text",
            "click UIRoot/CommonlyPanel/Btn_Encounter",
            "waitfor screen> " + Window + "Txt_Efficiency | 挂机效率120%",        // the idle card's 20 over 100
            "waitfor screen> UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/Txt_VariantTitle",
            "click UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/Btn_AutoFight");
        // While farming runs, the pause button must read 暂停挂机 and the auto bar must show both
        // skill labels and 取消 on its toggle.
        foreach (string text in new[] { Window + "Btn_Pause/Text | 暂停挂机", Auto + "Txt_Skill1 | 人物", Auto + "Txt_Skill2 | 宠物", Auto + "Btn_Auto/Text | 取消" })
        {
            Assert.Contains(trace, l => l.Contains(text));
        }
        TestHost.InOrder(trace, "<- LSSPROTO_BATTLE_FUNC", "-> LSSPROTO_TOOLTIP_FUNC",  // won on auto: exp and gold told
            "-> LSSPROTO_BATTLE_FUNC", "-> LSSPROTO_TOOLTIP_FUNC");                  // the next encounter, won on auto too
        Assert.Contains(trace, l => l.Contains("Com_SystemChatMessage(Clone)/Com_Message/Txt_None | <indent=6px><pos=80px>战斗胜利，获得经验"));   // in the chat strip

        // The condition needs both the efficiency panel on screen and an autobattle line, so the
        // award panel is opened and closed before the efficiency button is pressed.
        trace = m_Game.Do(t => t.Any(l => l.Contains("screen> UIRoot/OnHookEfficiencyPanel")) && t.Any(l => l.Contains("-> LSSPROTO_AUTOBATTLE_FUNC")), 15,
            "click " + Window + "Btn_Detail",
            "waitfor screen> UIRoot/OnHookAwardPanel/GRoll_ItemScrollView/Viewport/Content/Cell0/Txt_Num",
            "click UIRoot/OnHookAwardPanel/Btn_Cancel",
            "click " + Window + "Btn_Efficiency");
        // The count is the text after "| ", so a line ending "| 24" parses to 24 and passes; text
        // that is not a number makes int.Parse throw and fails the test.
        Assert.Contains(trace, l => l.Contains("UIRoot/OnHookAwardPanel/GRoll_ItemScrollView/Viewport/Content/Cell0/Txt_Num | ") && int.Parse(l.Split("| ")[1]) >= 20);
        Assert.Contains(trace, l => l.Contains("UIRoot/OnHookAwardPanel/GRoll_ItemScrollView/Viewport/Content/Cell1/Txt_Num | ") && int.Parse(l.Split("| ")[1]) >= 5);   // the gold
        // The efficiency panel must repeat the 120% that the idle window showed at the start.
        Assert.Contains(trace, l => l.Contains("screen> UIRoot/OnHookEfficiencyPanel") && l.Contains("| 120%"));

        // Waits for the second "<- LSSPROTO_AUTOBATTLE_FUNC" line: one comes from the pause, the
        // other from the stop confirmed in the message box.
        trace = m_Game.Do(t => t.Any(l => l.Contains("<- LSSPROTO_AUTOBATTLE_FUNC") && t.Count(x => x.Contains("<- LSSPROTO_AUTOBATTLE_FUNC")) == 2), 15,
            "click UIRoot/OnHookEfficiencyPanel/Btn_Close",
            "click " + Window + "Btn_Pause",
            "waitfor screen> " + Window + "Btn_Pause/Text | 继续挂机",
            "click " + Window + "Btn_Stop",
            "waitfor screen> UIRoot/MessageBoxPanel/Btn_Confirm/Text",
            "click UIRoot/MessageBoxPanel/Btn_Confirm");
        // The pause's message must come before the button turns to 继续挂机, and the stop's message
        // must come after it.
        TestHost.InOrder(trace, "<- LSSPROTO_AUTOBATTLE_FUNC", "Btn_Pause/Text | 继续挂机", "<- LSSPROTO_AUTOBATTLE_FUNC");
    }

    [Fact]
    public void AutoBarSetsTheCharactersAutoSkillAndOpensBagSettingsGatheringCraftingAndPool()
    {
        const string Bar = "UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/";
        const string Up = "waitfor screen> " + Auto + "Btn_Auto/Text";                // the auto bar is up (between battles it is not)
        var commands = new List<string> {
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Commonly",
            "waitfor screen> UIRoot/CommonlyPanel/Btn_Encounter/Text",
            "click UIRoot/CommonlyPanel/Btn_Encounter",
            "waitfor screen> " + Bar + "Txt_VariantTitle",
            "click " + Bar + "Btn_AutoFight",
            Up, "click " + Auto + "Com_Skill1",
            "waitfor screen> UIRoot/BattleSkillPanel/Com_BattleSkill/Com_Defense",
            "click UIRoot/BattleSkillPanel/Com_BattleSkill/Com_Defense",          // the character guards on auto
            "waitfor -> LSSPROTO_BATTLE_CONFIG_FUNC" };
        // Each pair names an auto-bar button and the panel it opens; each round waits for the bar
        // again, clicks the button, waits for the panel's title and closes the panel.
        foreach (string[] shortcut in new[] { new[] { "Btn_Item", "BackPackPanel" }, new[] { "Btn_Setup", "SystemSettingPanel" },
            new[] { "Btn_Collection", "CollectionPanel" }, new[] { "Btn_Manufacture", "makePanel" }, new[] { "Btn_MagicPond", "hpMpPoolPanel" } })
        {
            commands.AddRange(new[] { Up, "click " + Auto + shortcut[0], "waitfor screen> UIRoot/" + shortcut[1] + "/Txt_Title", "click UIRoot/" + shortcut[1] + "/Btn_Close" });
        }
        // The 防御 skill name shown on the character in the battle field proves that the guard set
        // on the auto bar was used.
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("UIRoot/hpMpPoolPanel/Txt_Title")) && t.Any(l => l.Contains("BattleField/测试角色/worldUI/skillNameText | 防御")), 40, commands.ToArray());
        TestHost.InOrder(trace, "<- LSSPROTO_BATTLE_CONFIG_FUNC", "-> LSSPROTO_BATTLE_CONFIG_FUNC", "screen> UIRoot/BackPackPanel/", "screen> UIRoot/SystemSettingPanel/",
            "screen> UIRoot/CollectionPanel/", "screen> UIRoot/makePanel/", "screen> UIRoot/hpMpPoolPanel/");

        // Auto off (manual from the next round), the farming stopped, and the battle left.
        const string PetSkills = "UIRoot/BattleSkillPanel/Com_BattleSkill/";
        // SkipWhile drops every line before the escape's skill name, so only a map coordinate seen
        // after leaving the battle ends the wait.
        trace = m_Game.Do(t => t.SkipWhile(l => !l.Contains("skillNameText | 逃跑")).Any(l => l.Contains("screen> UIRoot/MapSidebarPanel/Txt_Coordinate")), 30,
            Up + " | 取消", "click " + Auto + "Btn_Auto", "waitfor screen> " + Bar + "Txt_VariantTitle",
            "click " + Window + "Btn_Stop", "waitfor screen> UIRoot/MessageBoxPanel/Btn_Confirm/Text", "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "click " + Bar + "Btn_Escape",
            "waitfor screen> " + PetSkills + "Com_None/Txt_Name", "click " + PetSkills + "Com_None");
        // Once auto is off, the toggle must read 自动 before the stop's autobattle line and the
        // escape.
        TestHost.InOrder(trace, "Btn_Auto/Text | 自动", "<- LSSPROTO_AUTOBATTLE_FUNC", "skillNameText | 逃跑");
    }
}
