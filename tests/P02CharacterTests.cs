using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// A character created on the second account's empty slot, then the two
/// characters of that account under multi-character control — log in, switch, summon, log out.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P02CharacterTests : IClassFixture<TestHost.Game>
{
    private const string Create = "UIRoot/CharacterCreationPanel/";
    private const string Mulit = "UIRoot/MulitPanel/";
    private readonly TestHost.Game m_Game;
    private static List<string> s_Created;

    public P02CharacterTests(TestHost.Game game)
    {
        m_Game = game;
        // xUnit builds a new instance for each test, so the static field makes create run only
        // once. If create throws, nothing is assigned and the next test tries again.
        s_Created ??= create();
    }

    /// <summary>The points must all be spent; the sliders share 30 stat and 10 element points; the server keeps the new character.</summary>
    private List<string> create()
    {
        m_Game.Do(t => true, 30, new[] { "waitfor screen> UIRoot/LoginPanel/Btn_Login" }.Concat(LoginSteps.ToRoleList("13800000002", "123456")).ToArray());
        // Confirming before any point is spent must be refused with the unspent-points tip.
        List<string> refused = m_Game.Do(t => LoginSteps.Has(t, "[Tip] 请将状态的点数分配完毕"), 10,
            "click UIRoot/SelectPlayerPanel/Com_Role2/Obj_Add/Btn_Add",
            "click " + Create + "Com_PlayerHead5",
            "click " + Create + "Btn_Colour",
            "type " + Create + "ITxt_Name 新角色",
            "click " + Create + "Btn_Confirm");
        Assert.Contains(refused, l => l.Contains("[Tip] 请将状态的点数分配完毕"));
        // The asked values exceed the pools. HP, Attack, Defence and Speed take 10+10+5+5 = 30,
        // which uses up every stat point before Magic asks for 9. Earth, Fire and Water ask for 13
        // of the 10 element points. The step ends once the element counter reads 0.
        List<string> points = m_Game.Do(t => LoginSteps.Has(t, "screen> " + Create + "Txt_Element | 0"), 10,
            "type " + Create + "USld_HP 10", "type " + Create + "USld_Attack 10", "type " + Create + "USld_Defence 5",
            "type " + Create + "USld_Speed 5", "type " + Create + "USld_Magic 9",
            "type " + Create + "USld_Earth 6", "type " + Create + "USld_Fire 3", "type " + Create + "USld_Water 4");
        // Magic's slider is held at 0 because the stat pool is already spent.
        Assert.Contains(points, l => l == "screen> " + Create + "USld_Magic | 0");
        Assert.Contains(points, l => l == "screen> " + Create + "Txt_Attr | 0");
        Assert.DoesNotContain(points, l => l == "screen> " + Create + "USld_Fire | 3");
        // The second confirm, with every point spent, goes through. The step waits for the map
        // sidebar's coordinates, which means the map is in.
        List<string> entered = m_Game.Do(t => LoginSteps.Has(t, "screen> " + LoginSteps.Coordinate), 40, "click " + Create + "Btn_Confirm");
        // Closing the holiday notice gives the HUD back, which the later tests click on.
        m_Game.Do(t => true, 15, LoginSteps.CloseHoliday);
        return entered;
    }

    [Fact]
    public void TheCreatedCharacterEntersTheGame()
    {
        // The login carries no account slot yet ("-"). The server answers for slot 2, which is the
        // new character. Its pushed HP shows full.
        TestHost.InOrder(s_Created, "game - <- LSSPROTO_LOGIN_FUNC", "game 13800000002-2 -> LSSPROTO_LOGIN_FUNC", "<- LSSPROTO_CREATECHAR_FUNC", "-> LSSPROTO_CREATECHAR_FUNC",
            "<- LSSPROTO_CHARLOGIN_FUNC", "screen> UIRoot/PlayerSidebarPanel/Txt_Hp | 200/200");
        // an ordinary player: the server refuses the GM commands
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_TOOLTIP_FUNC"), 10,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Gm", "type UIRoot/GMToolsPanel/ITxt_Gm addgold 100", "click UIRoot/GMToolsPanel/Btn_Send");
        // The refusal comes back as a tooltip push.
        Assert.Contains(t, l => l.EndsWith("-> LSSPROTO_TOOLTIP_FUNC"));
        // The gold stays 0. The GM panel is closed so the next test starts on the HUD.
        m_Game.Do(x => true, 5, "call P02CharacterTests.NoGold", "click UIRoot/GMToolsPanel/Btn_Close", "wait 1");
    }

    /// <summary>A character without a secondary password sets one at once.</summary>
    [Fact]
    public void TheFirstSecondaryPasswordIsSetAtOnce()
    {
        // Test order is not fixed, so a panel another test just closed may still be holding the
        // HUD.
        LoginSteps.HudBack(m_Game);
        // The step ends when a player update arrives after the lock request.
        List<string> t = m_Game.Do(x => x.SkipWhile(l => !l.EndsWith("<- LSSPROTO_LOCK_FUNC")).Any(l => l.EndsWith("-> LSSPROTO_UPDATE_PLAYER_FUNC")), 15, new[]
            { "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Setup", "click UIRoot/SystemSettingPanel/Btn_BackRegistration",
              "waitfor screen> UIRoot/SecurityCodePanel/Txt_Message | 设置二级安全密码" }
            .Concat(P02InGameTests.Keys("123456")).Concat(new[] { "click UIRoot/SecurityCodePanel/Btn_Submit" }).ToArray());
        Assert.Contains(t, l => l.EndsWith("<- LSSPROTO_LOCK_FUNC"));
        // The client's lockFlag must reach 1 after the push.
        m_Game.Do(x => true, 5, "until P02CharacterTests.Locked", "click UIRoot/SystemSettingPanel/Btn_Close", "wait 1");
    }

    private static void Locked(List<string> trace) => Assert.Equal(1, PlayerDataHolder.playerData.lockFlag);

    /// <summary>Online characters come first, then by creation: the new one leads until the first one logs in beside it.</summary>
    [Fact]
    public void BothCharactersOfTheAccountAreControlledTogether()
    {
        // The slot number (1 or 2) is appended to this prefix.
        const string role = Mulit + "Obj_Role/Com_BtnMulit";
        LoginSteps.HudBack(m_Game);
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + role + "2/Txt_PlayerName | 第二玩家"), 10, "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Mulit");
        // The new character is online, so it leads the list.
        Assert.Contains(t, l => l == "screen> " + role + "1/Txt_PlayerName | 新角色");
        // The one-second wait lets slot 2 take a click. Clicking slot 2 logs the other character
        // in through MULTI.
        t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + role + "1/Txt_PlayerName | 第二玩家"), 10, "call P02CharacterTests.Second", "click " + role + "2");
        TestHost.InOrder(t, "<- LSSPROTO_MULTI_FUNC", "-> LSSPROTO_UPDATE_PLAYER_FUNC", "-> LSSPROTO_MULTI_FUNC");
        // Selecting slot 1 and switching makes the account's first character the controlled one.
        // Its HP is 150/150.
        t = m_Game.Do(x => LoginSteps.Has(x, "screen> UIRoot/PlayerSidebarPanel/Txt_Hp | 150/150"), 20,
            "call P02CharacterTests.Second", "click " + role + "1", "click " + Mulit + "Obj_Btn/Btn_Switch");
        TestHost.InOrder(t, "game 13800000002-1 -> LSSPROTO_SELECTPLAYERNO_FUNC", "screen> UIRoot/PlayerSidebarPanel/Txt_Hp | 150/150");
        // The summon goes out as a MULTI request.
        t = m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_MULTI_FUNC"), 10,
            "wait 1", "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Mulit", "call P02CharacterTests.Second", "click " + role + "2", "click " + Mulit + "Obj_Btn/Btn_Call");
        Assert.Contains(t, l => l.EndsWith("<- LSSPROTO_MULTI_FUNC"));
        // Btn_Esc on slot 2 takes that character offline again, which leaves one online.
        m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_MULTI_FUNC"), 10, "call P02CharacterTests.Second", "click " + role + "2", "click " + Mulit + "Obj_Btn/Btn_Esc");
        m_Game.Do(x => true, 5, "until P02CharacterTests.OneOnline");
    }

    /// <summary>A second of game time passes (a character button takes one click a second; the test's frames are slower than the player's).</summary>
    private static void Second(List<string> trace)
    {
        // Four steps of 0.25 s make up the one second.
        for (int i = 0; i < 4; i++)
        {
            UnityEngine.Time.Advance(0.25f);
        }
    }

    private static void NoGold(List<string> trace) => Assert.Equal(0, PlayerDataHolder.playerData.gold);

    private static void OneOnline(List<string> trace) => Assert.Equal(1, Manager<TeamManager>.Instance.MultiInfo.Players.Count(p => p.Online > 0));
}

