using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Before the map: register, change the password, choose the server and read
/// the notices, delete and restore a character, log out — played on the login screens against the
/// server stand-in, whose SMS codes are made per request and printed on its console (the trace).
/// Each test starts and ends on the login panel.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P02LoginTests : IClassFixture<TestHost.Game>
{
    private const string Login = "UIRoot/LoginPanel/";
    private readonly TestHost.Game m_Game;

    private static bool s_Started;

    public P02LoginTests(TestHost.Game game)
    {
        m_Game = game;
        if (!s_Started)
        {
            m_Game.Do(t => true, 30, "waitfor screen> " + Login + "Btn_Login", "waitfor screen> UIRoot/NoticePanel/", "click UIRoot/NoticePanel/Btn_Close");
            s_Started = true;
        }
    }

    [Fact]
    public void RegisterWithAnSmsCodeFillsInTheNewAccount()
    {
        const string a = "UIRoot/AccountPanel/";
        string code = LoginSteps.SmsCode(m_Game.Do(t => LoginSteps.Sent(t, "13912345678"), 15,
            "click " + Login + "Btn_Register",
            "type " + a + "ITxt_Phone 13912345678",
            "click " + a + "Btn_VerificationCode"), "13912345678");
        List<string> wrong = m_Game.Do(t => LoginSteps.Has(t, "web reg -> "), 15,
            "waitfor screen> " + a + "Txt_Countdown | 重新获取",
            "type " + a + "ITxt_Verification " + LoginSteps.Wrong(code),
            "type " + a + "ITxt_Password1 abcdef",
            "type " + a + "ITxt_Password2 abcdef",
            "type " + a + "ITxt_QQInfo 12345678",
            "click " + a + "Btn_Register");
        Assert.Contains(wrong, l => l.Contains("[Tip] 验证码错误"));
        List<string> right = m_Game.Do(t => LoginSteps.Has(t, "screen> " + Login + "ITxt_Account/Text Area/Text | 13912345678"), 15,
            "type " + a + "ITxt_Verification " + code,
            "click " + a + "Btn_Register");
        Assert.Contains(right, l => l.Contains("[Tip] 注册成功"));
        Assert.Contains(right, l => l == "screen> " + Login + "ITxt_Password/Text Area/Text | abcdef");
        Assert.DoesNotContain(LoginSteps.Screen(m_Game), l => l.StartsWith(a));
    }

    [Fact]
    public void ChangingThePasswordBySmsLetsTheNewOneLogIn()
    {
        const string p = "UIRoot/PasswordPanel/";
        string code = LoginSteps.SmsCode(m_Game.Do(t => LoginSteps.Sent(t, "13800000002"), 15,
            "click " + Login + "Btn_Forget",
            "type " + p + "ITxt_Phone 13800000002",
            "click " + p + "Btn_VerificationCode"), "13800000002");
        List<string> wrong = m_Game.Do(t => LoginSteps.Has(t, "web changepass -> "), 15,
            "type " + p + "ITxt_Verification " + LoginSteps.Wrong(code),
            "type " + p + "ITxt_Password1 654321",
            "type " + p + "ITxt_Password2 654321",
            "click " + p + "Btn_Register");
        Assert.Contains(wrong, l => l.Contains("[Tip] 验证码错误"));
        List<string> right = m_Game.Do(t => LoginSteps.Has(t, "screen> UIRoot/RouteSelectPanel/Com_Server1/Txt_Title"), 20,
            "type " + p + "ITxt_Verification " + code,
            "click " + p + "Btn_Register",
            "waitfor screen> " + Login + "ITxt_Password/Text Area/Text | 654321",
            "click " + Login + "Btn_Login");
        Assert.Contains(right, l => l.Contains("web login -> {\"state\":\"1\""));
        m_Game.Do(t => LoginSteps.Has(t, "screen> " + Login + "Btn_Login"), 10, "click UIRoot/RouteSelectPanel/Btn_Return");
    }

    /// <summary>The loading overlay covers the login request; the route panel lists the server groups and their lines.</summary>
    [Fact]
    public void TheServerListAndTheNoticesShowAfterLogin()
    {
        const string r = "UIRoot/RouteSelectPanel/";
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + r + "Com_Server2/Txt_Title | 本地二线"), 20,
            "type " + Login + "ITxt_Account 13800000001",
            "type " + Login + "ITxt_Password 123456",
            "click " + Login + "Btn_Login",
            "call LoginSteps.LoadingShows");
        TestHost.InOrder(t, "web login -> ", "screen> " + r + "Tog_Menu1/Txt_Name | 本地");
        t = m_Game.Do(x => LoginSteps.Has(x, "screen> UIRoot/NoticePanel/Txt_NoticeMsg | 本地测试服"), 15,
            "click " + r + "Btn_Bulletin",
            "waitfor screen> UIRoot/NoticePanel/URollv_TitleList/Viewport/Content/Com_TitleToggle(Clone)/Txt_Name | 公告",
            "click UIRoot/NoticePanel/URollv_TitleList/Viewport/Content/Com_TitleToggle(Clone)");
        Assert.Contains(t, l => l == "screen> UIRoot/NoticePanel/Txt_NoticeMsg | 本地测试服");
        t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + r + "Txt_ServerName | 本地-本地二线"), 10,
            "click UIRoot/NoticePanel/Btn_Close",
            "click " + r + "Btn_Select",
            "click " + r + "Com_Server2");
        Assert.Contains(t, l => l == "screen> " + r + "Com_Server1/Txt_Title | 本地一线");
        m_Game.Do(x => LoginSteps.Has(x, "screen> " + Login + "Btn_Login"), 10, "click " + r + "Btn_Return");
    }

    /// <summary>Deleting needs the SMS code; a wrong one is refused; a deleted character counts down and can be restored.</summary>
    [Fact]
    public void ACharacterIsDeletedWithTheSmsCodeAndRestored()
    {
        const string role = "UIRoot/SelectPlayerPanel/Com_Role1/";
        const string m = "UIRoot/messageCodePanel/";
        m_Game.Do(t => true, 25, LoginSteps.ToRoleList("13800000001", "123456"));
        string code = LoginSteps.SmsCode(m_Game.Do(t => LoginSteps.Sent(t, "13800000001"), 15,
            "click " + role + "Obj_Main/Btn_Delete",
            "waitfor screen> " + m + "Txt_Message | 您是否删除角色？",
            "click " + m + "Btn_GetCode"), "13800000001");
        List<string> wrong = m_Game.Do(t => LoginSteps.Has(t, "web DelRole -> "), 15,
            "type " + m + "ITxt_CodeNumber " + LoginSteps.Wrong(code),
            "click " + m + "Btn_Submit");
        Assert.Contains(wrong, l => l.Contains("[Tip] 验证码错误"));
        List<string> deleted = m_Game.Do(t => LoginSteps.Has(t, "screen> " + role + "Obj_Main/Obj_DelTime/Txt_DeleteTime | 06天23时"), 15,
            "click " + role + "Obj_Main/Btn_Delete",
            "waitfor screen> " + m + "Btn_GetCode",
            "type " + m + "ITxt_CodeNumber " + code,
            "click " + m + "Btn_Submit");
        Assert.Contains(deleted, l => l.StartsWith("web DelRole -> {\"state\":\"1\""));
        List<string> screen = LoginSteps.Screen(m_Game);
        Assert.Contains(role + "Obj_Main/Btn_DeleteLine", screen);
        Assert.DoesNotContain(role + "Btn_Login", screen);
        List<string> restored = m_Game.Do(t => LoginSteps.Has(t, "web Restore -> "), 15,
            "click " + role + "Obj_Main/Btn_DeleteLine",
            "waitfor screen> UIRoot/MessageBoxPanel/Txt_ContentClient | 是否还原删除的角色？",
            "click UIRoot/MessageBoxPanel/Btn_Confirm");
        Assert.Contains(restored, l => l.StartsWith("web Restore -> {\"state\":\"1\""));
        Assert.Contains(role + "Btn_Login", LoginSteps.Screen(m_Game));
        m_Game.Do(t => LoginSteps.Has(t, "screen> " + Login + "Btn_Login"), 10,
            "click UIRoot/SelectPlayerPanel/Btn_Close",
            "click UIRoot/RouteSelectPanel/Btn_Return");
    }

    /// <summary>Logging out from the settings closes the game's socket and starts over at the login, which logs in again.</summary>
    [Fact]
    public void LoggingOutReturnsToTheLoginThatEntersAgain()
    {
        m_Game.Do(t => LoginSteps.Has(t, "screen> " + LoginSteps.Coordinate), 40, LoginSteps.ToRoleList("13800000001", "123456")
            .Concat(new[] { "click UIRoot/SelectPlayerPanel/Com_Role1/Btn_Login" }).ToArray());
        m_Game.Do(t => true, 15, LoginSteps.CloseHoliday);
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + Login + "Btn_Login"), 20,
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Setup",
            "wait 1",
            "click UIRoot/SystemSettingPanel/Btn_LogOut",
            "click UIRoot/MessageBoxPanel/Btn_Confirm");
        TestHost.InOrder(t, "game 13800000001-1 <- LSSPROTO_CHARLOGOUT_FUNC", "game 13800000001-1 disconnected");
        Assert.DoesNotContain(t, l => l.StartsWith("[Exception]"));
        t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + LoginSteps.Coordinate), 40, LoginSteps.ToRoleList("13800000001", "123456")
            .Concat(new[] { "click UIRoot/SelectPlayerPanel/Com_Role1/Btn_Login" }).ToArray());
        Assert.DoesNotContain(t, l => l.StartsWith("[Exception]"));
        m_Game.Do(x => true, 15, LoginSteps.CloseHoliday);
        m_Game.Do(x => LoginSteps.Has(x, "screen> " + Login + "Btn_Login"), 20,
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Setup",
            "wait 1",
            "click UIRoot/SystemSettingPanel/Btn_LogOut",
            "click UIRoot/MessageBoxPanel/Btn_Confirm");
    }
}

