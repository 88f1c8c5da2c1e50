using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

/// <summary>
/// The world, on one logged-in game on the start map against the game server stand-in: what
/// stands on the map, walking by tap and joystick, sprinting, talking to NPCs (their windows, typed words, the healer),
/// picking one of several things on a cell, the world map and the chat bar's place list with the auto-walk mark, the
/// quest log and digging for treasure.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P03WorldTests : IClassFixture<TestHost.Game>
{
    private const string Window = "UIRoot/UI_WindowsMessage/";
    private const string Healer = "UIRoot/UI_INJURY/";
    private const string Pick = "UIRoot/EntityInteractionPanel/Com_Entitys/GRoll_Entitys/Viewport/Content/";
    private const string World = "UIRoot/WorldMapPanel/";

    private static TestHost.Game s_LoggedIn;
    private static List<string> s_Login;
    private readonly TestHost.Game m_Game;

    public P03WorldTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            s_Login = EnterTheMap(game);
            s_LoggedIn = game;
        }
    }

    /// <summary>Logs in and closes the limit sale that the first map load opens over the map.</summary>
    internal static List<string> EnterTheMap(TestHost.Game game)
    {
        List<string> trace = game.LogIn();
        game.Do(t => true, 5, "click UIRoot/LimitSalePanel/Btn_Close", "wait 0.2");
        return trace;
    }

    [Fact]
    public void EnteringTheMapShowsItsNameAndWhatStandsOnItWithTheirLabels()
    {
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 10, "screen");

        TestHost.InOrder(s_Login,
            "game 13800000001-1 -> LSSPROTO_DUNGEON_FUNC",
            "game 13800000001-1 -> LSSPROTO_MAP_NAME_FUNC",
            "game 13800000001-1 -> LSSPROTO_MAP_CHECK_FUNC",               // the warp's region differs from the shipped map
            "game 13800000001-1 -> LSSPROTO_UPDATE_OBJ_FUNC",
            "screen> UIRoot/MapNamePanel/Txt_Name | 新手村");
        Assert.Contains("Entities/村长/worldUI/nameLabel | 村长", trace);
        Assert.Contains("Entities/医生/worldUI/nameLabel | 医生", trace);
        Assert.Contains("Entities/500 魔币/worldUI/nameLabel | 500 魔币", trace);   // gold, by its amount
        Assert.Contains("Entities/小瓶回复药/worldUI/nameLabel | 小瓶回复药", trace); // an item
        Assert.Contains("Entities/迷路的乌力/worldUI/nameLabel | 迷路的乌力", trace); // a pet
        Assert.Contains("Entities/CharacterEntity/worldUI/nameLabel | 测试角色", trace);
    }

    [Fact]
    public void TappedNpcWalksNearThenItsWindowRepliesLeadOnAndCancelCloses()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.StartsWith("screen> UIRoot/UI_WIDEMESSAGE/Txt_Content")), 15,
            "click Entities/村长", "waitfor screen> " + Window + "Btn_Commond1/Text | 村子的事", "click " + Window + "Btn_Commond1");
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_LOOK_FUNC",
            "screen> " + Window + "Btn_Close/Text | 取 消",
            "screen> " + Window + "Txt_Content | 欢迎来到新手村，年轻的冒险者！想了解些什么？",
            "game 13800000001-1 <- LSSPROTO_WINDOWS_FUNC",                  // 65: the picked line
            "screen> UIRoot/UI_WIDEMESSAGE/Txt_Title | 村长",
            "screen> UIRoot/UI_WIDEMESSAGE/Txt_Content | 新手村是冒险开始的地方。");

        trace = m_Game.Do(t => true, 10, "click UIRoot/UI_WIDEMESSAGE/Btn_Submit", "click Entities/村长",
            "waitfor screen> " + Window + "Btn_Close/Text | 取 消", "click " + Window + "Btn_Close",
            "waitfor game 13800000001-1 -> LSSPROTO_WINDOWS_FUNC", "until P03WorldTests.NoWindow", "screen");
        Assert.DoesNotContain(trace.SkipWhile(l => l != "== screen =="), l => l.StartsWith(Window));   // the server's Close window
    }

    [Fact]
    public void WordsTypedToAnNpcGetItsAnswerInTheChatStrip()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("村长</color></link>：你好啊，冒险者！")), 15,
            "click Entities/村长/worldUI/npcChatButton", "waitfor screen> UIRoot/NPCChatPanel/ITxt_Message",
            "type UIRoot/NPCChatPanel/ITxt_Message 村长你好", "click UIRoot/NPCChatPanel/Btn_Send");

        TestHost.InOrder(trace, "game 13800000001-1 <- LSSPROTO_TALK_FUNC", "game 13800000001-1 -> LSSPROTO_TALK_FUNC",
            "screen> UIRoot/ChatPanel/Com_ChatMini/URollv_Mini/Viewport/Content/Com_SystemChatMessage(Clone)/Txt_Msg | <indent=6px><pos=80px><link=\"privateChat\"><color=#02d3d2>村长</color></link>：你好啊，冒险者！");
    }

    [Fact]
    public void HealerListsTheWoundedWithTheirPricesAndHealsForTheGoldAndRefusesWhenItIsShort()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains(Window + "Txt_Content | 治疗完毕")), 15,
            "click Entities/医生", "waitfor screen> " + Healer + "Com_TreatmentTargets2/Txt_Name | 乌力", "click " + Healer + "Btn_submit");

        TestHost.InOrder(trace,
            "screen> " + Healer + "Com_TreatmentTargets1/Txt_Name | 测试角色",   // the character, then its pets
            "screen> " + Healer + "Com_TreatmentTargets2/Txt_Name | 乌力",
            "game 13800000001-1 <- LSSPROTO_WINDOWS_FUNC",                       // "7": all of them
            "screen> UIRoot/PlayerSidebarPanel/Txt_Hp | 150/150",
            "screen> " + Window + "Txt_Content | 治疗完毕，花费");

        trace = m_Game.Do(t => t.Any(l => l.Contains(Window + "Txt_Content | 魔币不足")), 15, "click " + Window + "Btn_Commond1",
            "call P03WorldTests.WoundAndSpend", "click Entities/医生", "waitfor screen> " + Healer + "Btn_submit", "click " + Healer + "Btn_submit");
        m_Game.Do(t => true, 5, "click " + Window + "Btn_Commond1", "call P03WorldTests.RestoreGold");
        Assert.Contains(trace, l => l.Contains(Window + "Txt_Content | 魔币不足，治疗需要120魔币。"));
        Assert.DoesNotContain(trace, l => l.Contains("-> LSSPROTO_UPDATE_PLAYER_FUNC"));          // nothing paid, nothing healed
    }

    [Fact]
    public void TappedCellWithSeveralThingsOffersThemAndPicksUpGoldItemAndPet()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.StartsWith("screen> " + Pick + "Cell2/Txt_Name")), 15, "click Entities/小瓶回复药");
        TestHost.InOrder(trace, "screen> " + Pick + "Cell0/Txt_Name | 小瓶回复药", "screen> " + Pick + "Cell1/Txt_Name | 500 魔币",
            "screen> " + Pick + "Cell2/Txt_Name | 迷路的乌力");

        trace = m_Game.Do(t => t.Count(l => l.Contains("-> LSSPROTO_CLEAR_OBJ_FUNC")) == 3, 15,
            "call P03WorldTests.LogGoldAndPets", "click " + Pick + "Cell1", "waitfor -> LSSPROTO_CLEAR_OBJ_FUNC",
            "click Entities/小瓶回复药", "waitfor screen> " + Pick + "Cell1/Txt_Name | 迷路的乌力", "wait 0.3", "click " + Pick + "Cell0",
            "waitfor -> LSSPROTO_CLEAR_OBJ_FUNC", "click Entities/迷路的乌力", "waitfor screen> UIRoot/EntityInteractionPanel/Com_PetHead",
            "click UIRoot/EntityInteractionPanel/Com_PetHead");
        string before = trace.First(l => l.StartsWith("gold="));
        int gold = int.Parse(before.Substring(5, before.IndexOf(' ') - 5));
        string want = "gold=" + (gold + 500) + " pets=" + (int.Parse(before.Substring(before.IndexOf("pets=") + 5)) + 1);
        AppDomain.CurrentDomain.SetData("World.want", want);
        List<string> after = m_Game.Do(t => t.Any(l => l.StartsWith("gold=")), 5, "wait 0.5", "until P03WorldTests.GoldAndPetsAsWanted", "call P03WorldTests.LogGoldAndPets");
        TestHost.InOrder(trace, "-> LSSPROTO_CLEAR_OBJ_FUNC", "-> LSSPROTO_ITEM_FUNC", "-> LSSPROTO_CLEAR_OBJ_FUNC", "-> LSSPROTO_UPDATE_PET_FUNC");
        Assert.True(after.Contains(want), want + "\n" + string.Join("\n", trace.Concat(after).Where(l => !l.StartsWith("screen>"))));
        Assert.DoesNotContain(m_Game.Do(t => t.Contains("== end =="), 5, "screen"), l => l.StartsWith("Entities/500 魔币") || l.StartsWith("Entities/迷路的乌力"));
    }

    [Fact]
    public void WalkingByTapByJoystickAndSprintingReportsTheSteps()
    {
        List<string> trace = m_Game.Do(t => t.Count(l => l.StartsWith("at ")) == 2, 10, "call P03WorldTests.LogPlace", "tap 767 375",
            "until P03WorldTests.Moved", "call P03WorldTests.LogPlace");
        List<string> walk = m_Game.Do(t => t.Count(l => l.StartsWith("at ")) == 2, 10, "call P03WorldTests.LogPlace",
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Sprint", "waitfor -> LSSPROTO_UPDATE_PLAYER_FUNC", "wait 0.1", "screen",
            "swipe 667 375 667 275 1", "wait 0.3", "call P03WorldTests.LogPlace");
        m_Game.Do(t => true, 5, "click UIRoot/ChatPanel/Com_ChatMini/Btn_Sprint", "wait 0.3");

        List<string> places = trace.Concat(walk).Where(l => l.StartsWith("at ")).ToList();
        Assert.NotEqual(places[0], places[1]);                              // the tap: to the right of the player
        Assert.NotEqual(places[2], places[3]);                              // the joystick: downwards
        TestHost.InOrder(trace, "<- LSSPROTO_WALK_FUNC");
        TestHost.InOrder(walk, "<- LSSPROTO_TALK_FUNC", "-> LSSPROTO_UPDATE_PLAYER_FUNC", "UIRoot/ChatPanel/Com_ChatMini/Btn_Sprint/end",  // the sprint mark
            "<- LSSPROTO_WALK_FUNC", "screen> UIRoot/MapSidebarPanel/Txt_Coordinate | " + places[3].Substring(3));
    }

    [Fact]
    public void WorldMapAndPlaceListWalkToAPlaceWithTheAutoWalkMark()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.StartsWith("screen> UIRoot/AutoPathFindingPanel/Txt_AutoPath")), 15,
            "click UIRoot/MapSidebarPanel/Btn_Bg", "waitfor screen> " + World + "Txt_Name | 新手村", "click " + World + "Obj_OtherWin/Btn_RightArrow",
            "click " + World + "Obj_TipsMapList/URollv_TipsMapListScrollView/Viewport/Content/Com_MapListName(Clone):3",
            "waitfor screen> " + World + "Obj_NavigateWin/Obj_NavigateMain/Txt_NavigateXY | (47,47)",
            "click " + World + "Obj_NavigateWin/Obj_NavigateMain/Btn_NavigateSubmit");
        Assert.Contains(trace, l => l == "screen> " + World + "Obj_NavigateWin/Obj_NavigateMain/Txt_NavigateName | 医生");

        trace = m_Game.Do(t => t.Any(l => l == "screen> UIRoot/MapSidebarPanel/Txt_Coordinate | 44,51"), 20, "click " + World + "Btn_Close",
            "waitfor screen> UIRoot/MapSidebarPanel/Txt_Coordinate | 47,47", "click UIRoot/ChatPanel/Com_ChatMini/Btn_Navigation",
            "waitfor screen> UIRoot/ChatPanel/Com_ChatMini/Com_Maps/Rollv_Maps/Viewport/Content/Com_MapName(Clone)/Txt_Name | 道具店",
            "click UIRoot/ChatPanel/Com_ChatMini/Com_Maps/Rollv_Maps/Viewport/Content/Com_MapName(Clone):1");
        Assert.Contains(trace, l => l.StartsWith("screen> UIRoot/AutoPathFindingPanel/Txt_AutoPath"));
    }

    [Fact]
    public void QuestLogShowsTheTreeAndTheChosenQuestsDetailsAndRewardsAndThePartyTabItsCreateView()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("Txt_Message | 到新手村")), 10,
            "click UIRoot/MissionSidebarPanel/Tog_Task", "click UIRoot/MissionSidebarPanel/Tog_Task");
        const string Tree = "screen> UIRoot/taskPanel/Rollv_TaskNameScrollView/Viewport/Content/";
        TestHost.InOrder(trace, Tree + "Com_PageToggle(Clone)/Name | 主线任务", Tree + "Com_PageSecondBtn(Clone)/Txt_Name | 初到新手村(0/1)",
            Tree + "Com_PageThirdBtn(Clone)/Txt_Name | 拜见村长", Tree + "Com_PageToggle(Clone)/Name | 支线任务");
        TestHost.InOrder(trace, "screen> UIRoot/taskPanel/Obj_Have/Txt_TaskTitle | 拜见村长",
            "screen> UIRoot/taskPanel/Obj_Have/Tran_ItemGroup/Com_TaskDropItem(Clone)/Txt_Num | 100");   // the gold reward
        trace = m_Game.Do(t => t.Contains("== end =="), 5, "click UIRoot/taskPanel/Btn_Close", "click UIRoot/MissionSidebarPanel/Tog_Team", "screen",
            "click UIRoot/MissionSidebarPanel/Tog_Task");
        Assert.Contains("UIRoot/MissionSidebarPanel/Com_CreateTeam/Btn_CreateTeam", trace);   // the party tab without a party
    }

    [Fact]
    public void AnotherPlayerEnteringIsSeenWalksAndFollowsThePlayerInAParty()
    {
        Dictionary<string, int> worn = TestHost.World.FindRole("13800000002-1").Character.Worn;
        lock (TestHost.World)
        {
            worn["光环"] = 801;                                                  // the second player wears 微光
        }
        List<string> trace = m_Game.Do(t => t.Any(l => l.StartsWith("screen> Entities/第二玩家/worldUI/nameLabel")), 10, "call P03WorldTests.SecondEnters",
            "waitfor screen> Entities/第二玩家/worldUI/nameLabel", "call P03WorldTests.SecondWearsTheHalo");
        lock (TestHost.World)
        {
            worn.Remove("光环");
        }
        TestHost.InOrder(trace, "game 13800000002-1 <- LSSPROTO_CHARLOGIN_FUNC", "game 13800000001-1 -> LSSPROTO_UPDATE_OBJ_FUNC",
            "screen> Entities/第二玩家/worldUI/nameLabel | 第二玩家");

        trace = m_Game.Do(t => t.Any(l => l == "第二玩家 at 53,49"), 10, "call P03WorldTests.SecondWalks", "until P03WorldTests.SecondArrived", "call P03WorldTests.LogSecond");
        TestHost.InOrder(trace, "game 13800000001-1 -> LSSPROTO_OBJ_ADDITIONAL_FUNC", "第二玩家 at 53,49");   // walked where the server said

        trace = m_Game.Do(t => t.Count(l => l.StartsWith("第二玩家 at ")) == 2, 10, "call P03WorldTests.Party", "call P03WorldTests.LogSecond",
            "tap 567 375", "until P03WorldTests.SecondMoved", "call P03WorldTests.LogSecond");
        m_Game.Do(t => true, 5, "call P03WorldTests.NoParty", "call P03WorldTests.SecondLeaves");
        List<string> places = trace.Where(l => l.StartsWith("第二玩家 at ")).ToList();
        Assert.NotEqual(places[0], places[1]);                                   // the member followed its leader
    }

    /// <summary>In the game's context: the character is wounded again on the server and has too little gold for the healer.</summary>
    private static void WoundAndSpend(List<string> trace)
    {
        SetOnServer("Hp", 30);
        SetOnServer("Gold", 1);
    }

    /// <summary>In the game's context: the server's character gets back the gold the client was last told.</summary>
    private static void RestoreGold(List<string> trace) => SetOnServer("Gold", PlayerDataHolder.playerData.gold);

    /// <summary>A field of the test account's character in the server stand-in's world (it runs in the test's own load context).</summary>
    private static void SetOnServer(string field, object value)
    {
        Type host = AssemblyLoadContext.Default.LoadFromAssemblyName(typeof(P03WorldTests).Assembly.GetName()).GetType(nameof(TestHost));
        object world = host.GetField("s_World", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        object role = world.GetType().GetMethod("FindRole").Invoke(world, new object[] { "13800000001-1" });
        object character = role.GetType().GetField("Character").GetValue(role);
        lock (world)
        {
            character.GetType().GetField(field).SetValue(character, value);
        }
    }

    private static void LogGoldAndPets(List<string> trace) => Console.WriteLine(goldAndPets());

    /// <summary>The gold and the pets are as the test wants them ("World.want"): their replies are in.</summary>
    private static void GoldAndPetsAsWanted(List<string> trace) => Assert.Equal((string)AppDomain.CurrentDomain.GetData("World.want"), goldAndPets());

    private static string goldAndPets() => "gold=" + PlayerDataHolder.playerData.gold + " pets=" + PlayerDataHolder.petDatas.Count(p => p != null && p.useFlag != 0);

    /// <summary>The second player's connection, in the game's context.</summary>
    private static SecondPlayerOnMap s_Second;

    private static void SecondEnters(List<string> trace) => s_Second = new SecondPlayerOnMap();

    private static void SecondWalks(List<string> trace) => s_Second.Walk(53, 49);

    private static void SecondLeaves(List<string> trace) => s_Second.Dispose();

    private static void LogSecond(List<string> trace)
    {
        s_SecondAt = secondAt();
        Console.WriteLine("第二玩家 at " + s_SecondAt);
    }

    /// <summary>Where LogSecond saw the second player last.</summary>
    private static string s_SecondAt;

    private static string secondAt()
    {
        EntityBase second = EntityContainer.entities.Values.First(e => e.name == "第二玩家");
        return second.location.x + "," + second.location.y;
    }

    /// <summary>The second player is drawn with the halo it wears.</summary>
    private static void SecondWearsTheHalo(List<string> trace) => Assert.Equal(80001, ((CharacterEntity)EntityContainer.entities.Values.First(e => e.name == "第二玩家")).DisplaySys.GetCurHaloId());

    /// <summary>The second player has walked where SecondWalks sent it.</summary>
    private static void SecondArrived(List<string> trace) => Assert.Equal("53,49", secondAt());

    /// <summary>The second player has left where LogSecond saw it.</summary>
    private static void SecondMoved(List<string> trace) => Assert.NotEqual(s_SecondAt, secondAt());

    /// <summary>The server's window is closed.</summary>
    private static void NoWindow(List<string> trace) => Assert.Null(UnityEngine.PlayerLoopStandIn.FindActiveByPath(Window.TrimEnd('/')));

    /// <summary>In the game's context: the party the team replies give, the player leading and the second player in it.</summary>
    private static void Party(List<string> trace)
    {
        EntityBase second = EntityContainer.entities.Values.First(e => e.name == "第二玩家");
        PlayerDataHolder.teamData.SetValue(Member(Manager<PlayerManager>.Instance.playerEntity.data), 0);
        PlayerDataHolder.teamData.SetValue(Member(((CharacterEntity)second).data), 1);
        PlayerDataHolder.RefreshData(DataRefreshType.PartyInfo, PlayerDataHolder.MainPlayerUid);
    }

    /// <summary>A member entry (Proto_TeamInfo, which the test sees both in the game and in the server).</summary>
    private static object Member(CharacterData who)
    {
        Type info = PlayerDataHolder.teamData.GetType().GetElementType();
        object member = Activator.CreateInstance(info);
        info.GetProperty("UseFlag").SetValue(member, 1);
        info.GetProperty("ObjIndex").SetValue(member, who.objindex);
        object player = Activator.CreateInstance(info.GetProperty("Player").PropertyType);
        player.GetType().GetProperty("Uid").SetValue(player, who.id);
        player.GetType().GetProperty("Name").SetValue(player, who.name);
        info.GetProperty("Player").SetValue(member, player);
        return member;
    }

    private static void NoParty(List<string> trace)
    {
        PlayerDataHolder.teamData[0] = null;
        PlayerDataHolder.teamData[1] = null;
        PlayerDataHolder.RefreshData(DataRefreshType.PartyInfo, PlayerDataHolder.MainPlayerUid);
    }

    private static void LogPlace(List<string> trace) => Console.WriteLine("at " + (s_At = place()));

    /// <summary>Where LogPlace saw the player last.</summary>
    private static string s_At;

    private static string place() => PlayerDataHolder.location.x + "," + PlayerDataHolder.location.y;

    /// <summary>The player has left where LogPlace saw it.</summary>
    private static void Moved(List<string> trace) => Assert.NotEqual(s_At, place());
}