/// <summary>
/// The resources left for the game to download (the CDN's file of load type 1)
/// come down in the background; the download panel then gives its reward once.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P02DownloadTests
{
    [Fact]
    public void TheRemainingResourcesDownloadAndTheRewardIsClaimedOnce()
    {
        using var host = new TestHost();
        host.StartServer();
        host.StartGameSocket();
        const string d = "UIRoot/DownloadResPanel/";
        // Only Capture writes "own screen " lines, so play stops once the script's final capture
        // has run.
        List<string> t = host.Play(x => x.Any(l => l.StartsWith("own screen ")), 40, TestHost.LogInCommands.Concat(new[]
        {
            "waitfor screen> " + LoginSteps.Coordinate,
        }).Concat(LoginSteps.CloseHoliday).Concat(new[]
        {
            "click UIRoot/ChatPanel/Com_ChatMini/Com_DownloadBtn",
            "waitfor screen> " + d + "Btn_Start/Text | 领取奖励",
            "click " + d + "Btn_Start",
            "waitfor <- LSSPROTO_PLAYER_POING_FUNC",
            "wait 0.5",
            "call LoginSteps.Capture",
        }).ToArray());
        // The download finishes before the reward is claimed. The claim comes back as a player
        // update, and the button is then swapped for its disabled one.
        TestHost.InOrder(t, "The inner CdnUrl:", "screen> " + d + "Txt_Msg | 更新完成！", "screen> " + d + "URollv_Rewards/Viewport/Content/Com_Item(Clone)/Txt_Name | 魔币",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC", "own screen " + d + "Btn_CanNotClick");
        // The downloaded resource list must match the CDN's byte for byte.
        Assert.Equal(File.ReadAllText(host.Cdn("update/resources.txt")), File.ReadAllText(host.Updated("update/resources.txt")));
        // The claim button must not come back, so the reward cannot be claimed a second time.
        Assert.DoesNotContain(t, l => l.StartsWith("own screen " + d + "Btn_Start"));
    }
}

/// <summary>
/// The quick menu's switch of encounters on the spot, on a game of its own (the
/// encounters that follow are battles).
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P02EncounterTests
{
    [Fact]
    public void TheQuickMenuSwitchesEncountersOnTheSpotOn()
    {
        using var host = new TestHost();
        host.StartServer();
        host.StartGameSocket();
        // The script ends once the first battle push arrives after the switch.
        List<string> t = host.Play(x => LoginSteps.Has(x, "-> LSSPROTO_BATTLE_FUNC"), 40, TestHost.LogInCommands
            .Concat(new[] { "waitfor screen> " + LoginSteps.Coordinate }).Concat(LoginSteps.CloseHoliday).Concat(new[]
            {
                "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Commonly",
                "click UIRoot/CommonlyPanel/Btn_Encounter",
                "waitfor -> LSSPROTO_AUTOBATTLE_FUNC",
                "until P02EncounterTests.On",
            }).ToArray());
        TestHost.InOrder(t, "<- LSSPROTO_AUTOBATTLE_FUNC", "-> LSSPROTO_AUTOBATTLE_FUNC", "-> LSSPROTO_BATTLE_FUNC");
    }

    /// <summary>
    /// encounterStatus 1 means the client has taken the server's reply.
    /// </summary>
    private static void On(List<string> trace) => Assert.Equal(1, PlayerDataHolder.playerData.encounterStatus);
}
