using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The login job and the game socket, played as the player does against the game server
/// stand-in (HTTP and socket): the web login, the server choice, the character list, the socket login
/// through NetworkClient's framing, the keep-alive echo, and the drop when the server stops.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class ProtocolTests
{
    /// <summary>From the login screen to the socket login of the first character (13800000001-1 in assets/server/world.json).</summary>
    private static readonly string[] LoginToGame =
    {
        "waitfor screen> UIRoot/LoginPanel/Btn_Login",
        "type UIRoot/LoginPanel/ITxt_Account 13800000001",
        "type UIRoot/LoginPanel/ITxt_Password 123456",
        "click UIRoot/LoginPanel/Btn_Login",
        "waitfor screen> UIRoot/RouteSelectPanel/Com_Server1/Txt_Title | 本地一线",
        "click UIRoot/RouteSelectPanel/Com_Server1",
        "click UIRoot/RouteSelectPanel/Btn_EnteyGame",
        "waitfor screen> UIRoot/SelectPlayerPanel/Com_Role1/Txt_Name | 测试角色",
        "call ProtocolTests.ShortKeepAlive",
        "click UIRoot/SelectPlayerPanel/Com_Role1/Btn_Login",
        "waitfor game 13800000001-1 -> LSSPROTO_LOGIN_FUNC",
    };

    [Fact]
    public void LoginReachesTheCharacterListAndTheSocketLoginAndEchoSetTheServerTime()
    {
        using var host = new TestHost();
        host.StartServer();
        host.StartGameSocket();
        List<string> trace = host.Play(t => has(t, "server time="), 20,
            LoginToGame.Concat(new[] { "waitfor game 13800000001-1 -> LSSPROTO_ECHO_FUNC", "until ProtocolTests.ServerTimeNow", "call ProtocolTests.LogServerTime" }).ToArray());

        inOrder(trace,
            "web login -> {\"state\":\"1\"",                                       // the web login with the typed account
            "screen> UIRoot/SelectPlayerPanel/Com_Role1/Txt_Level | Lv.1",          // the character list
            "game - <- LSSPROTO_LOGIN_FUNC",                                        // a frame from NetworkClient, read by the server
            "game 13800000001-1 -> LSSPROTO_LOGIN_FUNC",                            // its reply
            "game 13800000001-1 <- LSSPROTO_CHARLOGIN_FUNC");                       // LoginManager's registered handler got the reply
        inOrder(trace,
            "game 13800000001-1 -> LSSPROTO_LOGIN_FUNC",
            "game 13800000001-1 <- LSSPROTO_ECHO_FUNC",                             // keep-alive once logged in
            "game 13800000001-1 -> LSSPROTO_ECHO_FUNC",
            "server time=");
        int time = int.Parse(trace.Last(l => l.StartsWith("server time=")).Substring(12));
        Assert.InRange(time, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 10, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);
    }

    [Fact]
    public void ServerDropRetriesThenOffersToReturnToTheLogin()
    {
        using var host = new TestHost();
        host.StartServer();
        host.StartGameSocket();
        List<string> trace = host.Play(t => true, 20, LoginToGame.Concat(new[]
        {
            "waitfor game 13800000001-1 <- LSSPROTO_CHARLOGIN_FUNC", "stopgame",
            "waitfor | 重连失败，请重新登陆。", "click UIRoot/MessageBoxPanel/Btn_Cancel",
            "waitfor screen> UIRoot/LoginPanel/Btn_Login/Text",
        }).ToArray());

        inOrder(trace,
            "[Tip] 与服务器断开连接",                                                 // the drop reaches NetManager.OnError
            "Game网络断线重连中，第 1 次偿试...",                                     // NetManager.ReConnect's retries
            "Game网络断线重连中，第 2 次偿试...",
            "screen> UIRoot/MessageBoxPanel/Txt_ContentClient | 重连失败，请重新登陆。", // after 5 s without the server
            "screen> UIRoot/LoginPanel/Btn_Login/Text");                              // 返 回: the game starts over at the login
    }

    [Fact]
    public void CharacterLoginWithoutTheGameSocketTellsTheFailureAndDoesNotRetry()
    {
        using var host = new TestHost();
        host.StartServer();
        TestHost.StopGameSocket();
        List<string> trace = host.Play(t => true, 20, LoginToGame.Take(LoginToGame.Length - 1).Concat(new[] { "waitfor [Tip] 连接服务器失败", "wait 1" }).ToArray());

        inOrder(trace, "screen> UIRoot/SelectPlayerPanel/Com_Role1/Txt_Name | 测试角色", "[Tip] 连接服务器失败");
        Assert.DoesNotContain(trace, l => l.Contains("Game网络断线重连中"));
    }

    /// <summary>In the game's context: the keep-alive comes one second after the connect, not thirty.</summary>
    private static void ShortKeepAlive(List<string> trace) => NetManager.Instance.keepAliveInterval = 1;

    private static void LogServerTime(List<string> trace) => Console.WriteLine("server time=" + TimeManager.GetServerTime());

    /// <summary>The echo's reply has set the server time: now, as the server's clock is the machine's.</summary>
    private static void ServerTimeNow(List<string> trace) =>
        Assert.InRange((long)TimeManager.GetServerTime(), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 10, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);

    private static bool has(List<string> trace, string text) => trace.Any(l => l.Contains(text));

    /// <summary>Each text appears in the trace, in this order.</summary>
    private static void inOrder(List<string> trace, params string[] texts) => TestHost.InOrder(trace, texts);
}
