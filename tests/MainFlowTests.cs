using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Entering the game (the HUD): from the chosen character to the main screen, played as the
/// player does against the game server stand-in: CHARLOGIN's pushes, the Main scene with its camera,
/// the first map load, and the HUD group that MapProcesser shows when the map is in.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class MainFlowTests
{
    [Fact]
    public void ChosenCharacterEntersTheMapAndTheMainScreenShows()
    {
        using var host = new TestHost();
        host.StartServer();
        host.StartGameSocket();
        List<string> trace = host.Play(t => t.Any(l => l == "== end =="), 25, TestHost.LogInCommands.Concat(new[] {
            "waitfor screen> UIRoot/MapSidebarPanel/Txt_Coordinate | 50,50",
            "screen" }).ToArray());

        inOrder(trace,
            "Scene load complete",                                  // main.unity, then CHARLOGIN
            "game 13800000001-1 <- LSSPROTO_CHARLOGIN_FUNC",
            "game 13800000001-1 -> LSSPROTO_SELECTPLAYERNO_FUNC",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "game 13800000001-1 -> LSSPROTO_DUNGEON_FUNC",          // MapProcesser.LoadMap
            "game 13800000001-1 -> LSSPROTO_MAP_NAME_FUNC",
            "screen> UIRoot/ChatPanel/Com_ChatMini",                // UIGroupLoader.ShowGroup("Main")
            "screen> UIRoot/ToolbarPanel/Com_BarExp/Txt_Time",
            "== screen ==",
            "UIRoot/PlayerSidebarPanel/Txt_Hp | 60/150",            // the character's pushed HP
            "UIRoot/MissionSidebarPanel/Tog_Task | on",
            "UIRoot/MapSidebarPanel/Txt_Name | 新手村",              // the first warp's sidebar with MAP_NAME's name
            "UIRoot/MapSidebarPanel/Txt_Coordinate | 50,50",        // and the DUNGEON position
            "== end ==");
        Assert.DoesNotContain(trace, l => l.StartsWith("[Exception]"));
    }

    /// <summary>Each text appears in the trace, in this order.</summary>
    private static void inOrder(List<string> trace, params string[] texts) => TestHost.InOrder(trace, texts);
}
