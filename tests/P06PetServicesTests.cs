/*
 * Exercises the mercenary panel and the pet services on one logged-in TestHost.Game by playing UI
 * commands and checking the trace of screen text, tips and protocol lines. The constructor logs in
 * once per game fixture, keyed by the static s_LoggedIn, since xUnit creates a new instance for
 * each test. play runs a script until a trace line contains a given text, and close clicks a
 * panel's button and waits for the toolbar. atKeeper supplies the opening steps at the pet keeper,
 * which the learn, release and mutation tests put in front of their own steps. Two tests run a
 * static method in the middle of a script through a 'call' command, and one empties the server
 * world's mercenary list for the length of its run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Pets and mercenaries, played on one logged-in game against the game server stand-in: the
/// mercenaries from the toolbar; pet bond, pet sacrifice and the breeding lab from the map sidebar; the pet keeper's
/// skill window, release with its code and mutation, each opened by the window the stand-in sends.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P06PetServicesTests : IClassFixture<TestHost.Game>
{
    /// <summary>
    /// The window the keeper NPC opens, holding its name and the numbered service buttons.
    /// </summary>
    private const string Keeper = "UIRoot/UI_WindowsMessage/";
    /// <summary>
    /// Pet picker used by the altar, release and mutation flows; its toggles are numbered by slot.
    /// </summary>
    private const string Select = "UIRoot/PetSelectPanel/";

    /// <summary>
    /// The fixture last logged in with; static because each test gets a new instance while the game
    /// fixture is shared.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P06PetServicesTests(TestHost.Game game)
    {
        m_Game = game;
        // A new fixture instance gets its own login.
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    /// <summary>Plays the commands until a trace line holds `until`.</summary>
    private List<string> play(string until, params string[] commands)
    {
        // Returns only this run's trace, which stops at the first line containing until; scripts
        // that open panels close them separately.
        return m_Game.Do(t => t.Any(l => l.Contains(until)), 20, commands);
    }

    /// <summary>Closes the panel by its button and waits for the main screen's toolbar to come back.</summary>
    private void close(string button)
    {
        // Waits for any toolbar screen line as the sign that the main screen is back; the trace of
        // this step is discarded.
        m_Game.Do(t => t.Any(l => l.StartsWith("screen> UIRoot/ToolbarPanel/")), 5, "click " + button);
    }

    /// <summary>The pet keeper's window, then its service of that button (1 learn, 2 forget, 3 release, 4 mutation).</summary>
    private static string[] atKeeper(int service)
    {
        // an NPC takes one tap in ten frames
        return new[] { "wait 0.3", "click Entities/宠物管理员", "waitfor screen> " + Keeper + "Txt_Name | 宠物管理员", "click " + Keeper + "Btn_Commond" + service };
    }

    [Fact]
    public void MercenaryScreenShowsTheCompanionsAndSendsOneToFight()
    {
        const string Merc = "UIRoot/mercenaryPanel/";
        // Opens the panel, waits for the first companion's name and sends it out; the run ends
        // when the button turns to 休 息.
        List<string> trace = play("screen> " + Merc + "Btn_StatusButton/Text | 休 息",
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Mercenary",
            "waitfor screen> " + Merc + "Txt_PlayerName | 佣兵剑士",
            "click " + Merc + "Btn_StatusButton");
        // Closed outside the run, so the assertions below see only play's trace.
        close(Merc + "Btn_Close");

        // Prefix for each portrait in the left list; the clones share one path, so only the names
        // tell them apart.
        const string Head = "screen> " + Merc + "URollv_LeftScrollView/Viewport/Content/Com_PlayerHeadToggle(Clone)/Txt_PlayerName | ";
        Assert.Contains(Head + "佣兵剑士", trace);                                  // the portraits
        Assert.Contains(Head + "佣兵法师", trace);
        Assert.Contains("screen> " + Merc + "Txt_AttackValue | 150", trace);         // the first one's sheet
        Assert.Contains("screen> " + Merc + "URollv_SkillItemScrollView/Viewport/Content/Com_SkillTemplate(Clone)/Txt_Name | 攻击", trace);
        // The button text changes only after the ACCOMPANY request.
        TestHost.InOrder(trace, "screen> " + Merc + "Btn_StatusButton/Text | 出 战", "game 13800000001-1 <- LSSPROTO_ACCOMPANY_FUNC",
            "screen> " + Merc + "Btn_StatusButton/Text | 休 息");                   // fighting now: the button rests it
    }

    [Fact]
    public void MercenaryScreenOpensWithoutCompanions()
    {
        const string Merc = "UIRoot/mercenaryPanel/";
        // The world's live list for this role's character, changed in place so the server holds no
        // companions during the run.
        List<GameServer.Mercenary> mercenaries = TestHost.World.FindRole("13800000001-1").Character.Mercenaries;
        List<GameServer.Mercenary> kept;
        // TestHost.World is locked while the list is copied and cleared, and locked again while it
        // is restored.
        lock (TestHost.World)
        {
            kept = new List<GameServer.Mercenary>(mercenaries);
            mercenaries.Clear();
        }
        List<string> trace;
        // The finally block restores the companions even if play throws, so the other mercenary
        // test still finds them.
        try
        {
            trace = play("screen> " + Merc + "Txt_Title", "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Mercenary");
        }
        finally
        {
            lock (TestHost.World)
            {
                mercenaries.AddRange(kept);
            }
        }
        // Closed after the list is restored.
        close(Merc + "Btn_Close");

        Assert.Contains("screen> " + Merc + "Txt_Title | 佣 兵", trace);
        // With an empty list, the panel must open without any exception line in the trace.
        Assert.DoesNotContain(trace, l => l.StartsWith("[Exception]"));
    }

    [Fact]
    public void BondTakesAFullGradePetAndGivesItsBonuses()
    {
        const string Bond = "UIRoot/PetSolderPanel/";
        // Opens the bond panel, picks the first listed pet 石像人 and submits it; the run ends when
        // attribute cell Cell15 shows +5.
        List<string> trace = play("screen> " + Bond + "GRoll_RoleAttr/Viewport/Content/Cell15/Txt_Value | +5",
            "click UIRoot/MapSidebarPanel/Btn_PetSolder",
            "waitfor screen> " + Bond + "GRoll_PetScrollView/Viewport/Content/Cell0/Txt_Name | 石像人",
            "click " + Bond + "GRoll_PetScrollView/Viewport/Content/Cell0/Btn_Click",
            "waitfor screen> " + Bond + "Obj_SunmitWin/Btn_SuccessSubmit/Text | 提 交",
            "click " + Bond + "Obj_SunmitWin/Btn_SuccessSubmit");
        close(Bond + "Btn_Close");

        // The type tab, the seed's bond values and the bond names are checked among all lines of
        // the run, so their order is not checked.
        Assert.Contains("screen> " + Bond + "Rollv_TypeScrollView/Viewport/Content/Tog_PetType(Clone)/Txt_Name | 人形系", trace);
        Assert.Contains("screen> " + Bond + "GRoll_RoleAttr/Viewport/Content/Cell0/Txt_Value | +20", trace);   // the seed's bond: HP +20
        Assert.Contains("screen> " + Bond + "GRoll_PetSolder/Viewport/Content/Cell0/Txt_Name | 龙之守护", trace);
        Assert.Contains("screen> " + Bond + "Obj_SunmitWin/Rollv_SolderValue/Viewport/Content/Com_TipSolserRoleAttr(Clone)/Txt_Name | 精神：", trace);
        TestHost.InOrder(trace, "game 13800000001-1 <- LSSPROTO_PETBOND_FUNC", "game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC",
            "screen> " + Bond + "GRoll_RoleAttr/Viewport/Content/Cell15/Txt_Value | +5");                   // the submitted pet's magic +5
    }

    [Fact]
    public void SacrificeFillsTheLastNodeAndTheAltarGivesAPet()
    {
        const string Altar = "UIRoot/MonsterSacrificePanel/";
        // Opens the altar, picks node Com_MonsterHead17, confirms 哥布林, picks it in the picker's
        // second slot and submits. After the sacrifice push, Btn_Open asks for the altar's pet,
        // and the run ends on the notice naming 石像人.
        List<string> trace = play("screen> " + Altar + "Obj_Notice/Txt_NoticeMsg | 恭喜您获得：<color=#ff0000>石像人</color>",
            "click UIRoot/MapSidebarPanel/Btn_MonsterSacrifice",
            "waitfor screen> UIRoot/MonsterSacrificePanel/Currency/Txt_Gold",
            "click " + Altar + "Com_MonsterHead17/Btn_PetHead",
            "waitfor screen> " + Altar + "Obj_Confire/Txt_PetName | 哥布林",
            "click " + Altar + "Obj_Confire/Btn_Submit",
            "waitfor screen> " + Select + "URollv_Pet/Com_PetListTog2/Txt_Name | 哥布林",
            "click " + Select + "URollv_Pet/Com_PetListTog2",
            "click " + Select + "Btn_Submit",
            "waitfor game 13800000001-1 -> LSSPROTO_PET_SACRIFICE",
            "click " + Altar + "Btn_Open");
        // The notice is dismissed before the panel's close button is clicked.
        m_Game.Do(t => true, 5, "click " + Altar + "Obj_Notice/Btn_Sure");
        close(Altar + "Btn_Close");

        // Two rounds of request, pet push and answer: first the node is filled, then the altar is
        // opened.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_PET_SACRIFICE",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC",          // the goblin given to the 18th node
            "game 13800000001-1 -> LSSPROTO_PET_SACRIFICE",
            "game 13800000001-1 <- LSSPROTO_PET_SACRIFICE",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC",          // every node given: the altar's pet
            "game 13800000001-1 -> LSSPROTO_PET_SACRIFICE");
    }

    [Fact]
    public void BreedingLabFeedsBagItemsAndHatchesAPet()
    {
        const string Lab = "UIRoot/InstitutePanel/";
        // Feeds items until the bar is full, then hatches, and the run ends at the pet push. One
        // bread gives the 20/100 shown after feeding, cultivating brings the bar to 100/100, and
        // after hatching it reads 0/100 again.
        List<string> trace = play("game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC",
            "click UIRoot/MapSidebarPanel/Btn_MonsterBreed",
            "waitfor screen> " + Lab + "Com_Item1/Txt_Num | <color=#04ed1a>3/1</color>",
            "click " + Lab + "Com_Item1",
            "waitfor screen> " + Lab + "Txt_Value | 当前值：<color=#CCCC00>20/100</color>",
            "click " + Lab + "Btn_Cultivate",
            "waitfor screen> " + Lab + "Txt_Value | 当前值：<color=#CCCC00>100/100</color>",
            "click " + Lab + "Btn_GetPet",
            "waitfor game 13800000001-1 -> LSSPROTO_MONSTER_BREED_FUNC",
            "waitfor screen> " + Lab + "Txt_Value | 当前值：<color=#CCCC00>0/100</color>");
        close(Lab + "Btn_Close");

        Assert.Contains("screen> " + Lab + "Com_Item1/Txt_Num | <color=#04ed1a>2/1</color>", trace);   // one bread fed for 20
        Assert.Contains("screen> " + Lab + "Com_Item2/Txt_Num | <color=#04ed1a>12/1</color>", trace);  // then the rest: 2 bread, 8 ore
        // An item push comes before the hatch request, then the pet push, then the bar back at
        // 0/100.
        TestHost.InOrder(trace, "game 13800000001-1 -> LSSPROTO_ITEM_FUNC", "game 13800000001-1 <- LSSPROTO_MONSTER_BREED_FUNC",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC", "screen> " + Lab + "Txt_Value | 当前值：<color=#CCCC00>0/100</color>");
    }

    [Fact]
    public void TheLabAndTheAltarRefuseToGiveAPetBeforeTheyAreFull()
    {
        // Asks the lab for its pet before its bar is full; the run ends on the server's tooltip.
        List<string> trace = play("game 13800000001-1 -> LSSPROTO_TOOLTIP_FUNC",
            "click UIRoot/MapSidebarPanel/Btn_MonsterBreed",
            "waitfor screen> UIRoot/InstitutePanel/Txt_Title | 魔物研究所",
            "click UIRoot/InstitutePanel/Btn_GetPet",
            "waitfor game 13800000001-1 -> LSSPROTO_TOOLTIP_FUNC");
        // Each panel is closed before the next one is opened from the map sidebar.
        close("UIRoot/InstitutePanel/Btn_Close");
        // Appends the altar run so that one InOrder covers both refusals.
        trace.AddRange(play("game 13800000001-1 -> LSSPROTO_TOOLTIP_FUNC",
            "click UIRoot/MapSidebarPanel/Btn_MonsterSacrifice",
            "waitfor screen> UIRoot/MonsterSacrificePanel/Currency/Txt_Gold",
            "click UIRoot/MonsterSacrificePanel/Btn_Open"));
        close("UIRoot/MonsterSacrificePanel/Btn_Close");

        // These patterns leave out the role prefix, and each service expects two requests before
        // its tooltip.
        TestHost.InOrder(trace, "<- LSSPROTO_MONSTER_BREED_FUNC", "<- LSSPROTO_MONSTER_BREED_FUNC", "-> LSSPROTO_TOOLTIP_FUNC",
            "<- LSSPROTO_PET_SACRIFICE", "<- LSSPROTO_PET_SACRIFICE", "-> LSSPROTO_TOOLTIP_FUNC");
        Assert.DoesNotContain("game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC", trace);   // no pet given
    }

    [Fact]
    public void PetKeeperTeachesASkillForGold()
    {
        const string Learn = "UIRoot/PetLearnSkillPanel/";
        const string Slots = Learn + "Obj_right/URollv_SkillList/Viewport/Content/Com_Skill(Clone)";
        // Opens the keeper's learn service, picks the first pet, takes its first slot and learns
        // the listed skill for 100; the run ends when that slot shows 撕咬. The keeper steps and
        // these steps are joined into one array for play's params.
        List<string> trace = play("screen> " + Slots + "/Txt_Name | 撕咬", atKeeper(1).Concat(new[] {
            "waitfor screen> " + Learn + "Txt_Title | 学习宠物技能",
            "click " + Learn + "Com_Pet1",
            "waitfor screen> " + Slots + "/Txt_Name | 攻击",
            "click " + Slots,                                                  // the first slot, empty
            "click " + Learn + "Obj_right/Btn_GoToLearn",
            "waitfor screen> " + Learn + "Obj_LearnPage/URollv_CanLearnSkillList/Viewport/Content/Com_LearnSkillList(Clone)/Txt_Price | 魔币100",
            "click " + Learn + "Obj_LearnPage/URollv_CanLearnSkillList/Viewport/Content/Com_LearnSkillList(Clone)",
            "click " + Learn + "Obj_LearnPage/Btn_LearnSure" }).ToArray());
        close(Learn + "Btn_Close");

        Assert.Contains("screen> " + Learn + "Obj_LearnPage/URollv_CanLearnSkillList/Viewport/Content/Com_LearnSkillList(Clone)/Txt_Price | 魔币100", trace);
        // The request comes first, then the gold taken (a player push), then the pet's skills,
        // then the slot text.
        TestHost.InOrder(trace, "game 13800000001-1 <- LSSPROTO_SKILL_FUNC", "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "game 13800000001-1 -> LSSPROTO_PET_TECH_FUNC", "screen> " + Slots + "/Txt_Name | 撕咬");   // paid, then in the slot
    }

    [Fact]
    public void ReleaseTakesTheTypedCodeAndPaysGold()
    {
        const string Release = "UIRoot/PetRecyclePanel/";
        // Release from the keeper: picks 乌力 in the fourth slot, types the wrong code 0, waits for
        // the error tip, types the shown code through 'call' and confirms. The run ends at the
        // player push that pays the gold.
        List<string> trace = play("game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC", atKeeper(3).Concat(new[] {
            "waitfor screen> " + Select + "URollv_Pet/Com_PetListTog4/Txt_Name | 乌力",
            "click " + Select + "URollv_Pet/Com_PetListTog4",
            "click " + Select + "Btn_Submit",
            "waitfor screen> " + Release + "Tran_Reward/Com_Item(Clone)/Txt_Num | 100",
            "type " + Release + "ITxt_Code 0",
            "click " + Release + "Btn_Confirm",                                 // a wrong code
            "waitfor [Tip] 确认码错误，请重新输入！",
            "call P06PetServicesTests.TypeTheCode",
            "click " + Release + "Btn_Confirm" }).ToArray());

        Assert.DoesNotContain(trace, l => l.StartsWith("screen> " + Select + "URollv_Pet/Com_PetListTog1/"));   // the fighting pet is not offered
        Assert.Contains("screen> " + Release + "Txt_Name | 乌力", trace);
        // The wrong code is refused on the client before any request is sent: the tip comes before
        // the one release request.
        TestHost.InOrder(trace, "[Tip] 确认码错误", "game 13800000001-1 <- LSSPROTO_CODE_PET_WINDOWS_FUNC",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC", "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC");   // released, 50 gold a level
    }

    /// <summary>Types the code that the release window shows.</summary>
    private static void TypeTheCode(List<string> trace)
    {
        // Takes the latest prompt line, and the next line uses everything after its last
        // full-width colon '：' as the code; Last throws if no prompt has been shown.
        string code = trace.Last(l => l.Contains("请在下方输入框中输入您的确认码："));
        // Sends the command straight to the game from inside the 'call' step, before the script's
        // next click.
        TestHost.Command("type UIRoot/PetRecyclePanel/ITxt_Code " + code.Substring(code.LastIndexOf('：') + 1));
    }

    [Fact]
    public void MutationRollsThePetsAdvancedStatsOnce()
    {
        // Mutates the preselected first pet and waits for its push, then visits the keeper again.
        // Slot 1 is no longer listed, so the script waits on slot 2, yet submitting with slot 1
        // still chosen draws the refusing tooltip that ends the run.
        List<string> trace = play("game 13800000001-1 -> LSSPROTO_TOOLTIP_FUNC", atKeeper(4).Concat(new[] {
            "waitfor screen> " + Select + "URollv_Pet/Com_PetListTog1/Txt_Name | 乌力",
            "click " + Select + "Btn_Submit",
            "waitfor game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC" }).Concat(atKeeper(4)).Concat(new[] {
            "waitfor screen> " + Select + "URollv_Pet/Com_PetListTog2/Txt_Name",
            "click " + Select + "Btn_Submit" }).ToArray());                      // the first slot stays chosen though not offered

        TestHost.InOrder(trace,
            "game 13800000001-1 -> LSSPROTO_PET_Mutation_FUNC",        // the pets to mutate
            "game 13800000001-1 <- LSSPROTO_PET_Mutation_FUNC",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PET_FUNC",
            "game 13800000001-1 -> LSSPROTO_PET_Mutation_FUNC",        // the new advanced stats
            "game 13800000001-1 -> LSSPROTO_PET_Mutation_FUNC",        // the list again: the mutated one is left out
            "game 13800000001-1 -> LSSPROTO_TOOLTIP_FUNC");            // so taking it anyway is refused
        // The first visit did list 乌力 in slot 1.
        Assert.Contains("screen> " + Select + "URollv_Pet/Com_PetListTog1/Txt_Name | 乌力", trace);
    }
}
