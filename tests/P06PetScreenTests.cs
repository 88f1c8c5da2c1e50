/*
 * Drives the client's pet screen through scripted UI commands on one logged-in TestHost.Game and
 * checks the trace those commands leave. The trace holds screen text lines ("screen> path |
 * text"), tips, and protocol lines, where "<-" follows a client action and "->" is what the server
 * sends back. The constructor logs in once per game fixture and keeps that login trace in static
 * fields, because xUnit builds a new instance for every test. Most tests go through onPetScreen,
 * which opens the screen from the sidebar head, runs the commands until a predicate over the trace
 * holds, and closes the screen again. All tests share that one game, so a rename or skill swap
 * made in one test is seen by the others, which is why the skill-drop test swaps twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Pets, played on one logged-in game against the game server stand-in: the pet screen from the
/// sidebar's pet head with its actions (rename, battle status, free points, refinement, encyclopedia), the pet's info
/// window with its equipment and race chart.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P06PetScreenTests : IClassFixture<TestHost.Game>
{
    /// <summary>
    /// Paths of UI objects under the scene root; commands and screen lines address controls by
    /// slash-separated paths, so each constant ends in '/' for a child name to follow.
    /// </summary>
    private const string Main = "UIRoot/PetMainPanel/";
    private const string Info = "UIRoot/PetInfoWindowPanel/";
    /// <summary>
    /// The refinement page sits inside the pet main panel, so its paths extend Main.
    /// </summary>
    private const string Refine = Main + "Com_PetRefinement/";

    /// <summary>
    /// The fixture instance this class last logged in with; static because the fixture outlives
    /// each test-class instance, so login runs once per game rather than once per test.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    /// <summary>
    /// Trace of that login, kept for the test that checks the order of the messages following the
    /// character login.
    /// </summary>
    private static List<string> s_LoginTrace;
    private readonly TestHost.Game m_Game;

    public P06PetScreenTests(TestHost.Game game)
    {
        m_Game = game;
        // Reference comparison: a different Game instance triggers a fresh login and replaces the
        // stored trace.
        if (s_LoggedIn != game)
        {
            s_LoginTrace = game.LogIn();
            s_LoggedIn = game;
        }
    }

    /// <summary>
    /// Plays the commands on the pet screen (opened from the sidebar's pet head) until a trace line holds `until`, then
    /// closes the screen.
    /// </summary>
    private List<string> onPetScreen(string until, params string[] commands)
    {
        // Wraps the text in a predicate, so the run stops at the first trace line that contains
        // it.
        return onPetScreen(t => t.Any(l => l.Contains(until)), commands);
    }

    private List<string> onPetScreen(Func<List<string>, bool> until, params string[] commands)
    {
        // Every run starts by clicking the sidebar's pet head and waiting for the screen title, so
        // the given commands always act on an open pet screen.
        var all = new List<string> { "click UIRoot/PlayerSidebarPanel/Com_PetHead", "waitfor screen> " + Main + "Txt_Title | 宠物" };
        all.AddRange(commands);
        // The trace returned holds this run only and ends once until holds over it; the limit
        // passed is 20 here, against 5 for the close below.
        List<string> trace = m_Game.Do(until, 20, all.ToArray());
        // Closes in a separate Do whose predicate is true at once, so its trace is dropped and the
        // next test starts without the pet screen open.
        m_Game.Do(t => true, 5, "click " + Main + "Btn_Close");
        return trace;
    }

    [Fact]
    public void PetScreenShowsTheCharactersPetsFromTheSidebarHead()
    {
        // Stops once the attribute page shows the selected pet's level as 5级, by which time the
        // pet list has been filled.
        List<string> trace = onPetScreen("screen> " + Main + "Com_PetAttribute/Txt_Level | 5级");

        // Reads the stored login trace because the pets arrive during login and not during this
        // run; the check holds whichever test happened to log in first.
        TestHost.InOrder(s_LoginTrace,                                   // the pets and the bond state come after the character
            "game 13800000001-1 <- LSSPROTO_CHARLOGIN_FUNC",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC",
            "game 13800000001-1 -> LSSPROTO_PET_TECH_FUNC",
            "game 13800000001-1 -> LSSPROTO_PETBOND_FUNC");
        Assert.Contains("screen> " + Main + "Com_PetSelect/Com_PetListTog1/Txt_Name | 乌力", trace);   // the seed pets by slot
        Assert.Contains("screen> " + Main + "Com_PetSelect/Com_PetListTog2/Txt_Name | 哥布林", trace);
        Assert.Contains("screen> " + Main + "Com_PetSelect/Com_PetListTog3/Txt_Name | 石像人", trace);
        Assert.Contains("screen> " + Main + "Txt_Status | 战斗", trace);                            // the fighting one is shown first
        // The fourth slot's level is read from the head button inside its toggle, not from the
        // attribute page.
        Assert.Contains("screen> " + Main + "Com_PetSelect/Com_PetListTog4/PetHeadButton/Txt_Level | 2", trace);
        Assert.Contains("screen> UIRoot/PlayerSidebarPanel/Com_PetHead/Txt_Level | 5", trace);   // the fighting pet on the sidebar
    }

    [Fact]
    public void RenameStatusAndFreePointsComeBackChangedFromTheServer()
    {
        const string Bp = "UIRoot/PetBpPanel/";
        // Ends when the attack text carries a green (+1), the single point put on Str. In order:
        // rename the first pet, put the second on standby, then go back to the first and spend 3
        // of its 5 free points (two on Vital, one on Str), which leaves 2.
        List<string> trace = onPetScreen(t => t.Any(l => l.StartsWith("screen> " + Main + "Com_PetAttribute/Txt_Atk | ") && l.EndsWith("<color=#0CB008>(+1)</color>")),
            "type " + Main + "ITxt_Name 小乌",
            "click " + Main + "Btn_Rename",
            "waitfor screen> " + Main + "Txt_Name | 小乌",
            "click " + Main + "Com_PetSelect/Com_PetListTog2",
            "click " + Main + "Btn_Standby",
            "waitfor screen> " + Main + "Txt_Status | 待命",
            "click " + Main + "Com_PetSelect/Com_PetListTog1",
            "click " + Main + "Btn_Bp",
            "waitfor screen> " + Bp + "Com_NumText/Txt_Num | 5",
            "click " + Bp + "Com_Vital/Com_PanelBar/Btn_Add",
            "click " + Bp + "Com_Vital/Com_PanelBar/Btn_Add",
            "click " + Bp + "Com_Str/Com_PanelBar/Btn_Add",
            "click " + Bp + "Btn_Submit",
            "waitfor screen> " + Bp + "Com_NumText/Txt_Num | 2",
            "click " + Bp + "Btn_Close");

        // Each screen line must come after its request, so the values checked are the ones shown
        // after the server answered.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_CHANGE_PET_NAME_FUNC",
            "screen> " + Main + "Txt_Name | 小乌",                      // FreeName, pushed back
            "game 13800000001-1 <- LSSPROTO_OPERATION_PET_FUNC",
            "screen> " + Main + "Txt_Status | 待命",
            "game 13800000001-1 <- LSSPROTO_PET_POINT_FUNC",
            "screen> " + Bp + "Com_NumText/Txt_Num | 2");             // 5 free points, 3 spent
        // The two points on Vital show as a green (+2) beside the Vital text.
        Assert.Contains(trace, l => l.StartsWith("screen> " + Main + "Com_PetAttribute/Txt_Vital | ") && l.EndsWith("<color=#0CB008>(+2)</color>"));
    }

    [Fact]
    public void AnEmptyNameIsRefusedBeforeAnythingIsSent()
    {
        // No 'type' command comes before the click, so the name field holds whatever the screen
        // opens with; the run ends on the client's tip asking for a name.
        List<string> trace = onPetScreen("[Tip] 请输入宠物名字", "click " + Main + "Btn_Rename");

        // The refusal happens on the client: no rename request reaches the server.
        Assert.DoesNotContain("game 13800000001-1 <- LSSPROTO_CHANGE_PET_NAME_FUNC", trace);
    }

    [Fact]
    public void ASkillDraggedOntoAnotherChangesPlacesWithIt()
    {
        const string Skills = Main + "Com_PetSkill/";
        // Opens the skill tab, waits until the third slot shows 防御, then drags the second slot's
        // skill; the run ends when 攻击 has moved into the third slot.
        List<string> trace = onPetScreen("screen> " + Skills + "Com_Skill3/Txt_Name | 攻击",
            "click " + Main + "Tog_Skill",
            "waitfor screen> " + Skills + "Com_Skill3/Txt_Name | 防御",
            "drag " + Skills + "Com_Skill2 -120 -120");                                 // 攻击 onto the next slot, 防御

        // The swap is sent as a PET_POINT request, and the server answers with the skill list
        // before the second slot shows 防御.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_PET_POINT_FUNC",                             // 宠物技能换位
            "game 13800000001-1 -> LSSPROTO_PET_TECH_FUNC",
            "screen> " + Skills + "Com_Skill2/Txt_Name | 防御");
    }

    [Fact]
    public void ASkillDroppedBesideTheSlotsChangesNothing()
    {
        const string Skills = Main + "Com_PetSkill/";
        // Waits for an '== end ==' line; the 'wait 1' and 'screen' steps come after the third
        // drag, so a request from that drag would have a second to appear before the count.
        List<string> trace = onPetScreen("== end ==",
            "click " + Main + "Tog_Skill",
            "waitfor screen> " + Skills + "Com_Skill3/Txt_Name",
            "drag " + Skills + "Com_Skill2 -120 -120",                                   // two swaps: the order as it was
            "waitfor game 13800000001-1 -> LSSPROTO_PET_TECH_FUNC",
            "drag " + Skills + "Com_Skill2 -120 -120",
            "waitfor game 13800000001-1 -> LSSPROTO_PET_TECH_FUNC",
            "drag " + Skills + "Com_Skill1 60 -240",                                     // onto the panel's buttons
            "wait 1",
            "screen");

        // Exactly two swap requests come from the two drags onto the next slot, and the drop at
        // 60,-240 onto the panel's buttons sends none. Swapping twice leaves the skill order as
        // the other tests expect it.
        Assert.Equal(2, trace.Count(l => l == "game 13800000001-1 <- LSSPROTO_PET_POINT_FUNC"));
    }

    [Fact]
    public void InfoWindowShowsAttributesSkillsEquipmentAndTheRaceChart()
    {
        // Selects the fourth pet, opens its info window, goes to tab 3, then opens the race chart;
        // the run ends on the chart's first restraint. The script closes both windows itself
        // before onPetScreen closes the main screen.
        List<string> trace = onPetScreen("screen> UIRoot/RacePanel/Btn_Restrain1/Text | 不死系",
            "click " + Main + "Com_PetSelect/Com_PetListTog4",
            "click " + Main + "Btn_Info",
            "waitfor screen> " + Info + "Com_PetAttribute/Txt_Level | 2级",
            "click " + Info + "Tog_Tab_3",
            "waitfor screen> " + Info + "Com_PetSkill/Txt_Num",
            "click " + Info + "Com_Race",
            "waitfor screen> UIRoot/RacePanel/Btn_Self/Text | 龙系",
            "click UIRoot/RacePanel/Btn_Close",
            "click " + Info + "Btn_Close");

        Assert.Contains("screen> " + Info + "Txt_PetName | 乌力", trace);
        Assert.Contains("screen> " + Info + "Com_PetAttribute/Txt_Atk | 25", trace);
        Assert.Contains("screen> " + Info + "Com_GostEquip/Txt_Name | 未配置", trace);    // no equipment on this one
        Assert.Contains("screen> " + Info + "Com_PetSkill/Com_Skill1/Txt_Name | 攻击", trace);
        Assert.Contains("screen> " + Info + "Com_PetSkill/Txt_Num | 1/3", trace);         // one of three skill slots used
        Assert.Contains("screen> UIRoot/RacePanel/Txt_Type | 宠物种族", trace);
        Assert.Contains("screen> UIRoot/RacePanel/Btn_BeRestrain1/Text | 人形系", trace); // pet_tbracerelationshipconfig
    }

    [Fact]
    public void EquipmentIsTakenOffIntoTheBagAndPutOnFromIt()
    {
        const string Pick = "UIRoot/ChoseItemPanel/Obj_Main/";
        // Ends after two PET_EQUIP requests, once the last equipment name shown reads 灵装护符. The
        // count is checked first, so Last, which throws when nothing matches, runs only after the
        // info window has shown its equipment line. Between the steps the info window is closed
        // and reopened so that it shows the pushed pet data.
        List<string> trace = onPetScreen(t => t.Count(l => l.EndsWith("<- LSSPROTO_PET_EQUIP_FUNC")) == 2
                && t.Last(l => l.StartsWith("screen> " + Info + "Com_GostEquip/Txt_Name")).EndsWith("灵装护符"),
            "click " + Main + "Btn_Info",
            "waitfor screen> " + Info + "Com_GostEquip/Txt_Name | 灵装护符",
            "click " + Info + "Com_GostEquip",
            "waitfor screen> UIRoot/MessageBoxPanel/Txt_ContentClient | 是否要卸下灵装护符?",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "waitfor game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC",
            "wait 0.3",                                                          // the push reaches the client
            "click " + Info + "Btn_Close",
            "click " + Main + "Btn_Info",
            "waitfor screen> " + Info + "Com_GostEquip/Txt_Name | 未配置",
            "click " + Info + "Com_GostEquip",                                   // empty: the bag's spirit gear to pick
            "waitfor screen> " + Pick + "URollv_ItemScroll/Viewport/Content/Com_ChoseItem(Clone)/Txt_Name | 灵装护符",
            "click " + Pick + "URollv_ItemScroll/Viewport/Content/Com_ChoseItem(Clone)",
            "click " + Pick + "Btn_Sure",
            "waitfor game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC",
            "wait 0.3",                                                          // the push reaches the client
            "click " + Info + "Btn_Close",
            "click " + Main + "Btn_Info");
        // The script ends with the info window reopened, and onPetScreen closes only the main
        // screen, so the info window is closed here.
        m_Game.Do(t => true, 5, "click " + Info + "Btn_Close");

        // Each change is a PET_EQUIP request followed by an item push, and the window's text
        // changes only after that push.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_PET_EQUIP_FUNC", "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",   // taken off into the bag
            "screen> " + Info + "Com_GostEquip/Txt_Name | 未配置",
            "game 13800000001-1 <- LSSPROTO_PET_EQUIP_FUNC", "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",   // put on from it
            "screen> " + Info + "Com_GostEquip/Txt_Name | 灵装护符");
    }

    [Fact]
    public void RefinementRollsNewBaseValuesForCrystalAndTakesThem()
    {
        // Prefix of the grade shown for the current values; after the replace it must equal the
        // remembered roll.
        const string Before = "screen> " + Refine + "Com_RefinementBeforeBg/Txt_TotalGears | ";
        // Ends after the second PET_RESET request (the replace), once the current grade shows the
        // roll that RememberRoll wrote. roll(t) is null before then, but the count check comes
        // first and is only met after the 'call' step has run.
        List<string> trace = onPetScreen(t => t.Count(l => l.Contains("<- LSSPROTO_PET_RESET_FUNC")) == 2 && t.Contains(Before + roll(t)),
            "click " + Main + "Tog_Refinement",
            "waitfor screen> " + Refine + "Com_Money/Txt_Money | <color=#008000>20</color>",
            "click " + Refine + "Btn_Refinement",
            "waitfor screen> UIRoot/PetResetConfirmPanel/Txt_Content | 是否消耗20魔晶洗练宠物【乌力】？",
            "click UIRoot/PetResetConfirmPanel/Btn_Confirm",
            "waitfor screen> " + Refine + "Com_RefinementAfterBg/Txt_LuckValue | 1",
            "wait 1",                                                          // the roll's bars fill, then the buttons come back
            "call P06PetScreenTests.RememberRoll",
            "click " + Refine + "Btn_Replace",
            "waitfor game 13800000001-1 -> LSSPROTO_PET_RESET_FUNC");

        // The first reset pays, shown by a player push, and rolls; the second takes the roll, so
        // the last line is compared with the remembered grade.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_PET_RESET_FUNC",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",             // the crystal paid
            "screen> " + Refine + "Com_RefinementAfterBg/Txt_LuckValue | 1",
            "game 13800000001-1 <- LSSPROTO_PET_RESET_FUNC",
            Before + roll(trace));                                             // the roll taken
    }

    /// <summary>Writes the rolled grade ("now/total" after the roll's bars) into the trace as "roll> ...".</summary>
    private static void RememberRoll(List<string> trace)
    {
        const string After = "screen> " + Refine + "Com_RefinementAfterBg/Txt_TotalGears | ";
        // Takes the last after-roll grade line and strips its prefix; Last throws if no such line
        // exists yet.
        Console.WriteLine("roll> " + trace.Last(l => l.StartsWith(After)).Substring(After.Length));
    }

    private static string roll(List<string> trace)
    {
        // Returns the text after 'roll> ' (6 characters) on the latest such line, so 'roll> 3/5'
        // gives '3/5'; it returns null when none has been written, because ?. skips Substring.
        return trace.LastOrDefault(l => l.StartsWith("roll> "))?.Substring(6);
    }

    [Fact]
    public void EncyclopediaListsTheTribesAndWalksToTheCapturePlace()
    {
        // Calls Do directly instead of onPetScreen: Btn_Go closes the pet screen and the character
        // walks, so there is no close button to click. The run ends when the map shows coordinate
        // 56,50.
        List<string> trace = m_Game.Do(t => t.Contains("screen> UIRoot/MapSidebarPanel/Txt_Coordinate | 56,50"), 20,
            "click UIRoot/PlayerSidebarPanel/Com_PetHead",
            "waitfor screen> " + Main + "Txt_Title | 宠物",
            "click " + Main + "Tog_Book",
            "waitfor screen> " + Main + "Com_PetBook/Txt_RefreshPrice | 5万",
            "click " + Main + "Com_PetBook/Btn_Go");

        const string Page = "screen> " + Main + "Com_PetBook/URollv_PetTypeList/Viewport/Content/Com_PetBookPage(Clone)/";
        Assert.Contains(Page + "Com_DropDownButton/Txt_Text | 人形系", trace);          // tribes with pets in the book
        Assert.Contains(Page + "Com_DropDownButton/Txt_Text | 龙系", trace);
        Assert.Contains("game 13800000001-1 -> LSSPROTO_PETBOOK_FUNC", trace);
        Assert.Contains("screen> " + Main + "Com_PetBook/Txt_PetName | 石像人", trace);   // the tribe's first kind
        Assert.Contains("screen> " + Main + "Com_PetBook/Txt_GetDescribe | 新手村东", trace);   // where it is caught
        // Skips to the first line showing 56,50 and requires that no pet screen line comes after
        // it.
        Assert.DoesNotContain(trace.SkipWhile(l => !l.Contains("Txt_Coordinate | 56,50")), l => l.StartsWith("screen> " + Main)); // closed to walk
    }
}
