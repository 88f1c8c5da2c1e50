using System;
using System.Collections.Generic;
using System.Linq;
using LuaInterface;
using Xunit;

/// <summary>
/// The world: from the start map across maps against the game server stand-in: warping from map to
/// map and into a dungeon by the chat bar's place list with the transition and the map name, back again, and digging for
/// treasure there; one login a class, as each test leaves the character elsewhere.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P03TravelTests : IClassFixture<TestHost.Game>
{
    private const string Places = "UIRoot/ChatPanel/Com_ChatMini/Com_Maps/Rollv_Maps/Viewport/Content/Com_MapName(Clone)";
    private const string Nav = "UIRoot/ChatPanel/Com_ChatMini/Btn_Navigation";

    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P03TravelTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            P03WorldTests.EnterTheMap(game);
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void WarpsLeadToTheGrasslandIntoTheMazeAndBackWithTheirNames()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l == "screen> UIRoot/MapNamePanel/Txt_Name | 村外草原"), 30,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Sprint", "click " + Nav, "waitfor screen> " + Places + "/Txt_Name | 往村外草原",
            "click " + Places + ":4");
        TestHost.InOrder(trace, "screen> UIRoot/AutoPathFindingPanel/Txt_AutoPath | 自动寻路中", "<- LSSPROTO_MAP_EVENT_FUNC",
            "-> LSSPROTO_DUNGEON_FUNC", "-> LSSPROTO_MAP_NAME_FUNC", "screen> UIRoot/MapSidebarPanel/Txt_Name | 村外草原");
        Assert.Contains(trace, l => l == "screen> Entities/草原守卫/worldUI/nameLabel | 草原守卫");
        Assert.DoesNotContain(trace.SkipWhile(l => l != "screen> UIRoot/MapSidebarPanel/Txt_Name | 村外草原"), l => l.StartsWith("screen> Entities/村长"));   // the old map's NPCs are gone

        trace = m_Game.Do(t => t.Any(l => l == "screen> UIRoot/MapNamePanel/Txt_Name | 试炼迷宫1层"), 30,
            "click " + Nav, "waitfor screen> " + Places + "/Txt_Name | 试炼迷宫入口", "click " + Places + ":2");
        Assert.Contains(trace, l => l == "screen> UIRoot/MapSidebarPanel/Txt_Name | 试炼迷宫1层");       // a dungeon: map id 1

        trace = m_Game.Do(t => t.Any(l => l == "screen> UIRoot/MapNamePanel/Txt_Name | 新手村"), 30,
            "call P03TravelTests.WalkToTheMazeExit", "waitfor screen> UIRoot/MapNamePanel/Txt_Name | 村外草原",
            "click " + Nav, "waitfor screen> " + Places + "/Txt_Name | 回新手村", "click " + Places + ":3");
        Assert.Contains(trace, l => l == "screen> UIRoot/MapSidebarPanel/Txt_Coordinate | 59,50");
    }

    /// <summary>In the game's context: a tap on the maze's exit cell (MapManager's walk to a cell).</summary>
    private static void WalkToTheMazeExit(List<string> trace) => Manager<PlayerManager>.Instance.playerEntity.MoveTo(new UnityEngine.Vector2Int(3, 3));
}

