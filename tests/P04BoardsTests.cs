using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The lists and entries beside the battle, on one logged-in game: leaderboards built from the
/// world's characters, families and the pets put on the pet board, the bounty board (stars added, an item and a pet handed in, a task's reward,
/// the tiers refused without stars, then each taken), the dungeon entries (an attempt bought, the team check, the boss battle whose boss is
/// too quick to flee and calls a slime that is struck), and watching the second
/// player's battle with a barrage comment.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P04BoardsTests : IClassFixture<TestHost.Game>
{
    private const string Board = "UIRoot/LeaderboardPanel/";
    private const string Bounty = "UIRoot/BountyOfferedPanel/";
    private const string Task = Bounty + "URollv_LeftScrollView/Viewport/Content/Com_SubmitResource(Clone)";
    private const string Dungeon = "UIRoot/DungeonEnterPanel/";
    private const string Tab = Dungeon + "URollv_LeftScrollView/Viewport/Content/Com_PageToggle(Clone)";
    private const string Shown = "UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/Txt_VariantTitle";

    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P04BoardsTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            P04BattleTests.LogIn(game);
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void LeaderboardsListTheCharactersAndFamiliesBestFirstByBoardAndOpenAnEntrysPlayer()
    {
        const string Page = Board + "URollv_LeftScrollView/Viewport/Content/Com_PageButtonPrefab(Clone)";
        const string Level = Board + "Obj_LevelWin/GRoll_LevelScrollView/Viewport/Content/";
        const string Kill = Board + "Obj_KillWin/GRoll_KillScrollView/Viewport/Content/";
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("Obj_KillWin/GRoll_KillScrollView/Viewport/Content/Cell0/Txt_FourText")), 10,
            "click UIRoot/MapSidebarPanel/Btn_Top",
            "waitfor screen> " + Level + "Cell0/Txt_TwoText",
            "click " + Level + "Cell0",
            "waitfor screen> UIRoot/PlayerInfoPanel/Obj_Main/Txt_Name",
            "tap 1 1",
            "click " + Page + ":3",                                        // 家族排行
            "waitfor screen> " + Board + "Obj_FamilyWIn/URollv_FamilyScrollView/Viewport/Content/Com_FameRankListPrefab(Clone)/Txt_OneText",
            "call P04BoardsTests.LogFamilyBadges",
            "click " + Page + ":4");                                       // 杀敌排行
        TestHost.InOrder(trace, Page + "/Name | 等级排行", Page + "/Name | 杀敌排行",
            Level + "Cell0/Txt_TwoText | 第二玩家", Level + "Cell0/Txt_ThreeText | 3", Level + "Cell0/Txt_FourText | 星辰公会",
            "<- LSSPROTO_QUERCHARACTER_FUNC", "UIRoot/PlayerInfoPanel/Obj_Main/Txt_Name | 第二玩家", "Com_FameRankListPrefab(Clone)/Txt_OneText",
            "badges 1110",                                                 // the four families: a badge on each of the first three
            Kill + "Cell0/Txt_TwoText | 第二玩家", Kill + "Cell0/Txt_FourText | 12");
        Assert.Contains(trace, l => l.StartsWith("screen> " + Level) && l.EndsWith("/Txt_TwoText | 测试角色"));   // every character, the test's too
        m_Game.Do(t => true, 2, "click " + Board + "Btn_Close");
    }

    /// <summary>Which family rows show their rank badge, in row order (1 shown, 0 hidden).</summary>
    private static void LogFamilyBadges(List<string> trace)
    {
        UnityEngine.Transform content = UnityEngine.GameObject.Find(Board + "Obj_FamilyWIn/URollv_FamilyScrollView/Viewport/Content").transform;
        Console.WriteLine("badges " + string.Concat(content.Cast<UnityEngine.Transform>().Where(row => row.gameObject.activeSelf && row.name.StartsWith("Com_FameRankListPrefab"))
            .Select(row => row.Find("Img_RankingImage").gameObject.activeSelf ? 1 : 0)));
    }

    [Fact]
    public void PetBoardListsAKindsOwnersShowsTheirPetAndTakesTheOwnPetOnce()
    {
        const string Pets = Board + "Obj_PetWin/";
        const string Row = Pets + "URollv_PetRankingScrollView/Viewport/Content/Com_PetRankingTemplate(Clone)";
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("-> LSSPROTO_TOOLTIP_FUNC")), 15,
            "click UIRoot/MapSidebarPanel/Btn_Top",
            "waitfor screen> " + Board + "Obj_LevelWin/GRoll_LevelScrollView/Viewport/Content/Cell0/Txt_TwoText",
            "click " + Board + "URollv_LeftScrollView/Viewport/Content/Com_PageButtonPrefab(Clone):7",   // 宠物排行
            "waitfor screen> " + Row + "/Txt_Name | 第二玩家",
            "click " + Row,
            "waitfor screen> UIRoot/PetInfoWindowPanel/Txt_PetName | 乌力",
            "click UIRoot/PetInfoWindowPanel/Btn_Close",
            "click " + Pets + "Btn_SubmitPet",
            "waitfor screen> UIRoot/PetSelectPanel/URollv_Pet/Com_PetListTog1/Txt_Name",
            "click UIRoot/PetSelectPanel/Btn_Submit",                       // the own 乌力 (level 5) of slot 0
            "waitfor screen> " + Row + "/Txt_Name | 测试角色",
            "click " + Pets + "Btn_SubmitPet",
            "waitfor screen> UIRoot/PetSelectPanel/URollv_Pet/Com_PetListTog1/Txt_Name",
            "click UIRoot/PetSelectPanel/Btn_Submit");                      // the same pet again: refused
        TestHost.InOrder(trace, "Com_PageSecondBtn(Clone)/Txt_Name | 稀有度1", Row + "/Txt_Name | 第二玩家",
            "UIRoot/PetInfoWindowPanel/Com_PetAttribute/Txt_Level | 2级", "<- LSSPROTO_RANKLIST_FUNC", Row + "/Txt_Name | 测试角色", Row + "/Txt_Name | 第二玩家",
            "<- LSSPROTO_RANKLIST_FUNC", "-> LSSPROTO_TOOLTIP_FUNC");
        m_Game.Do(t => true, 2, "click " + Board + "Btn_Close");
    }

    [Fact]
    public void BountyBoardAddsStarsTakesAnItemAndAPetAndGivesEachTierOnce()
    {
        List<string> trace = m_Game.Do(t => t.Count(l => l.Contains("-> LSSPROTO_ITEM_FUNC")) == 2, 15,   // the items handed in, the tier's
            "click UIRoot/MapSidebarPanel/Btn_BountyOffered",
            "waitfor Btn_Submit/Text | 提交道具",
            "click " + Bounty + "Btn_SettlemmentReward",                      // no stars yet: the board refuses the tier
            "waitfor screen> UIRoot/MessageBoxPanel/Btn_Confirm/Text",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "click " + Task + ":2/Btn_Add",
            "click " + Task + ":2/Btn_Add",                                   // 3 stars for 200 gold
            "click " + Task + ":2/Btn_Submit",
            "waitfor screen> UIRoot/ItemSelectPanel/Obj_Main/Com_Back/Com_Item4/Txt_Num | 20",
            "click UIRoot/ItemSelectPanel/Obj_Main/Com_Back/Com_Item4",                  // 20 copper ores, 5 asked
            "click UIRoot/ItemSelectPanel/Obj_Main/Btn_Confirm",
            "waitfor screen> " + Bounty + "Txt_StarNum | 3/30",
            "click " + Task + ":2/Btn_Submit",                                   // now 领取奖励
            "waitfor -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "click " + Bounty + "Btn_SettlemmentReward");                     // the 3-star tier
        TestHost.InOrder(trace, "<- LSSPROTO_TRUST_FUNC", "-> LSSPROTO_MESSAGEBOX_FUNC", "星级不足，无法领取", "<- LSSPROTO_MESSAGEBOX_FUNC",
            "-> LSSPROTO_ITEM_FUNC", Bounty + "Txt_StarNum | 3/30", "-> LSSPROTO_UPDATE_PLAYER_FUNC", "-> LSSPROTO_ITEM_FUNC");
        trace.AddRange(m_Game.Do(t => false, 1, "wait 0.5"));
        List<int> gold = trace.Where(l => l.Contains(Bounty + "Currency/Txt_Gold | ")).Select(l => int.Parse(l.Split("| ")[1])).ToList();
        Assert.Equal(700, gold.Last() - gold.First());                         // the task's 300 gold at each of its three stars

        trace = m_Game.Do(t => t.Any(l => l.Contains(Bounty + "Btn_SettlemmentReward/Text | 已领取")), 15,
            "click " + Task + ":3/Btn_Add",
            "click " + Task + ":3/Btn_Add",
            "click " + Task + ":3/Btn_Submit",
            "waitfor screen> UIRoot/PetSelectPanel/URollv_Pet/Com_PetListTog2/Txt_Name | 哥布林",
            "click UIRoot/PetSelectPanel/URollv_Pet/Com_PetListTog2",
            "click UIRoot/PetSelectPanel/Btn_Submit",
            "waitfor screen> " + Bounty + "Txt_StarNum | 6/30",
            "click " + Bounty + "Btn_RightClick",
            "click " + Bounty + "Btn_SettlemmentReward");                     // the 6-star tier too: both taken
        TestHost.InOrder(trace, "-> LSSPROTO_UPDATE_PET_FUNC", Bounty + "Txt_StarNum | 6/30", "-> LSSPROTO_ITEM_FUNC", "Btn_SettlemmentReward/Text | 已领取");
        m_Game.Do(t => true, 2, "click " + Bounty + "Btn_Close");
    }

    [Fact]
    public void DungeonBuysAnAttemptChecksTheTeamAndEntersTheBossBattle()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("screen> BattleField/哥布林王/worldUI/nameLabel")), 15,
            "click UIRoot/MapSidebarPanel/Btn_Dungeon",
            "waitfor screen> " + Dungeon + "Txt_BossNum | 本日挑战剩余次数：<color=#EC6E23>1次</color>",
            "click " + Dungeon + "Btn_BuyJoinNum",
            "waitfor screen> " + Dungeon + "Btn_BuyJoinNum/Text | 购买(1/2)",
            "click " + Tab + ":2",
            "waitfor screen> " + Dungeon + "Txt_PlayerNum | 5人",
            "click " + Dungeon + "Btn_Enter",                                    // a team of 2 is needed
            "click " + Tab + ":1",
            "waitfor screen> " + Dungeon + "Txt_BossNum | 本日挑战剩余次数：<color=#EC6E23>2次</color>",
            "click " + Dungeon + "Btn_Enter",
            "waitfor screen> UIRoot/MessageBoxPanel/Btn_Confirm/Text",
            "click UIRoot/MessageBoxPanel/Btn_Confirm");
        TestHost.InOrder(trace, "<- LSSPROTO_DUNGEON_ENTER_FUNC", Dungeon + "Btn_BuyJoinNum/Text | 购买(1/2)",
            "[Tip] 需要组队才能进入", "<- LSSPROTO_DUNGEON_ENTER_FUNC", "-> LSSPROTO_BATTLE_FUNC");

        // The boss (agility 30) is quicker than the character (27): the escape fails and the fight goes on.
        const string PetSkills = "UIRoot/BattleSkillPanel/Com_BattleSkill/";
        trace = m_Game.Do(t => t.Any(l => l.Contains("BattleField/哥布林王/worldUI/hpSlider | 0")), 20,
            "click " + Dungeon + "Btn_Close",
            "waitfor screen> " + Shown,
            "click UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/Btn_Escape",
            "waitfor screen> " + PetSkills + "Com_Skill2/Txt_Name | 攻击",
            "click " + PetSkills + "Com_Skill2",
            "waitfor screen> BattleField/测试角色/worldUI/skillNameText | 逃跑",
            "waitfor screen> " + Shown,
            "click UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/Btn_Attack",
            "click BattleField/哥布林王",
            "waitfor screen> " + PetSkills + "Com_Skill2/Txt_Name | 攻击",
            "click " + PetSkills + "Com_Skill2");
        TestHost.InOrder(trace, "BattleField/哥布林王/worldUI/skillNameText | 召唤", "BattleField/哥布林王/worldUI/hpSlider | 105", "BattleField/哥布林王/worldUI/hpSlider | 0");   // 95 by the pet
        // The boss (alone on its side) called a slime by its summon tech (TechConfig action 3): it stands on the field, is
        // tapped and struck like the others, and is too slow to stop the escape.
        TestHost.InOrder(trace, "BattleField/哥布林王/worldUI/skillNameText | 召唤", "BattleField/史莱姆/worldUI/hpSlider | 150");
        trace = m_Game.Do(t => t.Any(l => l.Contains("screen> UIRoot/MapSidebarPanel/Txt_Coordinate")), 20,
            "call P04BattleTests.SlimeCalled",
            "waitfor screen> " + Shown,
            "click UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/Btn_Attack",
            "click BattleField/史莱姆",
            "waitfor screen> " + PetSkills + "Com_None/Txt_Name",
            "click " + PetSkills + "Com_None",
            "waitfor screen> BattleField/史莱姆/worldUI/hpSlider | 110",
            "waitfor screen> " + Shown,
            "click UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation/Btn_Escape",
            "waitfor screen> " + PetSkills + "Com_Skill2/Txt_Name | 攻击",
            "click " + PetSkills + "Com_Skill2");
        TestHost.InOrder(trace, "BattleField/史莱姆/worldUI/hpSlider | 110", "screen> UIRoot/MapSidebarPanel/Txt_Coordinate");
    }

    /// <summary>Asks for the peak contest's detail (activity 15), as the activity panel's ladder tab does.</summary>
    public static void AskLadder(List<string> trace)
    {
        Manager<ActivityManager>.Instance.SendActivity("活动信息", PlayerDataHolder.MainPlayerUid, 15);
    }

    /// <summary>The sign-up of the ladder tab: a name too short, a good one, the same character again.</summary>
    public static void LadderSignUps(List<string> trace)
    {
        foreach (string name in new[] { "雷", "雷霆战队", "雷霆二队" })
        {
            Manager<ActivityManager>.Instance.SendPVPSkyLadder("战队报名", 15, PlayerDataHolder.MainPlayerUid, name);
        }
    }

    /// <summary>Buys the first goods of the ladder shop, as its buy button does with the row chosen.</summary>
    public static void BuyLadderGoods(List<string> trace)
    {
        Manager<ActivityManager>.Instance.SendPVPSkyLadder("兑换商品", Manager<ActivityManager>.Instance.PVPSkyActivityID, PlayerDataHolder.MainPlayerUid, "", 1, 1);
    }

    /// <summary>The ladder's activity and its shop rows, none bought yet, are kept for the ladder shop.</summary>
    public static void LadderKept(List<string> trace)
    {
        Assert.Equal(15, Manager<ActivityManager>.Instance.PVPSkyActivityID);
        Assert.Equal(new[] { 1, 2 }, Manager<ActivityManager>.Instance.GetPVPSkyShopBuyByUid(PlayerDataHolder.MainPlayerUid).Where(p => p.Value == 0).Select(p => p.Key).OrderBy(k => k));
    }

    [Fact]
    public void PvpLadderGivesItsSeasonSignsUpByNameAndSellsForItsCoins()
    {
        List<string> trace = m_Game.Do(t => t.Count(l => l.Contains("-> LSSPROTO_ACTIVITY_FUNC")) == 5, 10,
            "call P04BoardsTests.AskLadder",
            "waitfor -> LSSPROTO_ACTIVITY_FUNC",
            "wait 0.5",
            "call P04BoardsTests.LadderKept",
            "call P04BoardsTests.LadderSignUps",
            "call P04BoardsTests.BuyLadderGoods");
        // refused: the name too short, the second name (signed up already), the goods (no coins in the bag)
        Assert.Equal(3, trace.Count(l => l.Contains("-> LSSPROTO_MESSAGEBOX_FUNC")));
        trace = m_Game.Do(t => t.Any(l => l.StartsWith("screen> UIRoot/MessageBoxPanel/")), 5);
        Assert.Contains(trace, l => l.StartsWith("screen> UIRoot/MessageBoxPanel/") && (l.EndsWith("| 战队名字需2到6个字") || l.EndsWith("| 已经报名") || l.EndsWith("| 兑换所需的货币不足")));
        Assert.Contains(m_Game.Do(t => t.Any(l => l.Contains("<- LSSPROTO_MESSAGEBOX_FUNC")), 5, "click UIRoot/MessageBoxPanel/Btn_Confirm"),
            l => l.Contains("<- LSSPROTO_MESSAGEBOX_FUNC"));                     // the box's answer: it closes
    }

    [Fact]
    public void LadderTabFromTheSidebarShowsItsRanksRefusesASignUpWithoutTeamAndOpensItsShop()
    {
        const string Ladder = "UIRoot/ActivityPanel/Com_PVPSkyLadder/";
        const string Shop = "UIRoot/PVPSkyStoreExchangePanel/";
        const string Bread = Shop + "Com_ItemInfoInStore/URollv_itemInfo/Viewport/Content/Txt_discribtion(Clone) | 刚出炉的松软面包";
        List<string> trace = m_Game.Do(t => t.Any(l => l.EndsWith(Bread)), 10,
            "click UIRoot/MapSidebarPanel/Btn_PVPSky",
            "waitfor screen> " + Ladder + "Txt_Season | 当前赛季：S3",
            "click " + Ladder + "Btn_SignUp",                                  // no team: refused before asking a name
            "click " + Ladder + "Btn_ExchangeStory",
            "waitfor screen> " + Shop + "GRoll_itemList/Viewport/Content/Cell1/Txt_Name",
            "click " + Shop + "GRoll_itemList/Viewport/Content/Cell1");         // the bread: its name and description
        Assert.Contains(trace, l => l.Contains(Ladder + "GRoll_RankList/Viewport/Content/Cell0/Txt_TwoText | 疾风"));   // the teams by score
        TestHost.InOrder(trace, Ladder + "Txt_Champion | 赛季冠军名字：疾风", "[Tip] 需要组队才能报名",
            Shop + "GRoll_itemList/Viewport/Content/Cell0/Com_PetAndItem/Com_Item/Txt_Num | 0/5", Bread);   // none bought of 5
        m_Game.Do(t => true, 3, "click " + Shop + "Btn_Close", "click UIRoot/ActivityPanel/Btn_Close");
    }

    [Fact]
    public void WatchingAnotherPlayersBattleShowsItsFightersAndTheBarrage()
    {
        using var second = new SecondPlayer();
        const string Spectate = "UIRoot/SpectateMainPanel/";
        const string Row = Spectate + "URollv_ListWatch/Viewport/Content/Com_watchListObj(Clone)/";
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("Com_BulletPanel") && l.Contains("| 加油")), 15,
            "click UIRoot/MapSidebarPanel/Btn_Watch",
            "waitfor screen> " + Row + "Txt_RoleName | 第二玩家的录像",
            "click " + Row + "Btn_Start",
            "waitfor screen> BattleField/第二玩家/worldUI/nameLabel | 第二玩家",
            "type UIRoot/ChatPanel/Com_ChatMini/Com_Bullet/ITxt_Input 加油",
            "click UIRoot/ChatPanel/Com_ChatMini/Com_Bullet/Btn_SendBullet");
        TestHost.InOrder(trace, Spectate + "URollv_ListMap/Viewport/Content/Com_MapObj(Clone)/Name | 新手村",
            Row + "Com_PlayerHead1/Txt_Level | 3", "screen> BattleField/第二玩家/worldUI/nameLabel", "<- LSSPROTO_WATCH_BATTLE_FUNC",
            "-> LSSPROTO_WATCH_BATTLE_FUNC", "Com_BulletPanel");
        Assert.DoesNotContain(trace, l => l.Contains("UIRoot/BattlePanel/Com_BattleOperation/Com_PlayerOperation"));   // no commands while watching
        trace = m_Game.Do(t => t.Any(l => l.Contains("screen> UIRoot/MapSidebarPanel/Txt_Coordinate")), 10,
            "click UIRoot/BattlePanel/Com_BattleWatch/Btn_End");
        Assert.Contains(trace, l => l.Contains("<- LSSPROTO_BATTLE_FUNC"));
    }

    /// <summary>
    /// The second account on the game socket, as the client frames it (12-byte header, protobuf body): it logs in,
    /// enters the map and meets a battle in place, then waits there without commands while the test watches it.
    /// </summary>
    private sealed class SecondPlayer : IDisposable
    {
        private readonly TcpClient m_Client = new TcpClient("127.0.0.1", 18090);
        private readonly Thread m_Reader;

        public SecondPlayer()
        {
            NetworkStream stream = m_Client.GetStream();
            m_Reader = new Thread(() => { try { var buf = new byte[4096]; while (stream.Read(buf, 0, buf.Length) > 0) { } } catch (Exception) { } }) { IsBackground = true };
            m_Reader.Start();
            Send(59, Field(1, "13800000002-1").Concat(Field(2, "123456")).ToArray());   // LOGIN
            Send(15, new byte[0]);                                                       // CHARLOGIN
            Send(8, Field(1, "开始挂机").Concat(Field(99, "13800000002-1")).ToArray());   // AUTOBATTLE
            Thread.Sleep(500);
        }

        private void Send(ushort id, byte[] body)
        {
            var frame = new byte[12 + body.Length];
            BitConverter.GetBytes((ushort)body.Length).CopyTo(frame, 0);
            BitConverter.GetBytes(id).CopyTo(frame, 2);
            BitConverter.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()).CopyTo(frame, 4);
            body.CopyTo(frame, 12);
            m_Client.GetStream().Write(frame, 0, frame.Length);
        }

        /// <summary>A string field of a protobuf message: tag, length, UTF-8 bytes.</summary>
        private static IEnumerable<byte> Field(int number, string value)
        {
            byte[] text = Encoding.UTF8.GetBytes(value);
            return Varint((number << 3) | 2).Concat(Varint(text.Length)).Concat(text);
        }

        private static IEnumerable<byte> Varint(int value)
        {
            for (; value >= 0x80; value >>= 7)
            {
                yield return (byte)(value | 0x80);
            }
            yield return (byte)value;
        }

        public void Dispose()
        {
            m_Client.Close();
        }
    }
}
