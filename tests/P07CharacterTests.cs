using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The character, played on one logged-in game against the game server stand-in: the character
/// info window with its BP points, schemes, elements, job storage and renaming; skills and techs, where they are taught
/// and learning or forgetting them at an NPC with the skill tooltip; titles and cosmetics, the change of look; the HUD's
/// buffs and card time with the buff list; the HP/MP pool; vigor; the beginner stage. Each test reads the values it
/// changes before it changes them, so that the tests hold in any order.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P07CharacterTests : IClassFixture<TestHost.Game>
{
    /// <summary>
    /// UI path prefixes that commands and screen lines share; a screen line is "screen&gt; " or a
    /// bare path, then " | " and the shown text.
    /// </summary>
    private const string Info = "UIRoot/RoleInfoPanel/";
    private const string Role = Info + "Com_RolePanel/";
    private const string Bp = Role + "Obj_BpPointWin/";
    private const string Skills = Info + "Com_SkillPanel/";
    private const string Effects = Info + "Com_EffectsPanel/";
    private const string Learn = "UIRoot/PlayerLearnSkillPanel/";
    /// <summary>
    /// Path of the cloned rows of the learn list. Commands add ":n" to pick one clone, and asserts
    /// add "/child" to reach inside one.
    /// </summary>
    private const string Rows = Learn + "URollv_SkillList/Viewport/Content/Com_LearnSkillList(Clone)";
    private const string Pool = "UIRoot/hpMpPoolPanel/";
    private const string Add = "UIRoot/HpMpAddPanel/";
    private const string Rename = "UIRoot/ChangeNamePanel/";

    /// <summary>
    /// Static because xUnit makes a new instance for each test while the fixture is shared, so the
    /// login runs once for each fixture and not once for each test.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P07CharacterTests(TestHost.Game game)
    {
        m_Game = game;
        // A different fixture means a fresh game that has not logged in yet.
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void BpPointsAddedAndTakenBackAreConfirmedIntoTheAttributes()
    {
        // Three screen prints: before any change, with the points pending, and after the server's
        // reply.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 3, 15,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Obj_PrimaryAttr/Txt_Vital",
            "click " + Role + "Btn_BP",
            "waitfor screen> " + Bp + "Com_Scheme1",
            "screen",
            "click " + Bp + "Com_AddHP/Btn_add",
            "click " + Bp + "Com_AddHP/Btn_add",
            "click " + Bp + "Com_AddHP/Btn_cut",
            "click " + Bp + "Com_AddATK/Btn_add",
            "screen",
            "click " + Bp + "Btn_ConfirmBtn",
            "waitfor -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "wait 0.2",
            "screen",
            "click " + Info + "Btn_Close");

        // Print 0 holds the values before any point is added.
        int vital = number(trace, 0, Role + "Obj_PrimaryAttr/Txt_Vital"), str = number(trace, 0, Role + "Obj_PrimaryAttr/Txt_Str");
        int points = number(trace, 0, Bp + "Txt_RemainingPoints"), maxHp = number(trace, 0, Bp + "Com_InfoHp/Txt_Value");
        // Two adds and one cut on HP leave one point pending, shown in the colour markup.
        Assert.Equal("<color=#EC630E>+1</color>", shown(trace, 1, Bp + "Com_AddHP/Txt_AddText"));   // two added, one taken back
        // One HP point and one ATK point are pending, so the remaining count drops by 2 before
        // confirming.
        Assert.Equal((points - 2).ToString(), shown(trace, 1, Bp + "Txt_RemainingPoints"));
        Assert.Contains("game 13800000001-1 <- LSSPROTO_PLAYER_POING_FUNC", trace);
        // Print 2 is taken after LSSPROTO_UPDATE_PLAYER_FUNC, so it shows the attributes as the
        // server applied them: each pending point raised one attribute by 1.
        Assert.Equal(vital + 1, number(trace, 2, Role + "Obj_PrimaryAttr/Txt_Vital"));           // the server's attributes
        Assert.Equal(str + 1, number(trace, 2, Role + "Obj_PrimaryAttr/Txt_Str"));
        Assert.Equal(points - 2, number(trace, 2, Bp + "Txt_RemainingPoints"));
        // The two points add 8 + 2 = 10 to max HP.
        Assert.Equal(maxHp + 10, number(trace, 2, Bp + "Com_InfoHp/Txt_Value"));                 // vital 8 HP a point, strength 2
        // After confirming, the pending label still shows but is empty, not missing, so the result
        // is "" and not null.
        Assert.Equal("", shown(trace, 2, Bp + "Com_AddHP/Txt_AddText"));
    }

    [Fact]
    public void AnotherBpSchemeStartsWithEveryPointUnspentAndTakesANewName()
    {
        // Three prints: scheme 1 as it stands, scheme 2 after renaming, and scheme 1 again after
        // switching back.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 3, 15,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Obj_PrimaryAttr/Txt_Vital",
            "click " + Role + "Btn_BP",
            "waitfor screen> " + Bp + "Com_Scheme1",
            "screen",
            "click " + Bp + "Com_Scheme2",
            "waitfor screen> " + Role + "Obj_PrimaryAttr/Txt_Vital | 0",
            "click " + Bp + "Com_Scheme2/Btn_ChangeName",
            "waitfor screen> " + Rename + "Txt_SubTitle | 方案名称",
            "type " + Rename + "ITxt_Name 攻击",
            "click " + Rename + "Btn_Submit",
            "waitfor screen> " + Bp + "Com_Scheme2/Txt_SchemeName | 攻击",
            "screen",
            "click " + Bp + "Com_Scheme1",
            "waitfor -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "wait 0.2",
            "screen",
            "click " + Info + "Btn_Close");

        // The five points already spent in scheme 1, read from print 0 in the order HP, ATK, DEF,
        // DEX, MAGIC.
        int[] stats = new[] { "HP", "ATK", "DEF", "DEX", "MAGIC" }.Select(s => number(trace, 0, Bp + "Com_Add" + s + "/Txt_Text")).ToArray();
        int points = number(trace, 0, Bp + "Txt_RemainingPoints");
        // A fresh scheme holds the whole pool; with 3 remaining and spends 10, 5, 0, 0, 0 it shows
        // 18.
        Assert.Equal(points + stats.Sum(), number(trace, 1, Bp + "Txt_RemainingPoints"));    // scheme 2: all unspent
        Assert.Equal("0", shown(trace, 1, Bp + "Com_AddHP/Txt_Text"));
        // Switching back restores scheme 1's spend and remaining points unchanged.
        Assert.Equal(stats[0], number(trace, 2, Bp + "Com_AddHP/Txt_Text"));                  // scheme 1 as it was
        Assert.Equal(points, number(trace, 2, Bp + "Txt_RemainingPoints"));
        // Once scheme 2 is not selected, its new name shows in the unselected label.
        Assert.Equal("攻击", shown(trace, 2, Bp + "Com_Scheme2/Txt_UnSchemeName"));
    }

    [Fact]
    public void ElementPointsSharedOutByTheSlidersAreSet()
    {
        // One print is enough, so the predicate waits for the first "== end ==".
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 15,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Obj_PrimaryAttr/Txt_Vital",
            "type " + Role + "Obj_DownWin/USld_Fire 3",                                            // earth's opposite: refused
            "type " + Role + "Obj_DownWin/USld_Water 6",
            "click " + Role + "Obj_DownWin/Btn_DownConfirm",
            "waitfor screen> " + Role + "Sld_AttributeWater | 0.6",
            "screen",
            "click " + Info + "Btn_Close");

        // The element change goes through the same point request as the BP points.
        Assert.Contains("game 13800000001-1 <- LSSPROTO_PLAYER_POING_FUNC", trace);
        // Slider values are tenths of 10 points: water at 6 leaves earth 10 − 6 = 4, shown as 0.4.
        Assert.Equal("0.4", shown(trace, 0, Role + "Sld_AttributeEarth"));                      // water took 6 of earth's 10
        // The fire value typed before stays at 0.
        Assert.Equal("0", shown(trace, 0, Role + "Sld_AttributeFire"));
        // Null means the element window's text was not in the print at all.
        Assert.Null(shown(trace, 0, Role + "Obj_DownWin/Txt_Element"));                        // the window closed
    }

    [Fact]
    public void JobStorageOpensASlotAndSwitchesToTheSavedJob()
    {
        // The title's second number is the count of job slots, so unlocking Cell2 turns 2/3 into
        // 2/4 before Cell1's saved job is chosen.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 15,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Txt_JobText",
            "click " + Role + "Btn_ChangeJob",
            "waitfor screen> " + Role + "Obj_ChangeJob/Txt_Title | 切换职业(2/3)",
            "click " + Role + "Obj_ChangeJob/GRoll_SavedJobList/Viewport/Content/Cell2/Obj_Lock/Btn_Lock",
            "waitfor screen> " + Role + "Obj_ChangeJob/Txt_Title | 切换职业(2/4)",
            "click " + Role + "Obj_ChangeJob/GRoll_SavedJobList/Viewport/Content/Cell1/Obj_Info/Btn_Selected",
            "click " + Role + "Obj_ChangeJob/Btn_Switch",
            "waitfor screen> " + Role + "Txt_JobText | 战斧斗士",
            "screen",
            "click " + Info + "Btn_Close");

        Assert.Contains("game 13800000001-1 <- LSSPROTO_JOBSWITCH_FUNC", trace);
        Assert.Null(shown(trace, 0, Role + "Obj_ChangeJob/Txt_Title"));                       // the window closed on switching
    }

    [Fact]
    public void RenameRefusesANameInUseAndTakesAFreeOne()
    {
        // The first name is refused with a tooltip, and the same window then takes a second name.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 15,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Txt_Name",
            "click " + Role + "Btn_ChangeName",
            "waitfor screen> " + Rename + "Txt_SubTitle | 修改名字",
            "type " + Rename + "ITxt_Name 第二玩家",
            "click " + Rename + "Btn_Submit",
            "waitfor -> LSSPROTO_TOOLTIP_FUNC",
            "type " + Rename + "ITxt_Name 新名字",
            "click " + Rename + "Btn_Submit",
            "waitfor screen> " + Role + "Txt_Name | 新名字",
            "screen",
            "click " + Rename + "Btn_Close",
            "click " + Info + "Btn_Close");

        // Two rename requests: the first answered only by a tooltip, the second by a player
        // update.
        TestHost.InOrder(trace, "<- LSSPROTO_PLAYER_POING_FUNC", "-> LSSPROTO_TOOLTIP_FUNC",          // the second player's name
            "<- LSSPROTO_PLAYER_POING_FUNC", "-> LSSPROTO_UPDATE_PLAYER_FUNC");
        // No line anywhere in the trace shows the refused name as the character's name.
        Assert.DoesNotContain(trace, l => l.Contains(Role + "Txt_Name | 第二玩家"));
        // The new name also shows on the character label in the print.
        Assert.Equal("新名字", shown(trace, 0, Role + "Com_Character/Txt_NameLabel"));
    }

    [Fact]
    public void SkillTabShowsTheTechsUsesFirstAidOnTheMapAndOpensASlot()
    {
        // Two prints: the tab as it opens, and after the tech use and the slot purchase.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 2, 15,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Txt_Name",
            "click " + Info + "Tog_Tab_2",
            "waitfor screen> " + Skills + "Com_Skill1/Txt_Name | 急救",
            "screen",
            "click " + Skills + "Com_Tech2",
            "click " + Skills + "Btn_UseSkillBtn",
            "waitfor -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "click " + Skills + "Btn_Add",
            "waitfor -> LSSPROTO_PLAYER_SKILLS_FUNC",
            "wait 0.2",
            "screen",
            "click " + Info + "Btn_Close");

        // Print 0 is read for the first skill's level, the second tech's MP cost and the tooltip
        // of the selected tech.
        Assert.Equal("Lv.2", shown(trace, 0, Skills + "Com_Skill1/Txt_Level"));
        Assert.Equal("15fp", shown(trace, 0, Skills + "Com_Tech2/Txt_Mp"));
        Assert.Equal("恢复50点生命", shown(trace, 0, Skills + "Txt_SkillDescribe"));             // the first tech, selected
        Assert.Equal("使 用", shown(trace, 0, Skills + "Btn_UseSkillBtn/Text"));
        // MP is read from the sidebar in both prints, so the drop equals the 15 shown as the
        // tech's cost.
        int mp = number(trace, 0, "UIRoot/PlayerSidebarPanel/Txt_Mp");
        Assert.Equal(mp - 15, number(trace, 1, "UIRoot/PlayerSidebarPanel/Txt_Mp"));          // the tech's MP
        // The count shows as used/slots, for example "3/5" becoming "3/6", so only the part after
        // the slash is compared.
        string[] before = shown(trace, 0, Skills + "Txt_SkillNum").Split('/'), after = shown(trace, 1, Skills + "Txt_SkillNum").Split('/');
        Assert.Equal(int.Parse(before[1]) + 1, int.Parse(after[1]));                           // one more slot
    }

    [Fact]
    public void SkillLearnPanelTellsWhereSkillsAreTaughtAndWalksThere()
    {
        // The run ends when any line shows the coordinates 46,49, after the walk started by
        // Btn_Go; it takes only one print, before that click.
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("Txt_Coordinate | 46,49")), 20,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Txt_Name",
            "click " + Info + "Tog_Tab_2",
            "waitfor screen> " + Skills + "Txt_SkillNum",
            "click " + Skills + "Com_Skill16",
            "waitfor screen> UIRoot/SkillLearnPanel/URollv_scrollview/Viewport/Content/Com_SkillLearnView(Clone)/Txt_SkillName | 急救",
            "screen",
            "click UIRoot/SkillLearnPanel/URollv_scrollview/Viewport/Content/Com_SkillLearnView(Clone)/Btn_Go");

        // Path of the learn view's row; asserts add a child name to it.
        const string Row = "UIRoot/SkillLearnPanel/URollv_scrollview/Viewport/Content/Com_SkillLearnView(Clone)/";
        Assert.Equal("急救", shown(trace, 0, Row + "Txt_SkillName"));                          // the study table's rows
        // The description holds a literal backslash-n, as it appears in the trace.
        Assert.Equal("找新手村的剑术导师学习\\n新手村(44,47)", shown(trace, 0, Row + "Txt_SkillDescribe"));
        Assert.Equal("<color=#008000>100</color>", shown(trace, 0, Row + "Com_Money/Txt_Money"));
        // Btn_Go makes the game send a walk request.
        Assert.Contains(trace, l => l.StartsWith("game 13800000001-1 <- LSSPROTO_WALK_FUNC"));
        // Everything after the first line that names Btn_Go must hold no SkillLearnPanel line, so
        // the panel was gone in any later print.
        Assert.DoesNotContain(trace.SkipWhile(l => !l.Contains("Btn_Go")).Skip(1), l => l.StartsWith("screen> UIRoot/SkillLearnPanel"));
    }

    [Fact]
    public void TeacherTeachesASkillForGoldRefusesOneKnownAndTheForgetterForgetsIt()
    {
        // Three prints: the tooltip, the slots after learning, and the teacher's list after
        // forgetting; the long limit covers two NPC visits.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 3, 25,
            "wait 0.5",                                                                         // the HUD back after a closed window
            "click Entities/剑术导师",
            "waitfor screen> " + Learn + "Txt_Title | 学习职业技能",
            "click " + Rows + ":2",
            "waitfor screen> UIRoot/SkillPanel/Txt_Name | 乾坤一掷",                              // the tooltip
            "screen",
            "click " + Rows + ":1",
            "click " + Learn + "Obj_PlayerCanLearn/Btn_GoToLearn",
            "waitfor screen> " + Learn + "Txt_Title | 选择栏位",
            "click " + Rows + ":1",
            "click " + Learn + "Obj_PlayerLearn/Btn_playerSure",                                 // 急救 is known
            "waitfor -> LSSPROTO_TOOLTIP_FUNC",
            "click " + Learn + "Obj_PlayerLearn/Btn_playerBack",
            "click " + Rows + ":2",
            "click " + Learn + "Obj_PlayerCanLearn/Btn_GoToLearn",
            "click " + Rows + ":3",
            "click " + Learn + "Obj_PlayerLearn/Btn_playerSure",
            "waitfor screen> " + Rows + "/Obj_NotEmpty/Txt_Name | 乾坤一掷",
            "screen",
            "click " + Learn + "Btn_Close",
            "wait 0.5",
            "click Entities/遗忘之人",
            "waitfor screen> " + Learn + "Txt_Title | 遗忘技能",
            "click " + Rows + ":3",
            "click " + Learn + "Obj_delPlayer/Btn_delPlayerSure",
            "waitfor screen> UIRoot/MessageBoxPanel/Btn_Confirm",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "waitfor -> LSSPROTO_PLAYER_MAGIC_FUNC",
            "wait 0.2",
            "screen",
            "click " + Learn + "Btn_Close");

        // Print 0 is taken while the tooltip of the second row is open, and its first row still
        // shows its price.
        Assert.Equal("魔币100", shown(trace, 0, Rows + "/Obj_NotEmpty/Txt_Price"));             // the first row: 急救
        // The tooltip fields are read from that same print.
        Assert.Equal("25fp", shown(trace, 0, "UIRoot/SkillPanel/Txt_Mp"));
        Assert.Equal("战斗技能", shown(trace, 0, "UIRoot/SkillPanel/Txt_Type"));
        // The first learn request gets only a tooltip; the second gets a player update and then a
        // magic update, and the forget request comes after that.
        TestHost.InOrder(trace, "<- LSSPROTO_SKILL_FUNC", "-> LSSPROTO_TOOLTIP_FUNC",            // refused: no gold taken
            "<- LSSPROTO_SKILL_FUNC", "-> LSSPROTO_UPDATE_PLAYER_FUNC", "-> LSSPROTO_PLAYER_MAGIC_FUNC");
        // The last print, from the forgetter's list, must hold no row with the forgotten skill.
        Assert.DoesNotContain(trace.Skip(trace.LastIndexOf("== screen ==")), l => l.StartsWith(Rows) && l.Contains("乾坤一掷"));   // forgotten
        // The skill that was already known stays in that last print.
        Assert.Contains(trace.Skip(trace.LastIndexOf("== screen ==")), l => l.EndsWith("Obj_NotEmpty/Txt_Name | 急救"));
    }

    [Fact]
    public void TitlesAndSkinsAreWornAndTheCustomTitleTakesItsText()
    {
        // Title tab prefix, and the cloned title rows inside it.
        const string Title = Effects + "Obj_Title/";
        const string Titles = Title + "URollv_TitleScrollView/Viewport/Content/Com_EffectsTitlePrefabs(Clone)";
        // The TitleShownIsTheBrave call runs once the title label changes, checking the player
        // data as well as the label.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 20,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Txt_Name",
            "click " + Info + "Tog_Tab_3",
            "waitfor screen> " + Title + "Txt_TitlePlayerTitle | 新手",
            "click " + Titles + ":2",
            "click " + Title + "Btn_TitleSubmit",
            "waitfor screen> " + Title + "Txt_TitlePlayerTitle | 勇者",
            "call P07CharacterTests.TitleShownIsTheBrave",
            "click " + Title + "Btn_CustomTitle",
            "type " + Rename + "ITxt_Name 天下第一",
            "click " + Rename + "Btn_Submit",
            "waitfor screen> " + Titles + "/Txt_Title | 天下第一",
            "click " + Rename + "Btn_Close",
            "click " + Effects + "URollv_LeftTypeScrollView/Viewport/Content/Com_LeftPageToggle(Clone):6",
            "waitfor screen> " + Effects + "Obj_Skin/Btn_SkinSubmit/Text | 装 备",
            "click " + Effects + "Obj_Skin/Btn_SkinSubmit",
            "waitfor screen> UIRoot/MessageBoxPanel/Btn_Confirm",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "waitfor screen> " + Effects + "Obj_Skin/Btn_SkinSubmit/Text | 卸 下",
            "screen",
            "click " + Info + "Btn_Close");

        Assert.Contains("game 13800000001-1 <- LSSPROTO_TITLEEX_FUNC", trace);
        const string Skin = Effects + "Obj_Skin/URollv_SkinRightScrollView/Viewport/Content/Com_SkinPrefabs(Clone)/Txt_State";
        // The skin's state line after the confirm shows it as worn.
        Assert.Equal("状态:<color=#665A51> 已装备</color>", shown(trace, 0, Skin));
        // The skin's attribute line from its table.
        Assert.Equal("攻击: +5", shown(trace, 0, Effects + "Obj_Skin/Rollv_SkinAttr/Viewport/Content/Txt_SkinAttr(Clone)"));
    }

    [Fact]
    public void FrameTabsListTheWorldsFramesAndTheRideTabWearsTheWhiteHorseSkinOfItsTable()
    {
        // Tab prefix that takes a page number, and the frame-name prefix that takes the name to
        // wait for.
        const string Tab = Effects + "URollv_LeftTypeScrollView/Viewport/Content/Com_LeftPageToggle(Clone):";
        const string Frames = Effects + "Obj_Effect/URollv_EffectRightScrollView/Viewport/Content/Com_EffectsMagPrefabs(Clone)/Txt_NameText | ";
        // Each waitfor proves its tab lists a known frame; only the ride tab is confirmed and
        // printed.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 20,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Txt_Name",
            "click " + Info + "Tog_Tab_3",
            "click " + Tab + "2",
            "waitfor screen> " + Frames + "金色头像框",
            "click " + Tab + "3",
            "waitfor screen> " + Frames + "花朵气泡",
            "click " + Tab + "4",
            "waitfor screen> " + Frames + "黄金称号框",
            "click " + Tab + "8",
            "waitfor screen> " + Effects + "Obj_Ride/Btn_RideSubmit/Text | 装 备",
            "click " + Effects + "Obj_Ride/Btn_RideSubmit",
            "waitfor screen> UIRoot/MessageBoxPanel/Btn_Confirm",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "waitfor screen> " + Effects + "Obj_Ride/Btn_RideSubmit/Text | 卸 下",
            "screen",
            "click " + Info + "Btn_Close");

        // The ride's source and run-speed text, with a literal backslash-n as traced.
        Assert.Equal("新手礼包获得\\n增加疾跑倍数：10%", shown(trace, 0, Effects + "Obj_Ride/Txt_RideValue"));   // the table's run speed
        // State line of the worn ride.
        Assert.Equal("状态:<color=#665A51> 已装备</color>", shown(trace, 0, Effects + "Obj_Ride/URollv_RideRightScrollView/Viewport/Content/Com_RidePrefabs(Clone)/Txt_State"));
    }

    /// <summary>The title over the character (TITLENAME) after wearing the second one.</summary>
    private static void TitleShownIsTheBrave(List<string> trace)
    {
        // Reads the title the player data holds, not the one on screen.
        Assert.Equal("勇者", PlayerDataHolder.playerData.titleName);
    }

    [Fact]
    public void FigurePanelTakesTheNewLookForCrystal()
    {
        // The until command checks the look after the tooltip reply, since the print is taken
        // before the change.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 15,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Role + "Txt_Name",
            "click " + Info + "Tog_Tab_4",
            "waitfor screen> " + Info + "Com_FigurePanel/GRoll_LeftHeadScrollView/Viewport/Content/Cell3",
            "screen",
            "click " + Info + "Com_FigurePanel/GRoll_LeftHeadScrollView/Viewport/Content/Cell3",
            "click " + Info + "Com_FigurePanel/Btn_ConfirmChange",
            "waitfor -> LSSPROTO_TOOLTIP_FUNC",
            "until P07CharacterTests.LookIsTheFourthPortrait",
            "click " + Info + "Btn_Close");

        // Price of the look in print 0, taken before the change.
        Assert.Equal("<color=#008000>10</color>", shown(trace, 0, Info + "Com_FigurePanel/Com_Money/Txt_Money"));   // the table's crystal price
        // The bound crystal balance shows in the window's currency bar.
        Assert.Contains(trace, l => l.StartsWith("screen> " + Info + "Currency/Txt_CrystalLock"));
    }

    /// <summary>The character's look (BASEIMAGE) after the change: the fourth portrait's animation.</summary>
    private static void LookIsTheFourthPortrait(List<string> trace)
    {
        // Index 3 of the portrait table is the fourth portrait, clicked as Cell3; the expected
        // value adds 2 to it.
        Assert.Equal(CharacterAndRidePetsPortraitData.MinCharacterImage[3] + 2, PlayerDataHolder.playerData.animationDataID);
    }

    [Fact]
    public void HudShowsTheBuffsAndCardTimeAndTheBuffListOpensThePool()
    {
        const string Buffs = "UIRoot/PlayerBuffPanel/URollv_BuffListScrollView/Viewport/Content/Com_BuffListTemplate(Clone)";
        // Two prints: the HUD alone, then the open buff list; the second buff row's button opens
        // the pool.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 2, 15,
            "screen",
            "click UIRoot/PlayerSidebarPanel/URollv_Buffs",
            "waitfor screen> " + Buffs + "/Txt_Buff | 卡时",
            "screen",
            "click " + Buffs + ":2/Btn_ReplenishBtn",
            "waitfor screen> " + Pool + "Txt_Title | 血魔池",
            "click " + Pool + "Btn_Close");

        // Print 0 holds the sidebar's card label and time.
        Assert.Equal("卡时", shown(trace, 0, "UIRoot/PlayerSidebarPanel/Txt_TableCard"));
        Assert.Equal("01:00", shown(trace, 0, "UIRoot/PlayerSidebarPanel/Txt_Card"));              // an hour of card time
        // The last argument picks the third clone sharing the path, so this reads the third buff's
        // value, between 01:00 and 01:59.
        Assert.Matches("^01:[0-5][0-9]$", shown(trace, 0, "UIRoot/PlayerSidebarPanel/URollv_Buffs/Viewport/Content/Com_Buff(Clone)/Txt_Value", 3));   // two hours, counting down
        // Print 1 is the buff list: its second row's description and its third row's name.
        Assert.Equal("战斗后自动补充生命与魔力", shown(trace, 1, Buffs + "/Txt_Describe", 2));
        Assert.Equal("双倍经验", shown(trace, 1, Buffs + "/Txt_Buff", 3));
    }

    [Fact]
    public void PoolTakesPotionsFromTheBagLogsThemAndSwitchesOff()
    {
        // Three prints: the pool before, after using three potions, and after opening the log and
        // switching the pool.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 3, 20,
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_MagicPond",
            "waitfor screen> " + Pool + "Com_RedBat/Txt_Value",
            "screen",
            "click " + Pool + "Btn_AddHp",
            "waitfor screen> " + Add + "URollv_ItemContent/Viewport/Content/Com_HpMpChose(Clone)/Txt_name | 小瓶回复药",
            "click " + Add + "URollv_ItemContent/Viewport/Content/Com_HpMpChose(Clone)",
            "type " + Add + "Obj_ChoseNum/USld_Chose 3",
            "click " + Add + "Btn_Use",
            "waitfor -> LSSPROTO_ITEM_FUNC",
            "wait 0.2",
            "screen",
            "click " + Add + "Btn_Close",
            "click " + Pool + "Btn_Describe",
            "click " + Pool + "Obj_NoticeAndLog/Tog_Log",
            "waitfor screen> " + Pool + "Obj_NoticeAndLog/Obj_Log/URollv_Log/Viewport/Content/Com_HpMpLog(Clone)/Txt_Detail",
            "click " + Pool + "Btn_Switch",
            "waitfor -> LSSPROTO_HPFP_FUNC",
            "wait 0.2",
            "screen",
            "click " + Pool + "Btn_Close");

        // The pool's amount before the slash in print 0, for example 500 from "500/2000".
        int pond = int.Parse(shown(trace, 0, Pool + "Com_RedBat/Txt_Value").Split('/')[0]);
        // Three potions add 300, so 500 turns into "800/2000".
        Assert.Equal((pond + 300) + "/2000", shown(trace, 1, Pool + "Com_RedBat/Txt_Value"));   // three potions of 100, pool of level 1
        // The add panel's current amount shows the same total.
        Assert.Equal((pond + 300).ToString(), shown(trace, 1, Add + "Txt_NowNum"));
        const string Log = Pool + "Obj_NoticeAndLog/Obj_Log/URollv_Log/Viewport/Content/Com_HpMpLog(Clone)/";
        // The log entry names the potion and the count used.
        Assert.Equal("小瓶回复药×3", shown(trace, 2, Log + "Txt_Detail"));
        // The entry holds the HP added and the total after it, for example "300/800".
        Assert.Equal("300/" + (pond + 300), shown(trace, 2, Log + "Txt_HP"));
        // The toggle's shown state differs between the first and last prints, so the switch
        // changed it.
        Assert.NotEqual(shown(trace, 0, Pool + "UTog_Open"), shown(trace, 2, Pool + "UTog_Open"));
    }

    [Fact]
    public void VigorIsBoughtWithCrystalUpToTheDailyCap()
    {
        const string Buy = "UIRoot/buyVigorPanel/";
        // Two prints: the first purchase dialog, and after the second purchase was refused.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 2, 15,
            "click UIRoot/PlayerSidebarPanel/Com_PlayerHead",
            "waitfor screen> " + Info + "Currency/Txt_Vigor",
            "click " + Info + "Currency/Btn_VigorAdd",
            "waitfor screen> " + Buy + "Txt_Content",
            "screen",
            "click " + Buy + "Btn_Confirm",
            "waitfor screen> " + Info + "Currency/Txt_Vigor | 55/100",
            "click " + Info + "Currency/Btn_VigorAdd",
            "waitfor screen> " + Buy + "Txt_Content | 是否花费20鼠钻购买50点活力？今日已购买1次",
            "click " + Buy + "Btn_Confirm",
            "waitfor -> LSSPROTO_TOOLTIP_FUNC",
            "wait 0.2",
            "screen",
            "click " + Info + "Btn_Close");

        // The first offer costs 10 with none bought today; the second, awaited above, costs 20
        // with one bought.
        Assert.Equal("是否花费10鼠钻购买50点活力？今日已购买0次", shown(trace, 0, Buy + "Txt_Content"));
        Assert.Equal("<color=#008000>10</color>", shown(trace, 0, Buy + "Com_Need/Txt_Money"));
        // Vigor after the refused second purchase is what the first purchase left.
        Assert.Equal("55/100", shown(trace, 1, Info + "Currency/Txt_Vigor"));                   // over the cap: refused
        int bound = number(trace, 0, Info + "Currency/Txt_CrystalLock");
        // Only the first purchase was paid, so bound crystal falls by exactly its 10.
        Assert.Equal(bound - 10, number(trace, 1, Info + "Currency/Txt_CrystalLock"));          // bound crystal first
    }

    [Fact]
    public void BeginnerStageShowsTheLevelFromTheMapSidebar()
    {
        // One print of the stage panel opened from the map sidebar.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 10,
            "click UIRoot/MapSidebarPanel/Btn_NewHand",
            "waitfor screen> UIRoot/BeginnerStagePanel/Txt_NowLevel",
            "screen",
            "click UIRoot/BeginnerStagePanel/Btn_Close");

        Assert.Equal("Lv.1", shown(trace, 0, "UIRoot/BeginnerStagePanel/Txt_NowLevel"));
    }

    /// <summary>The text of path (its nth line, from 1, where clones share the path) in the trace's n-th screen print (from 0), or null when it shows none there.</summary>
    private static string shown(List<string> trace, int n, string path, int nth = 1)
    {
        // Index of the chosen print's "== screen ==" line, or -1 while not yet found.
        int at = -1;
        // The loop stops at the first match; seen starts at -1 so that n = 0 picks the first
        // print.
        for (int i = 0, seen = -1; i < trace.Count && at < 0; i++)
        {
            // The counter moves only on print markers, so command and protocol lines between
            // prints do not shift n.
            if (trace[i] == "== screen ==" && ++seen == n) at = i;
        }
        // A missing print fails the test with the whole trace as its message.
        Assert.True(at >= 0, "no screen " + n + ":\n" + string.Join("\n", trace));
        // Only the lines up to the print's "== end ==" are searched.
        for (int i = at + 1; i < trace.Count && trace[i] != "== end =="; i++)
        {
            // The " | " after the path keeps a longer path from matching; each match lowers nth,
            // and the text after the separator is returned at the nth one.
            if (trace[i].StartsWith(path + " | ") && --nth == 0) return trace[i].Substring(path.Length + 3);
        }
        // The path had no nth line in that print.
        return null;
    }

    /// <summary>The leading number of the text of path in the n-th screen print ("150/168" gives 150).</summary>
    private static int number(List<string> trace, int n, string path)
    {
        // A missing path fails here with the whole trace, unlike shown, which returns null.
        string text = shown(trace, n, path);
        Assert.True(text != null, path + " not on screen " + n + ":\n" + string.Join("\n", trace));
        // Only the leading digits are kept, so the text must begin with a digit; "55/100" gives
        // 55.
        return int.Parse(new string(text.TakeWhile(char.IsDigit).ToArray()));
    }
}
