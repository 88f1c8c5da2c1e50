using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Battle, played on one logged-in game against the game server stand-in: a battle met by the
/// encounter in place (the idle farming stopped at once, so that no other follows), the turn commands of the character
/// and its pet with the targets tapped on the field and the bars over the fighters, skills, items and the pet swap,
/// the round countdown, the race tips and the side menu. Every battle here meets a slime first (battle index 10), but the
/// first dungeon's boss, who calls a slime (index 11) by its summon tech.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P04BattleTests : IClassFixture<TestHost.Game>
{
    private const string Op = "UIRoot/BattlePanel/Com_BattleOperation/";
    private const string Player = Op + "Com_PlayerOperation/";
    private const string PetSkills = "UIRoot/BattleSkillPanel/Com_BattleSkill/";
    private const string Slime = "BattleField/史莱姆/worldUI/";
    private const string Me = "BattleField/测试角色/worldUI/";
    /// <summary>A text of the character's command bar: the bar is up (the screen lines carry texts and values only).</summary>
    private const string Shown = Player + "Txt_VariantTitle";

    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P04BattleTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            LogIn(game);
            s_LoggedIn = game;
        }
    }

    /// <summary>Logs the test account in (the notice after the login closed).</summary>
    internal static void LogIn(TestHost.Game game)
    {
        game.LogIn();
    }

    /// <summary>The values a screen line showed in turn (the number before a "/"), repeats dropped.</summary>
    internal static List<int> Values(List<string> trace, string path)
    {
        var values = new List<int>();
        foreach (string line in trace.Where(l => l.StartsWith("screen> " + path + " | ")))
        {
            int value = int.Parse(line.Substring(("screen> " + path + " | ").Length).Split('/')[0]);
            if (values.Count == 0 || values[values.Count - 1] != value)
            {
                values.Add(value);
            }
        }
        return values;
    }

    /// <summary>Meets a battle by the encounter in place, then stops the idle farming: the battle goes on alone.</summary>
    private List<string> Encounter()
    {
        return m_Game.Do(t => t.Any(l => l.Contains("-> LSSPROTO_AUTOBATTLE_FUNC")) && t.Count(l => l.Contains("<- LSSPROTO_AUTOBATTLE_FUNC")) == 2, 15,
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Commonly",
            "waitfor screen> UIRoot/CommonlyPanel/Btn_Encounter/Text",
            "click UIRoot/CommonlyPanel/Btn_Encounter",
            "waitfor screen> " + Shown,
            "click UIRoot/OnHookWindowPanel/Obj_Main/Btn_Stop",
            "waitfor screen> UIRoot/MessageBoxPanel/Btn_Confirm/Text",
            "click UIRoot/MessageBoxPanel/Btn_Confirm");
    }

    /// <summary>The pet's command of the round: it waits (its skill list opens after the character's command).</summary>
    private static readonly string[] PetWaits = { "waitfor screen> " + PetSkills + "Com_None/Txt_Name", "click " + PetSkills + "Com_None" };

    /// <summary>Ends the battle by escaping (the character is quicker than the monsters met) and waits for the map.</summary>
    private List<string> Escape()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("screen> UIRoot/MapSidebarPanel/Txt_Coordinate")), 15,
            new[] { "waitfor screen> " + Shown, "click " + Player + "Btn_Escape" }.Concat(PetWaits).ToArray());
        Assert.Contains(trace, l => l.Contains("screen> UIRoot/MapSidebarPanel/Txt_Coordinate"));   // no battle left for the next test
        return trace;
    }

    [Fact]
    public void TurnCommandsAttackTheTappedTargetGuardWithThePetChangeRowAndEscape()
    {
        Encounter();
        List<string> trace = m_Game.Do(t => t.Count(l => l.Contains("-> LSSPROTO_BATTLE_FUNC")) == 6, 20, new[] {
            "click " + Player + "Btn_Attack",
            "waitfor screen> " + Op + "Com_UseSkill/Txt_SkillName | 攻击",   // what is used, waiting for its target
            "click BattleField/史莱姆" }
            .Concat(PetWaits).Concat(new[] {
            "waitfor screen> " + Slime + "hpSlider | 110",                    // 42 attack less half its 4 defence
            "waitfor screen> " + Shown,
            "click " + Player + "Btn_Guard",
            "waitfor screen> " + PetSkills + "Com_Skill3/Txt_Name | 防御",
            "click " + PetSkills + "Com_Skill3",                              // the pet's guard
            "waitfor -> LSSPROTO_BATTLE_FUNC",
            "waitfor screen> " + Shown,
            "click " + Player + "Btn_Position" }).Concat(PetWaits).ToArray());   // each round: the actions, then the next
        trace.AddRange(m_Game.Do(t => t.Any(l => l.Contains("screen> " + Shown)), 5));   // the last round shown
        TestHost.InOrder(trace, "<- LSSPROTO_BATTLE_FUNC", "<- LSSPROTO_BATTLE_FUNC", Slime + "hpSlider | 110", "BattleField/乌力/worldUI/skillNameText | 防御");
        Assert.Equal(new[] { 150, 110 }, Values(trace, Slime + "hpSlider"));     // the pet's guard strikes no one
        List<int> hp = Values(trace, Me + "playerHp");
        Assert.Equal(new[] { 7, 3, 3 }, hp.Zip(hp.Skip(1), (a, b) => a - b));       // the slime's 20 less half of 27; guarded, then in the back row: half
        Escape();
    }

    [Fact]
    public void TransformComesFirstInTheRoundWithoutTakingTheTurnAndOffersTheWayBack()
    {
        Encounter();
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("screen> " + Player + "Txt_VariantTitle | 还原")), 20, new[] {
            "waitfor screen> " + Player + "Txt_VariantTitle | 变身",           // the test character has a form to take
            "click " + Player + "Btn_Variant",
            "click " + Player + "Btn_Variant",                                // greyed: sent once
            "click " + Player + "Btn_Guard" }.Concat(PetWaits).ToArray());
        TestHost.InOrder(trace, "<- LSSPROTO_BATTLE_FUNC", "<- LSSPROTO_BATTLE_FUNC", "<- LSSPROTO_BATTLE_FUNC",
            Me + "skillNameText | 变身", Me + "skillNameText | 防御", Player + "Txt_VariantTitle | 还原");
        Assert.Equal(3, trace.Count(l => l.Contains("<- LSSPROTO_BATTLE_FUNC")));   // the transform, the guard, the pet's wait
        Escape();
    }

    [Fact]
    public void PetCommandBarOpensItsSkillsAgainAndTheQuickMenu()
    {
        Encounter();
        const string Pet = Op + "Com_PetOperation/";
        m_Game.Do(t => t.Any(l => l.Contains("screen> UIRoot/CommonlyPanel/Btn_Encounter/Text | 原地遇敌")), 15,
            "click " + Player + "Btn_Guard",
            "waitfor screen> " + PetSkills + "Com_None/Txt_Name",             // the pet's list opens by itself
            "click " + Pet + "Btn_More");                                     // the quick menu over it
        List<string> trace = m_Game.Do(t => true, 5, "tap 5 5", "wait 1");  // a tap beside them closes both
        Assert.DoesNotContain(trace.Skip(trace.FindLastIndex(l => l.Contains("UTxt_Time"))), l => l.Contains("UIRoot/BattleSkillPanel/") || l.Contains("UIRoot/CommonlyPanel/"));
        m_Game.Do(t => t.Any(l => l.Contains(PetSkills + "Com_None/Txt_Name")), 5, "click " + Pet + "Btn_Skill");   // open again from the bar
        m_Game.Do(t => true, 2, "click " + PetSkills + "Com_None");           // the pet waits: the round plays, then the escape
        Escape();
    }

    /// <summary>The replay is paused: its fighters stand still and the bar offers to play on.</summary>
    public static void Paused(List<string> trace)
    {
        Assert.Equal(0f, BattleRoleContainer.GlobalTimeScale);
        Assert.True(UIManager.GetUIPanel<BattlePanel>().m_Com_BattleReplay.m_Btn_Play.gameObject.activeSelf);
    }

    [Fact]
    public void GmReplayStepsTheLastBattleMessageByMessagePausesAndEnds()
    {
        Encounter();
        const string Replay = "UIRoot/BattlePanel/Com_BattleReplay/";
        Assert.Contains(m_Game.Do(t => t.Any(l => l.Contains("screen> " + Slime + "hpSlider | 110")), 15, new[] {
            "waitfor screen> " + Shown, "click " + Player + "Btn_Attack", "click BattleField/史莱姆" }.Concat(PetWaits).ToArray()),
            l => l.Contains("screen> " + Slime + "hpSlider | 110"));
        Escape();                                                             // recorded: start, round, actions, round, actions, end
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("screen> " + Slime + "hpSlider | 110")), 20,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Gm",
            "waitfor screen> UIRoot/GMToolsPanel/Txt_Title",
            "click UIRoot/GMToolsPanel/Btn_Play",
            "waitfor screen> " + Replay + "Com_BattleCountDown/UTxt_Time",
            "click " + Replay + "Btn_Forward",                                // within the step's second: refused
            "click " + Replay + "Btn_Pause",
            "call P04BattleTests.Paused",
            "click " + Replay + "Btn_Play",
            "wait 2",
            "click " + Replay + "Btn_Forward",                                // the round: its countdown runs
            "waitfor screen> " + Replay + "Com_BattleCountDown/UTxt_Time | 28",
            "click " + Replay + "Btn_Forward");                               // its actions: the attack again
        // Ended whatever was shown, so that no replay stays on for the next battle.
        List<string> end = m_Game.Do(t => t.Any(l => l.Contains("screen> UIRoot/MapSidebarPanel/Txt_Coordinate")), 10,
            "click " + Replay + "Btn_End", "click UIRoot/GMToolsPanel/Btn_Close");
        TestHost.InOrder(trace, "screen> " + Slime + "hpSlider | 150", "[Tip] 请等倒计时结束再进行下一步操作", "screen> " + Slime + "hpSlider | 110");
        Assert.DoesNotContain(trace, l => l.Contains("<- LSSPROTO_BATTLE_FUNC") || l.Contains(Player));   // played from the record, no commands
        Assert.DoesNotContain(end.SkipWhile(l => !l.Contains("MapSidebarPanel")), l => l.Contains("UIRoot/BattlePanel/"));
    }

    [Fact]
    public void SideMenuOpensActivityStallFamilyValidationStoreWatchNewbieServiceLayerBoxAndEggOverTheBattle()
    {
        Encounter();
        const string Menu = "UIRoot/BattlePanel/Com_BattleMenu/";
        var entries = new[] {
            new[] { "Btn_Activity", "ActivityPanel", "Txt_Title" }, new[] { "Btn_Stall", "StallPanel", "Txt_Title | 摊位管理" },
            new[] { "Btn_Family", "familyPanel", "Txt_Title" }, new[] { "Btn_Validation", "OtherPhoneCode", "Txt_Phone" },
            new[] { "Btn_Store", "StoreMainPanel", "Txt_Title | 商 店" }, new[] { "Btn_Watch", "SpectateMainPanel", "Txt_Title | 观 战" },
            new[] { "Btn_NewHand", "BeginnerStagePanel", "Txt_NowLevel" }, new[] { "Btn_LayerBox", "LayerBoxPanel", "Txt_Title | 密藏之匣" },
            new[] { "Btn_EasterEgg", "EasterEggPanel", "Txt_Title | 扭蛋机" }, new[] { "Btn_Custom", "GMChatPanel", "URollv_PlayerList" } };
        var commands = new List<string> { "click " + Menu + "Btn_Menu", "click " + Menu + "Btn_MagicalRuins" };
        foreach (string[] e in entries)
        {
            commands.AddRange(new[] { "click " + Menu + e[0], "waitfor screen> UIRoot/" + e[1] + "/" + e[2], "wait 0.3", "click UIRoot/" + e[1] + "/Btn_Close" });
        }
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("screen> UIRoot/GMChatPanel/URollv_PlayerList")), 25, commands.ToArray());
        TestHost.InOrder(trace, entries.Select(e => "screen> UIRoot/" + e[1] + "/" + e[2]).ToArray());
        Assert.Contains(trace.SkipWhile(l => !l.Contains("UIRoot/GMChatPanel/")), l => l.Contains("screen> " + Shown));   // the battle goes on beneath
        Assert.Contains("error: no active object at " + Menu + "Btn_MagicalRuins", trace);     // the advanced edition's only
        m_Game.Do(t => true, 3, "click UIRoot/GMChatPanel/Btn_Close");
        Escape();
    }

    /// <summary>The wolf's strike played the steal move (its tech's TechConfig action), which counts the actor's moves.</summary>
    public static void WolfStole(List<string> trace)
    {
        Assert.Contains(BattleRoleContainer.BattleRoleDic.Values, r => r.RoleData.Char.Name == "野狼" && r.ActionSequence > 0);
    }

    [Fact]
    public void TheWolfStrikesWithItsStealMove()
    {
        // The encounters take their groups in turn: the wolf's comes within two.
        if (!Encounter().Any(l => l.Contains("screen> BattleField/野狼/worldUI/nameLabel")))
        {
            Escape();
            Encounter();
        }
        List<int> before = Values(m_Game.Do(t => t.Any(l => l.Contains(Me + "playerHp")), 5), Me + "playerHp");
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("screen> " + Shown)) && t.Any(l => l.Contains("BattleField/野狼/worldUI/skillNameText | 偷窃")), 20,
            new[] { "click " + Player + "Btn_Guard" }.Concat(PetWaits).ToArray());
        List<int> hp = Values(trace, Me + "playerHp");
        Assert.True(hp.Last() < before.Last());                                // struck through the guard
        m_Game.Do(t => true, 2, "call P04BattleTests.WolfStole");
        Escape();
    }

    /// <summary>The slime the boss called is a fighter of the battle, shown, at the next place of the monsters' side.</summary>
    public static void SlimeCalled(List<string> trace)
    {
        Assert.Contains(BattleRoleContainer.BattleRoleDic.Values, r => r.RoleData.Char.Name == "史莱姆" && r.Index == 11 && r.Entity.gameObject.activeSelf);
    }

    [Fact]
    public void SkillItemAndPetSwapAreTurnCommandsToo()
    {
        Encounter();
        const string Tech = "UIRoot/BattleSkillPanel/Com_BattlePlayerTech/Com_Tech1";
        const string Bag = "UIRoot/ItemSelectPanel/";
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("screen> BattleField/哥布林/worldUI/nameLabel | 哥布林")) && t.Any(l => l.Contains(Me + "skillNameText | 召唤")), 60, new[] {
            "click " + Player + "Btn_Fairy",
            "waitfor screen> " + PetSkills + "Com_Skill2/Txt_Name | 连击",
            "wait 0.3",
            "click " + PetSkills + "Com_Skill2",
            "waitfor screen> " + Tech + "/Txt_Mp | 20fp",
            "click " + Tech }
            .Concat(PetWaits).Concat(new[] {
            "waitfor screen> Entities/测试角色/worldUI/hpSlider",                // 连击's move: a shadow copy strikes
            "waitfor screen> " + Slime + "hpSlider | 90",                     // half as hard again: 60
            "waitfor screen> " + Shown,
            "click " + Player + "Btn_Item",
            "waitfor screen> " + Bag + "Obj_Main/Com_Back/Com_Item1/Txt_Num | 5",
            "click " + Bag + "Obj_Main/Com_Back/Com_Item1",
            "click " + Bag + "Obj_Main/Btn_Confirm",
            "waitfor screen> " + Op + "Com_UseSkill/Txt_SkillName | 小瓶回复药",
            "click BattleField/测试角色" }).Concat(PetWaits).Concat(new[] {
            "waitfor -> LSSPROTO_ITEM_FUNC",                                  // one potion less in the bag
            "waitfor screen> " + Shown,
            "click " + Player + "Btn_Pet",
            "waitfor screen> UIRoot/BattlePetPanel/Com_PetSelect/Com_PetListTog2/Txt_Name | 哥布林",
            "click UIRoot/BattlePetPanel/Com_PetSelect/Com_PetListTog2",
            "click UIRoot/BattlePetPanel/Btn_Out" }).Concat(PetWaits).ToArray());
        List<int> mp = Values(trace, Me + "playerMp");
        Assert.Equal(20, mp.First() - mp.Last());                              // the tech's MP
        foreach (string text in new[] { Me + "skillNameText | 小瓶回复药", "-> LSSPROTO_UPDATE_PET_FUNC", Me + "skillNameText | 召唤" })
        {
            Assert.Contains(trace, l => l.Contains(text));                       // the rounds' actions shown in turn, the pets pushed
        }
        Assert.DoesNotContain(trace.SkipWhile(l => !l.Contains("nameLabel | 哥布林")), l => l.Contains("BattleField/乌力/"));
        Escape();
    }

    [Fact]
    public void RoundCountsDownAndTheBarOpensTheTipsAndTheSideMenu()
    {
        Encounter();
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("[Tip] 到达30级后开启此功能")), 15,
            "waitfor screen> " + Op + "Com_BattleCountDown/UTxt_Time | 28",
            "click " + Op + "Btn_Attr",
            "waitfor screen> UIRoot/BattleTipPanel/Txt_Title",
            "click UIRoot/BattleTipPanel/Btn_Close",
            "click UIRoot/BattlePanel/Com_BattleMenu/Btn_Top",
            "waitfor screen> UIRoot/LeaderboardPanel/Txt_Title | 排行榜",
            "click UIRoot/LeaderboardPanel/Btn_Close",
            "click UIRoot/BattlePanel/Com_BattleMenu/Btn_BountyOffered");       // level 1: the menu refuses
        TestHost.InOrder(trace, "UTxt_Time | 29", "UTxt_Time | 28", "screen> UIRoot/BattleTipPanel/Txt_Title",
            "-> LSSPROTO_RANKLIST_FUNC", "screen> UIRoot/LeaderboardPanel/Txt_Title | 排行榜");
        Assert.DoesNotContain(trace, l => l.Contains("<- LSSPROTO_TRUST_FUNC"));
        Escape();
    }
}

