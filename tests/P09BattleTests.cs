extern alias server;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Part P09 (issue 18): the nearby list's duel and spectate tabs, each on a game of its own (a battle holds the player
/// to the end), against the second player (P09Peer) on the same server.
/// </summary>
public abstract class P09BattleTests
{
    protected readonly TestHost.Game m_Game;

    protected P09BattleTests(TestHost.Game game)
    {
        m_Game = game;
        game.LogIn();
    }
}

[Collection(nameof(LauncherCollection))]
public class P09DuelTests : P09BattleTests, IClassFixture<TestHost.Game>
{
    public P09DuelTests(TestHost.Game game) : base(game)
    {
    }

    [Fact]
    public void NearbyDuelStartsABattleBetweenTheTwoPlayers()
    {
        using var peer = new P09Peer();
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Nearby",
            "click UIRoot/NearbyPanel/Tog_Tab4",
            "waitfor screen> UIRoot/NearbyPanel/Obj_Other/Com_NearbyOther1/Btn_Team/Text | 决 斗",
            "click UIRoot/NearbyPanel/Obj_Other/Com_NearbyOther1/Btn_Team",
            "waitfor screen> BattleField/第二玩家/worldUI/");

        var start = peer.WaitFor<server::Proto_SC_Battle>(server::LSSPROTO.LSSPROTO_BATTLE_FUNC, m => m.Type == "开始");
        Assert.Equal((2, 1), (start.Mode, start.Side));                                           // between players, the other on the far side
        Assert.Contains(trace, l => l.StartsWith("screen> BattleField/测试角色/worldUI/"));
    }
}

[Collection(nameof(LauncherCollection))]
public class P09SpectateTests : P09BattleTests, IClassFixture<TestHost.Game>
{
    public P09SpectateTests(TestHost.Game game) : base(game)
    {
    }

    [Fact]
    public void NearbyWatchJoinsTheBattleTheOtherPlayerFights()
    {
        using var peer = new P09Peer();
        peer.Send(server::LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC, new server::Proto_CS_AutoBattle { Type = "开始挂机", KUid = P09Peer.Uid });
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