/// <summary>What the login and account tests share: the SMS codes the server prints, the login steps, the screen.</summary>
internal static class LoginSteps
{
    public const string Coordinate = "UIRoot/MapSidebarPanel/Txt_Coordinate | 50,50";

    public static bool Has(List<string> trace, string text) => trace.Any(l => l.Contains(text));

    /// <summary>The holiday notice of the first map load covers the HUD: it is read and closed, and the HUD is back.</summary>
    public static readonly string[] CloseHoliday =
    {
        "waitfor screen> UIRoot/NewYearNotice/Txt_Content | 新春期间登录即可领取福袋。",
        "click UIRoot/NewYearNotice/Btn_Close",
        "waitfor screen> UIRoot/ToolbarPanel/Com_BarExp/Txt_Time",
    };

    public static bool Sent(List<string> trace, string phone) => Has(trace, "SMS to " + phone + " (");

    /// <summary>The code the server stand-in printed last for the phone.</summary>
    public static string SmsCode(List<string> trace, string phone)
    {
        string line = trace.Last(l => l.Contains("SMS to " + phone + " ("));
        return line.Substring(line.IndexOf("): ", line.IndexOf("SMS to " + phone)) + 3, 6);
    }

    /// <summary>Another six digits than the code.</summary>
    public static string Wrong(string code) => ((int.Parse(code) + 1) % 1000000).ToString("D6");