/// <summary>
/// The world: the quest's auto-walk to its NPC across maps, as the mission scripts drive it through
/// the Lua stand-in (LuaMissionLib's SetMovePoint and SetTalkNpc), and digging for treasure once a map change shows the
/// dig button; each test walks from wherever the other left the character.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P03QuestWalkTests : IClassFixture<TestHost.Game>
{
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P03QuestWalkTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            P03WorldTests.EnterTheMap(game);
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void QuestRunWalksAcrossTheWarpToItsNpcAndTalks()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l == "screen> UIRoot/UI_WindowsMessage/Txt_Name | 草原守卫"), 40,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Sprint", "call P03QuestWalkTests.RunTheGrasslandQuest");
        TestHost.InOrder(trace, "screen> UIRoot/AutoPathFindingPanel/Txt_AutoPath | 自动寻路中", "<- LSSPROTO_MAP_EVENT_FUNC",
            "screen> UIRoot/MapSidebarPanel/Txt_Name | 村外草原", "<- LSSPROTO_LOOK_FUNC",
            "screen> UIRoot/UI_WindowsMessage/Txt_Content | 前方（20,20）是试炼迷宫的入口，小心行事。");
        m_Game.Do(t => true, 5, "click UIRoot/UI_WindowsMessage/Btn_Commond1", "click UIRoot/ChatPanel/Com_ChatMini/Btn_Sprint", "wait 0.3");
    }

    [Fact]
    public void BackOnTheTreasureMapDiggingNeedsTheShovelWornAndLeavesTheFindAtTheFeet()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("需要装备挖宝铲后才能挖宝哦")), 30, "click UIRoot/ChatPanel/Com_ChatMini/Btn_Sprint", "call P03QuestWalkTests.GoToTheGrassland",
            "waitfor screen> UIRoot/MapSidebarPanel/Txt_Coordinate | 12,12", "call P03QuestWalkTests.BackToTheVillage",
            "waitfor screen> UIRoot/MapNamePanel/Txt_Name | 新手村", "wait 0.5", "click UIRoot/ToolbarPanel/Btn_Dig", "wait 0.3");
        TestHost.InOrder(trace, "需要装备挖宝铲后才能挖宝哦");               // the dig button shows on the treasure map

        trace = m_Game.Do(t => t.Any(l => l.StartsWith("screen> Entities/200 魔币")), 20,
            "click Entities/挖宝铲", "waitfor screen> UIRoot/EntityInteractionPanel/Com_item", "click UIRoot/EntityInteractionPanel/Com_item",
            "waitfor -> LSSPROTO_ITEM_FUNC", "until P03QuestWalkTests.WearTheShovel", "waitfor -> LSSPROTO_ITEM_FUNC", "wait 0.3",
            "click UIRoot/ToolbarPanel/Btn_Dig");
        TestHost.InOrder(trace, "screen> UIRoot/PlayerTransportPanel/Txt_BtnName | 立即挖掘", "screen> UIRoot/PlayerTransportPanel/USld_GoTo | 0.",
            "<- LSSPROTO_SHOVEL_TREASURE", "-> LSSPROTO_UPDATE_OBJ_FUNC");
    }


    /// <summary>
    /// In the game's context: the grassland quest's script calls (through the Lua stand-in, as a script would), then the
    /// quest log's go (TaskManager.RunTask).
    /// </summary>
    private static void RunTheGrasslandQuest(List<string> trace)
    {
        LuaState lua = LuaClient.GetMainState();
        lua.GetFunction("SetMovePoint").Call(2, 15, 11, 1001);
        lua.GetFunction("SetTalkNpc").Call(2, 5);
        Manager<TaskManager>.Instance.RunTask(MissionDataHolder.DataDic[2]);
    }

    /// <summary>In the game's context: an auto-walk to a point of the grassland (over the warp from the start map).</summary>
    private static void GoToTheGrassland(List<string> trace) => Manager<PlayerManager>.Instance.playerEntity.MoveTo(new MapPoint(1001, 12, 12));

    /// <summary>In the game's context: an auto-walk back to the start map, whose map change shows the dig button.</summary>
    private static void BackToTheVillage(List<string> trace) => Manager<PlayerManager>.Instance.playerEntity.MoveTo(new MapPoint(1000, 55, 52));

    /// <summary>In the game's context: the backpack's use of the shovel (ItemManager.SendUseItem), which wears it.</summary>
    private static void WearTheShovel(List<string> trace)
    {
        var slot = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid).First(i => i != null && i.useFlag == 1 && i.data.Id == 20007);
        Manager<ItemManager>.Instance.SendUseItem(PlayerDataHolder.location.x, PlayerDataHolder.location.y, slot.data.Index, PlayerDataHolder.MainPlayerUid);
    }
}

/// <summary>
/// The world: the map sidebar hub that the first map load opens: its buttons reach the features
/// of the other parts (leaderboards, store, stalls, dungeons, the line choice); one login, as the panels stay open.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P03HubTests : IClassFixture<TestHost.Game>
{
    private const string Hub = "UIRoot/MapSidebarPanel/";

    private readonly TestHost.Game m_Game;

    public P03HubTests(TestHost.Game game)
    {
        m_Game = game;
        P03WorldTests.EnterTheMap(game);
    }

    [Fact]
    public void SidebarButtonsOpenTheFeaturesTheyName()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.StartsWith("screen> UIRoot/LineSelectPanel")), 15,
            "click " + Hub + "Btn_Top", "waitfor screen> UIRoot/LeaderboardPanel/Txt_Title | 排行榜",
            "click " + Hub + "Btn_Store", "waitfor screen> UIRoot/StoreMainPanel/Txt_Title | 商 店",
            "click " + Hub + "Btn_Stall", "waitfor screen> UIRoot/StallPanel/Txt_Title | 摊位管理",
            "click " + Hub + "Btn_Dungeon", "waitfor screen> UIRoot/DungeonEnterPanel", "click " + Hub + "Btn_Server");
        Assert.Contains(trace, l => l.StartsWith("screen> UIRoot/LineSelectPanel"));
    }
}
