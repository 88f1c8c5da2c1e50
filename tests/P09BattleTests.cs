/*
 * Plays battle and social flows between the logged-in client and a second player, PeerClient, on
 * the same server, whose messages the tests send and await directly with the server's own protocol
 * types reached through the extern alias. SocialBattleTests is the shared base: its constructor
 * logs in every time it runs, and it holds SecondsCard, the steps that log in the account's second
 * character and open its player card, which the trade and team tests put in front of their own
 * steps. Each derived class has its own fixture game. Peer calls are interleaved with m_Game.Do
 * runs, waiting for the client's requests, replying and queuing battle commands, so the order of
 * these calls matters.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The nearby list's duel and spectate tabs, a new family's PK, a trade between own characters and the battle skill picker of a team of own characters, each on a game of its own (a battle holds the player
/// to the end), against the second player (PeerClient) on the same server; the battles of a team: both own characters and both players on the field, each giving its commands.
/// </summary>
public abstract class SocialBattleTests
{
    /// <summary>
    /// Set by the base constructor, which logs in every time it runs; each class here has one test,
    /// so that comes to one login per game.
    /// </summary>
    protected readonly TestHost.Game m_Game;

    protected SocialBattleTests(TestHost.Game game)
    {
        m_Game = game;
        game.LogIn();
    }

    /// <summary>The account's second character logged in beside the first (MulitPanel), and its card opened from its entity on the map.</summary>
    protected static readonly string[] SecondsCard =
    {
        "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Mulit",
        "waitfor screen> UIRoot/MulitPanel/Obj_Role/Com_BtnMulit2/Txt_PlayerName | 副手",
        "click UIRoot/MulitPanel/Obj_Role/Com_BtnMulit2",
        "waitfor game 13800000001-1 -> LSSPROTO_MULTI_FUNC",
        "tap 1 1",
        "waitfor screen> Entities/副手/worldUI/nameLabel | 副手",
        "click Entities/副手",
        "waitfor screen> UIRoot/EntityInteractionPanel/Com_PlayerHead/Txt_Level | 3",
        "click UIRoot/EntityInteractionPanel/Com_PlayerHead",
        "waitfor screen> UIRoot/PlayerInfoPanel/Obj_Main/Txt_Name | 副手",
    };
}

/// <summary>
/// The collection attribute puts this class in the same xUnit collection as the other launcher
/// tests, so its test never runs in parallel with theirs.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P09DuelTests : SocialBattleTests, IClassFixture<TestHost.Game>
{
    public P09DuelTests(TestHost.Game game) : base(game)
    {
    }

    [Fact]
    public void NearbyDuelStartsABattleBetweenTheTwoPlayers()
    {
        // The peer is disposed at the end of the test through using; the client opens the nearby
        // list's duel tab, challenges its first other player and waits for that player's figure on
        // the battlefield.
        using var peer = new PeerClient();
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Nearby",
            "click UIRoot/NearbyPanel/Tog_Tab4",
            "waitfor screen> UIRoot/NearbyPanel/Obj_Other/Com_NearbyOther1/Btn_Team/Text | 决 斗",
            "click UIRoot/NearbyPanel/Obj_Other/Com_NearbyOther1/Btn_Team",
            "waitfor screen> BattleField/第二玩家/worldUI/");

        // Waits on the peer's own connection, so the battle start is checked as the challenged
        // player receives it and not only on the client's screen.
        var start = peer.WaitFor<server::Proto_SC_Battle>(server::LSSPROTO.LSSPROTO_BATTLE_FUNC, m => m.Type == "开始");
        Assert.Equal((2, 1), (start.Mode, start.Side));                                           // between players, the other on the far side
        Assert.Contains(trace, l => l.StartsWith("screen> BattleField/测试角色/worldUI/"));
    }
}

[Collection(nameof(LauncherCollection))]
public class P09SpectateTests : SocialBattleTests, IClassFixture<TestHost.Game>
{
    public P09SpectateTests(TestHost.Game game) : base(game)
    {
    }

    [Fact]
    public void NearbyWatchJoinsTheBattleTheOtherPlayerFights()
    {
        using var peer = new PeerClient();
        // The peer first starts an auto-battle of its own and waits until the server reports it
        // started, so the client's watch tab has a battle to join.
        peer.Send(server::LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC, new server::Proto_CS_AutoBattle { Type = "开始挂机", KUid = PeerClient.Uid });
        peer.WaitFor<server::Proto_SC_Battle>(server::LSSPROTO.LSSPROTO_BATTLE_FUNC, m => m.Type == "开始");
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Nearby",
            "click UIRoot/NearbyPanel/Tog_Tab5",
            "waitfor screen> UIRoot/NearbyPanel/Obj_Other/Com_NearbyOther1/Btn_Team/Text | 观 战",
            "click UIRoot/NearbyPanel/Obj_Other/Com_NearbyOther1/Btn_Team",
            "waitfor screen> BattleField/第二玩家/worldUI/");

        Assert.Contains("game 13800000001-1 <- LSSPROTO_BATTLE_FUNC", trace);
        Assert.DoesNotContain(trace, l => l.StartsWith("screen> BattleField/测试角色/"));              // a watcher, not a fighter
    }
}

[Collection(nameof(LauncherCollection))]
public class P09FamilyTests : SocialBattleTests, IClassFixture<TestHost.Game>
{
    public P09FamilyTests(TestHost.Game game) : base(game)
    {
    }

    [Fact]
    public void FamilyIsCreatedRecruitsExpandsMeetsItsTrialBossAndFightsAnotherFamilysPlayer()
    {
        const string F = "UIRoot/familyPanel/";
        const string Self = F + "Obj_CurrFamily/Obj_FamilySelf/";
        using var peer = new PeerClient();
        // One long run: an empty name is stopped on the client with a tip, a taken name goes to
        // the server and comes back as a tooltip push, and the third attempt creates the family,
        // followed by the player update. The member tab then shows 1/20, recruiting and Btn_Extend
        // raise it to 1/30, and the screen dump records the family before the trial boss is asked
        // for and the PK is started from the nearby list.
        List<string> trace = m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_Family",
            "waitfor screen> " + F + "Obj_FamilyList/GRoll_FamilyListScrollView/Viewport/Content/Cell0/Txt_State | 招募中",
            "click " + F + "Obj_FamilyList/Btn_CreateFamily",
            "click " + F + "Obj_CreateWin/Btn_CreateFamilyConfirm",                          // no name: not sent
            "type " + F + "Obj_CreateWin/ITxt_CreateNameInPut 星辰公会",
            "type " + F + "Obj_CreateWin/ITxt_CreateFamilyMemo 新公会",
            "click " + F + "Obj_CreateWin/Btn_CreateFamilyConfirm",                          // a name taken: refused
            "waitfor game 13800000001-1 -> LSSPROTO_TOOLTIP_FUNC",
            "click " + F + "Obj_FamilyList/Btn_CreateFamily",
            "type " + F + "Obj_CreateWin/ITxt_CreateNameInPut 晨曦公会",
            "type " + F + "Obj_CreateWin/ITxt_CreateFamilyMemo 新人友好",
            "click " + F + "Obj_CreateWin/Btn_CreateFamilyConfirm",
            "waitfor game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "wait 0.2",
            "click " + F + "Obj_CurrFamily/Tran_LeftTogGroup/Com_LeftPageToggle(Clone):2",
            "waitfor screen> " + Self + "Txt_SelfFamilyPeopleNum | 1/20",
            "click " + Self + "Btn_SelfFamilyRecruit",
            "click " + Self + "Btn_Extend",
            "waitfor screen> " + Self + "Txt_SelfFamilyPeopleNum | 1/30",
            "screen",
            "call P09FamilyTests.AskTrialBoss",
            "waitfor screen> " + F + "Obj_Confire/Btn_BossSubmit/Text | ",
            "click " + F + "Obj_Confire/Btn_ConfirmClose",
            "click " + F + "Btn_Close",
            "wait 0.2",
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Nearby",
            "waitfor screen> UIRoot/NearbyPanel/Txt_Num | ",
            "click UIRoot/NearbyPanel/Obj_All/GRoll_All/Viewport/Content/Cell0/Com_PlayerHead1",
            "waitfor screen> UIRoot/PlayerInfoPanel/Obj_Main/Obj_NomalPlayer/Btn_Pk/Text | 家族PK",
            "click UIRoot/PlayerInfoPanel/Obj_Main/Obj_NomalPlayer/Btn_Pk",
            "waitfor screen> BattleField/第二玩家/worldUI/");

        // EndsWith and Contains are used because the tip and chat lines carry text before the part
        // being matched.
        Assert.Contains(trace, l => l.EndsWith("[Tip] 您未输入公会名"));
        Assert.Contains(trace, l => l.Contains("Com_SystemChatMessage(Clone)/Com_Message/Txt_None | ") && l.EndsWith("公会名已存在"));   // the refusal, a system notice in the chat strip
        // Dumped lines lack the 'screen> ' prefix, so these are bare paths; the boss name and its
        // challenge count must come after the dump and before the family brawl request that the PK
        // sends.
        TestHost.InOrder(trace, Self + "Txt_SelfFamilyName | 晨曦公会", Self + "Txt_SelfFamilyJob | 会长", Self + "Btn_SelfFamilyStopRecruit",
            F + "Obj_Confire/Txt_BossName | 哥布林王", F + "Obj_Confire/Btn_BossSubmit/Text | 挑战（0/3）", "game 13800000001-1 <- LSSPROTO_FAMILY_BRAWL");
        // As in the duel, the PK is confirmed by the start message the other family's player
        // receives.
        var start = peer.WaitFor<server::Proto_SC_Battle>(server::LSSPROTO.LSSPROTO_BATTLE_FUNC, m => m.Type == "开始");
        Assert.Equal((2, 1), (start.Mode, start.Side));                                           // the other family's player, on the far side
    }

    /// <summary>The trial's tab (LeftPageType.Activity) is not among the family panel's built tabs: its button's request, as the tab sends it.</summary>
    private static void AskTrialBoss(List<string> trace) => Manager<FamilyManager>.Instance.SendFamilyTrial("获取数据");
}

[Collection(nameof(LauncherCollection))]
public class P09OwnTradeTests : SocialBattleTests, IClassFixture<TestHost.Game>
{
    public P09OwnTradeTests(TestHost.Game game) : base(game)
    {
    }

    [Fact]
    public void GoldGoesToAnotherOwnCharacterInATradeThatStartsAtOnceAndOffersCrystal()
    {
        const string T = "UIRoot/PlayerTradePanel/";
        // The trade tab Tog_Tab_3 leads to the gold keypad, where 5 and 0 type 50; the trade is
        // confirmed only after the lock's reply and a short wait. The screen step right after the
        // panel opens is the dump in which the crystal tab must be found.
        List<string> trace = m_Game.Do(t => true, 20, SecondsCard.Concat(new[]
        {
            "click UIRoot/PlayerInfoPanel/Obj_Main/Obj_NomalPlayer/Btn_Transaction",
            "waitfor screen> " + T + "Txt_OtherName | 副手",
            "screen",
            "click " + T + "Obj_TabList/Tog_Tab_3",
            "click " + T + "Obj_Gold/Obj_GoldKey/5",
            "click " + T + "Obj_Gold/Obj_GoldKey/0",
            "click " + T + "Obj_Gold/Btn_SureGold",
            "click " + T + "Obj_tradeTip/Btn_PutOnSure",
            "waitfor screen> " + T + "Txt_SelfQuantity | 1",
            "click " + T + "Btn_Lock",
            "waitfor game 13800000001-1 -> LSSPROTO_TRADE_FUNC",
            "wait 0.2",
            "click " + T + "Btn_TradeSure",
            "waitfor 交易成功",
            "call P09OwnTradeTests.LogGold",
        }).ToArray());

        // Searched only from the dump marker on, so the crystal tab has to be in the dump, not
        // just in some earlier screen line.
        Assert.Contains(trace.Skip(trace.IndexOf("== screen ==")), l => l.StartsWith(T + "Obj_TabList/Tog_Tab_4 | "));    // crystal too, between one's own characters
        // Worked numbers: 1000 − 50 = 950 for the main character and 300 + 50 = 350 for the
        // second, both read from the client's player data by uid.
        Assert.Contains("gold 950 350", trace);                                                   // 50 of the main character's 1000 to the second's 300
    }

    /// <summary>
    /// Writes both characters' gold from the client's player data in one line, the main character's
    /// first.
    /// </summary>
    private static void LogGold(List<string> trace) => System.Console.WriteLine("gold " + PlayerDataHolder.GetPlayerFromUid("13800000001-1").gold + " " + PlayerDataHolder.GetPlayerFromUid("13800000001-3").gold);
}

[Collection(nameof(LauncherCollection))]
public class P09OwnTeamTests : SocialBattleTests, IClassFixture<TestHost.Game>
{
    public P09OwnTeamTests(TestHost.Game game) : base(game)
    {
    }

    [Fact]
    public void SecondOwnCharacterJoinsTheTeamAndTheAutoSkillPickerChoosesItInABattle()
    {
        const string Bar = "UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/";
        const string Auto = "UIRoot/BattlePanel/Com_BattleOperation/Com_BattleAutoFight/";
        const string Mulit = "UIRoot/BattleSkillPanel/Com_BattleMulit/";
        // The run invites the second own character, starts an encounter and plays a full round:
        // the main character's first aid with its pet waiting, then two attack commands from the
        // pet-less second character. It then opens auto-fight, where the skill slot lists both own
        // characters, and picking the level 3 head switches which character the auto skill is set
        // for.
        List<string> trace = m_Game.Do(t => true, 30, SecondsCard.Concat(new[]
        {
            "click UIRoot/PlayerInfoPanel/Obj_Main/Obj_NomalPlayer/Btn_Team",
            "waitfor screen> UIRoot/ChatPanel/Com_ChatMini/Com_ApplyConfirm/Txt_Status | 邀请你加入队伍",
            "click UIRoot/ChatPanel/Com_ChatMini/Com_ApplyConfirm/Btn_Submit",                 // 副手 accepts
            "click UIRoot/MissionSidebarPanel/Tog_Team",
            "waitfor screen> UIRoot/MissionSidebarPanel/Com_Team/Com_TeamItem2/Txt_Name | 副手",
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Commonly",
            "waitfor screen> UIRoot/CommonlyPanel/Btn_Encounter/Text",
            "click UIRoot/CommonlyPanel/Btn_Encounter",
            "waitfor screen> " + Bar + "Txt_VariantTitle",
            "click " + Bar + "Btn_Fairy",                                                     // the main character's first aid,
            "waitfor screen> UIRoot/BattleSkillPanel/Com_BattleSkill/Com_Skill1/Txt_Name | 急救",
            "click UIRoot/BattleSkillPanel/Com_BattleSkill/Com_Skill1",
            "waitfor screen> UIRoot/BattleSkillPanel/Com_BattlePlayerTech/Com_Tech1/Txt_Mp",
            "click UIRoot/BattleSkillPanel/Com_BattlePlayerTech/Com_Tech1",
            "waitfor screen> UIRoot/BattleSkillPanel/Com_BattleSkill/Com_None/Txt_Name",
            "click UIRoot/BattleSkillPanel/Com_BattleSkill/Com_None",                           // its pet waits,
            "click " + Bar + "Btn_Attack",                                                    // then 副手 (no pet) attacks twice
            "click BattleField/史莱姆",
            "click " + Bar + "Btn_Attack",
            "click BattleField/史莱姆",
            "waitfor screen> BattleField/副手/worldUI/skillNameText | 攻击",
            "waitfor screen> " + Bar + "Txt_VariantTitle",
            "click " + Bar + "Btn_AutoFight",
            "waitfor screen> " + Auto + "Btn_Auto/Text",
            "click " + Auto + "Com_Skill1",
            "waitfor screen> " + Mulit + "Com_PlayerMulit2/Com_PlayerHead/Txt_Level | 3",     // the two own characters of the team: 副手 is level 3
            "click " + Mulit + "Com_PlayerMulit2/Com_PlayerHead",
            "call P09OwnTeamTests.LogAutoUid",
            "waitfor screen> UIRoot/BattleSkillPanel/Com_BattleSkill/Com_Defense",
            "click UIRoot/BattleSkillPanel/Com_BattleSkill/Com_Defense",                       // 副手 guards on auto
            "waitfor -> LSSPROTO_BATTLE_CONFIG_FUNC",
            "waitfor screen> BattleField/副手/worldUI/skillNameText | 防御",                   // and uses it
        }).ToArray());

        // The auto slot's list must still show the main character's first aid and its level 1 head
        // after the round, before the second character is picked.
        TestHost.InOrder(trace, "game 13800000001-1 <- LSSPROTO_TEAM_FUNC", "BattleField/测试角色/worldUI/skillNameText | 急救",
            "BattleField/史莱姆/worldUI/hpSlider | 114",                                           // 副手's two strikes of 18, in the same round
            "Com_BattleSkill/Com_Skill1/Txt_Name | 急救", Mulit + "Com_PlayerMulit1/Com_PlayerHead/Txt_Level | 1");   // the auto slot: the main character's skills first,
        // LogAutoUid reads BattleManager.AutoUid right after the level 3 head is clicked, so this
        // line proves the pick moved the auto target to the second character.
        Assert.Contains("auto 13800000001-3", trace);                                              // then it sets 副手's skill
        // After that line no skill name may be first aid, because the second character has learnt
        // none.
        Assert.DoesNotContain(trace.SkipWhile(l => l != "auto 13800000001-3"), l => l.EndsWith("Txt_Name | 急救"));   // 副手's (none learnt) after the pick
    }

    private static void LogAutoUid(List<string> trace) => System.Console.WriteLine("auto " + Manager<BattleManager>.Instance.AutoUid);
}

[Collection(nameof(LauncherCollection))]
public class P09TeamBattleTests : SocialBattleTests, IClassFixture<TestHost.Game>
{
    public P09TeamBattleTests(TestHost.Game game) : base(game)
    {
    }

    [Fact]
    public void BothPlayersOfATeamFightItsEncounterEachAttacksAndAPotionOfOneHealsTheOther()
    {
        const string Bar = "UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/";
        const string Me = "BattleField/测试角色/worldUI/";
        // The two steps that make the main character's pet wait, spliced in after each of the
        // character's own commands.
        string[] petWaits = { "waitfor screen> UIRoot/BattleSkillPanel/Com_BattleSkill/Com_None/Txt_Name", "click UIRoot/BattleSkillPanel/Com_BattleSkill/Com_None" };
        using var peer = new PeerClient();
        // The client invites the first player of the nearby list; the peer then waits for the
        // invitation, joins by the main character's id and waits until a team message lists its
        // own uid, before the client closes the list and starts an encounter.
        m_Game.Do(t => true, 15,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Nearby",
            "waitfor screen> UIRoot/NearbyPanel/Txt_Num | ",
            "click UIRoot/NearbyPanel/Obj_All/GRoll_All/Viewport/Content/Cell0/Com_PlayerHead1",
            "waitfor screen> UIRoot/PlayerInfoPanel/Obj_Main/Obj_NomalPlayer/Btn_Team/Text | 邀请组队",
            "click UIRoot/PlayerInfoPanel/Obj_Main/Obj_NomalPlayer/Btn_Team");
        peer.WaitFor<server::Proto_SC_Team>(server::LSSPROTO.LSSPROTO_TEAM_FUNC, m => m.Type == "邀请组队");
        peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "加入队伍", Id = "13800000001-1" });
        // Player is checked with ?. because a team entry may carry no player.
        peer.WaitFor<server::Proto_SC_Team>(server::LSSPROTO.LSSPROTO_TEAM_FUNC, m => m.AllInfo.Any(i => i.Player?.Uid == PeerClient.Uid));
        List<string> trace = m_Game.Do(t => true, 15, "tap 1 1", "click UIRoot/NearbyPanel/Btn_Close", "wait 0.3",
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Commonly",
            "waitfor screen> UIRoot/CommonlyPanel/Btn_Encounter/Text",
            "click UIRoot/CommonlyPanel/Btn_Encounter",
            "waitfor screen> " + Bar + "Txt_VariantTitle");
        var start = peer.WaitFor<server::Proto_SC_Battle>(server::LSSPROTO.LSSPROTO_BATTLE_FUNC, m => m.Type == "开始");
        // The test character's and the slime's indexes are read from the start message the peer
        // received, since the peer's commands name their targets by index.
        int mine = start.Chars.First(c => c.Name == "测试角色").Index, slime = start.Chars.First(c => c.Name == "史莱姆").Index;
        // Wraps a command for the peer with the battle index from the start message and the peer's
        // uid, so each call gives only the command text, such as 'H|' followed by the slime's
        // index.
        Action<string> command = cmd => peer.Send(server::LSSPROTO.LSSPROTO_BATTLE_FUNC, new server::Proto_CS_Battle { Type = "命令", Cmd = cmd, BattleIndex = start.BattleIndex, KUid = PeerClient.Uid });
        command("H|" + slime);                                                                // the other player attacks (no pet: two commands)
        command("G");
        // The potion command goes to P09SocialTests.PeerLater, and the run calls
        // P09SocialTests.PeerActs only after the second player's attack has shown and the command
        // bar is back, so the potion belongs to the second round.
        P09SocialTests.PeerLater(() => { command("I|8|" + mine); command("G"); });             // next round its potion on the test character
        trace.AddRange(m_Game.Do(t => true, 20, new[] { "click " + Bar + "Btn_Attack", "click BattleField/史莱姆" }.Concat(petWaits).Concat(new[] {
            "waitfor screen> BattleField/第二玩家/worldUI/skillNameText | 攻击",
            "waitfor screen> " + Bar + "Txt_VariantTitle",
            "call P09SocialTests.PeerActs",
            "click " + Bar + "Btn_Guard" }).Concat(petWaits).Concat(new[] {
            "waitfor screen> BattleField/第二玩家/worldUI/skillNameText | 小瓶回复药" }).ToArray()));

        // Players are the non-pet entries that carry a uid, and they must be exactly these two, in
        // this order.
        Assert.Equal(new[] { "测试角色", "第二玩家" }, start.Chars.Where(c => !c.IsPet && c.Uid != "").Select(c => c.Name));   // one side on both screens
        Assert.Contains(trace, l => l.StartsWith("screen> BattleField/第二玩家/worldUI/"));
        Assert.Contains(trace, l => l.StartsWith("screen> " + Me + "skillNameText | 攻击"));
        List<int> hp = P04BattleTests.Values(trace, Me + "playerHp");
        // The test character's hp readings must end above their lowest value, a drop from the
        // slime followed by the potion's heal; all the readings go into the failure message.
        Assert.True(hp.Last() > hp.Min(), string.Join(" ", hp));                                 // struck by the slime, then healed
        // The peer leaves the team at the end, so the team it joined does not carry over on the
        // server.
        peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "离开队伍" });
    }
}