    /// <summary>From the login panel to the account's role list on the first server.</summary>
    public static string[] ToRoleList(string account, string password) => new[]
    {
        "type UIRoot/LoginPanel/ITxt_Account " + account,
        "type UIRoot/LoginPanel/ITxt_Password " + password,
        "click UIRoot/LoginPanel/Btn_Login",
        "waitfor screen> UIRoot/RouteSelectPanel/Com_Server1/Txt_Title",
        "click UIRoot/RouteSelectPanel/Com_Server1",
        "click UIRoot/RouteSelectPanel/Btn_EnteyGame",
        "waitfor screen> UIRoot/SelectPlayerPanel/Com_Role1/Txt_Name",
    };

    /// <summary>The screen as the player's screen command prints it now (taken without the console, which the server writes to meanwhile).</summary>
    public static List<string> Screen(TestHost.Game game)
    {
        return game.Do(t => true, 10, "call LoginSteps.Capture").Where(l => l.StartsWith("own screen ")).Select(l => l.Substring(11)).ToList();
    }

    public static void Capture(List<string> trace)
    {
        MethodInfo walk = AssemblyLoadContext.GetLoadContext(typeof(LoginSteps).Assembly).LoadFromAssemblyName(new AssemblyName("Player"))
            .GetType("Player.Commands", true).GetMethod("Walk", BindingFlags.NonPublic | BindingFlags.Static);
        var screen = new StringBuilder();
        foreach (GameObject root in PlayerLoopStandIn.Roots().Where(r => r.activeInHierarchy))
        {
            walk.Invoke(null, new object[] { root.transform, root.name, screen });
        }
        trace.AddRange(screen.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => "own screen " + l.TrimEnd('\r')));
    }

    /// <summary>Waits while a panel closed last still gives the HUD back (its restore runs on game time, slower in the tests).</summary>
    public static void HudBack(TestHost.Game game)
    {
        for (int i = 0; i < 20 && !Screen(game).Contains("UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Setup"); i++)
        {
            game.Do(t => true, 2, "wait 0.5");
        }
    }

    /// <summary>Called right after a web request: the loading overlay covers the screen while it is under way.</summary>
    public static void LoadingShows(List<string> trace)
    {
        Assert.True(UIManager.GetUIPanel<LoadingPanel>().gameObject.activeSelf);
    }

    /// <summary>A picture in the player's gallery (the run folder's gallery/, where the gallery stand-in picks from).</summary>
    public static void Gallery(TestHost host)
    {
        string dir = System.IO.Path.Combine(host.Root, "run", "gallery");
        System.IO.Directory.CreateDirectory(dir);
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(dir, "photo.png"), Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEklEQVR4nGP4z8DAwMDAxMDAAAAVFgIB4w5vEAAAAABJRU5ErkJggg=="));
    }
}