/// <summary>
/// Battle as the advanced edition's account (13800000003, the seed's ruins player): its battle, met in the first
/// dungeon (its encounter in place walks instead, without the privilege card), shows the ruins' entry of the side menu.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P04AdvancedMenuTests : IClassFixture<TestHost.Game>
{
    private readonly TestHost.Game m_Game;

    public P04AdvancedMenuTests(TestHost.Game game)
    {
        m_Game = game;
    }

    [Fact]
    public void BattleOfTheAdvancedEditionOpensTheRuinsFromItsSideMenu()
    {
        const string Menu = "UIRoot/BattlePanel/Com_BattleMenu/";
        m_Game.LogIn("13800000003");
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("screen> UIRoot/MagicalRuinsPanel/Txt_One")), 20,
            "click UIRoot/MapSidebarPanel/Btn_Dungeon",
            "waitfor screen> UIRoot/DungeonEnterPanel/Txt_BossNum",
            "click UIRoot/DungeonEnterPanel/Btn_Enter",
            "waitfor screen> UIRoot/MessageBoxPanel/Btn_Confirm/Text",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "waitfor -> LSSPROTO_LEGACYOFTHELOST",
            "click UIRoot/DungeonEnterPanel/Btn_Close",
            "wait 0.3",
            "click " + Menu + "Btn_Menu",
            "click " + Menu + "Btn_MagicalRuins");
        TestHost.InOrder(trace, "-> LSSPROTO_BATTLE_FUNC", "-> LSSPROTO_LEGACYOFTHELOST", "<- LSSPROTO_LEGACYOFTHELOST",
            "screen> UIRoot/MagicalRuinsPanel/Txt_One | 免费抽取");
        Assert.DoesNotContain(trace, l => l.StartsWith("error: no active object"));
    }
}