/// <summary>
/// A second player on the game socket (the README's second account), framed as NetworkClient frames it: a 12-byte
/// header (body length, LSSPROTO id, Unix ms) and the protobuf body, written field by field. It logs in, enters the
/// map and walks; what the server sends it is read and dropped.
/// </summary>
internal sealed class SecondPlayerOnMap : IDisposable
{
    private readonly System.Net.Sockets.TcpClient m_Client = new System.Net.Sockets.TcpClient("127.0.0.1", 18090);

    public SecondPlayerOnMap()
    {
        var stream = m_Client.GetStream();
        new System.Threading.Thread(() => { try { while (stream.Read(new byte[4096], 0, 4096) > 0) { } } catch (Exception) { } }) { IsBackground = true }.Start();
        Send(59, o => { o.WriteTag(1, Google.Protobuf.WireFormat.WireType.LengthDelimited); o.WriteString("13800000002-1"); o.WriteTag(2, Google.Protobuf.WireFormat.WireType.LengthDelimited); o.WriteString("123456"); });
        Send(15, o => { });
    }

    public void Walk(int x, int y) => Send(131, o => { o.WriteTag(1, Google.Protobuf.WireFormat.WireType.Varint); o.WriteInt32(x); o.WriteTag(2, Google.Protobuf.WireFormat.WireType.Varint); o.WriteInt32(y); });

    /// <summary>A frame of the message id (LSSPROTO: 59 LOGIN, 15 CHARLOGIN, 131 WALK; the test sees that enum twice, in the game and the server).</summary>
    private void Send(ushort id, Action<Google.Protobuf.CodedOutputStream> body)
    {
        var ms = new System.IO.MemoryStream();
        var o = new Google.Protobuf.CodedOutputStream(ms);
        body(o);
        o.Flush();
        byte[] b = ms.ToArray(), frame = new byte[12 + b.Length];
        BitConverter.GetBytes((ushort)b.Length).CopyTo(frame, 0);
        BitConverter.GetBytes(id).CopyTo(frame, 2);
        BitConverter.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()).CopyTo(frame, 4);
        b.CopyTo(frame, 12);
        m_Client.GetStream().Write(frame, 0, frame.Length);
        System.Threading.Thread.Sleep(200);
    }

    public void Dispose() => m_Client.Close();
}
