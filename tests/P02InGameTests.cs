using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Settings, clock-in and GM tools on the main screen, logged in once as the README's test account (a GM):
/// line switch, the risk-control phone check with its SMS code, the secondary password, the
/// settings and the eight switches, the quick menu with clock-in and the screen lock, the GM tools
/// and stores, and the customer-service chat. Each test starts and ends on the main screen.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P02InGameTests : IClassFixture<TestHost.Game>
{
    /// <summary>
    /// Path prefix of the map sidebar; the screen lines name objects by their full path under
    /// UIRoot.
    /// </summary>
    private const string Side = "UIRoot/MapSidebarPanel/";
    /// <summary>
    /// Path prefix of the GM tools panel, shared by the GM command and store tests.
    /// </summary>
    private const string Tools = "UIRoot/GMToolsPanel/";
    private readonly TestHost.Game m_Game;
    /// <summary>
    /// Static because xUnit builds a new instance for every test; the flag keeps the login to once
    /// per run, whichever fixture instance comes in.
    /// </summary>
    private static bool s_LoggedIn;

    public P02InGameTests(TestHost.Game game)
    {
        m_Game = game;
        if (!s_LoggedIn)
        {
            m_Game.LogIn();
            s_LoggedIn = true;
        }
        // Runs before every test, not just the first, because a panel closed by the previous test
        // may still be restoring the HUD. HudBack polls the screen up to 20 times, waiting 0.5
        // between checks, until the setup button shows.
        LoginSteps.HudBack(m_Game);
    }

    [Fact]
    public void SwitchingTheLineLogsInAgainOnTheChosenOne()
    {
        // The run ends once the sidebar's server label shows the second line. The waitfor step
        // only clicks the line entry after the list has filled in.
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + Side + "Txt_Server | 本地二线"), 20,
            "click " + Side + "Btn_Server",
            "waitfor screen> UIRoot/LineSelectPanel/URollv_Line/Viewport/Content/Com_LineSelect(Clone)/Txt_LineNum | 本地二线",
            "click UIRoot/LineSelectPanel/URollv_Line/Viewport/Content/Com_LineSelect(Clone)/Img_bgDouble",
            "click UIRoot/LineSelectPanel/Btn_Submit");
        // Switching lines is a full re-login: the switch request and its reply, the character
        // logout, the socket closing, then a fresh login and character login, and only after that
        // the new label.
        TestHost.InOrder(t, "<- LSSPROTO_LOGIN_SWITCH", "-> LSSPROTO_LOGIN_SWITCH", "<- LSSPROTO_CHARLOGOUT_FUNC", "disconnected",
            "<- LSSPROTO_LOGIN_FUNC", "<- LSSPROTO_CHARLOGIN_FUNC", "screen> " + Side + "Txt_Server | 本地二线");
    }

    /// <summary>The validation button stays until the SMS code sent to the account's phone comes back right.</summary>
    [Fact]
    public void ThePhoneCheckPassesWithTheSmsCode()
    {
        const string m = "UIRoot/messageCodePanel/";
        // SmsCode takes the last "SMS to" line for this phone and reads the six characters after
        // "): ". A code requested earlier in the run is therefore never used.
        string code = LoginSteps.SmsCode(m_Game.Do(t => LoginSteps.Sent(t, "13800000001"), 15,
            "click " + Side + "Btn_Validation",
            "click UIRoot/OtherPhoneCode/Btn_Submit",
            "waitfor screen> " + m + "Txt_Message | 进行账号验证",
            "click " + m + "Btn_GetCode"), "13800000001");
        // Wrong adds one and wraps within six digits, so 123456 becomes 123457 and 999999 becomes
        // 000000. It always differs from the real code.
        m_Game.Do(t => LoginSteps.Has(t, "-> LSSPROTO_RISK_CONTROL"), 15,
            "type " + m + "ITxt_CodeNumber " + LoginSteps.Wrong(code),
            "click " + m + "Btn_Submit");
        // A refused code leaves the validation button on the sidebar.
        Assert.Contains(Side + "Btn_Validation", LoginSteps.Screen(m_Game));
        m_Game.Do(t => LoginSteps.Has(t, "-> LSSPROTO_RISK_CONTROL"), 15,
            "click UIRoot/OtherPhoneCode/Btn_Submit",
            "waitfor screen> " + m + "Txt_Message",
            "type " + m + "ITxt_CodeNumber " + code,
            "click " + m + "Btn_Submit");
        // The condition is always true, so this run only performs the click and never waits on the
        // trace.
        m_Game.Do(t => true, 5, "click UIRoot/OtherPhoneCode/Btn_Close");
        // After the right code the validation button is gone, which is how the passed check is
        // observed.
        Assert.DoesNotContain(Side + "Btn_Validation", LoginSteps.Screen(m_Game));
    }

    /// <summary>The keys of the small keyboard that enter the digits and close it.</summary>
    internal static string[] Keys(string digits) => new[] { "click UIRoot/SecurityCodePanel/Btn_SecurityCode" }
        .Concat(digits.Select(d => "click UIRoot/SmallKeybordPanel/Btn_" + d)).Concat(new[] { "click UIRoot/SmallKeybordPanel/Btn_Confirm" }).ToArray();

    /// <summary>Changing the secondary password (the test account has one) needs the SMS code; a wrong code changes nothing.</summary>
    [Fact]
    public void TheSecondaryPasswordIsChangedWithTheSmsCode()
    {
        const string s = "UIRoot/SecurityCodePanel/";
        // Opens settings, enters the secondary password 654321 on the small keyboard through Keys,
        // submits it, then asks for the SMS code.
        string code = LoginSteps.SmsCode(m_Game.Do(x => LoginSteps.Sent(x, "13800000001"), 15, new[]
            { "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Setup", "click UIRoot/SystemSettingPanel/Btn_BackRegistration", "waitfor screen> " + s + "Txt_Message | 修改二级安全密码" }
            .Concat(Keys("654321")).Concat(new[] { "click " + s + "Btn_Submit", "click UIRoot/messageCodePanel/Btn_GetCode" }).ToArray()), "13800000001");
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_TOOLTIP_FUNC"), 15,
            "type UIRoot/messageCodePanel/ITxt_CodeNumber " + LoginSteps.Wrong(code),
            "click UIRoot/messageCodePanel/Btn_Submit");
        // Looks only at the trace after the lock request. A reply updating the player there would
        // mean the wrong code still changed something.
        Assert.DoesNotContain(t.SkipWhile(l => !l.EndsWith("<- LSSPROTO_LOCK_FUNC")), l => l.EndsWith("-> LSSPROTO_UPDATE_PLAYER_FUNC"));
        // This time the run ends exactly when a player update follows the lock request, i.e. when
        // the change went through.
        t = m_Game.Do(x => x.SkipWhile(l => !l.EndsWith("<- LSSPROTO_LOCK_FUNC")).Any(l => l.EndsWith("-> LSSPROTO_UPDATE_PLAYER_FUNC")), 15, new[]
            { "click UIRoot/SystemSettingPanel/Btn_BackRegistration", "waitfor screen> " + s + "Txt_Message" }
            .Concat(Keys("654321")).Concat(new[] { "click " + s + "Btn_Submit", "waitfor screen> UIRoot/messageCodePanel/Txt_Message",
                "type UIRoot/messageCodePanel/ITxt_CodeNumber " + code, "click UIRoot/messageCodePanel/Btn_Submit" }).ToArray());
        Assert.Contains(t.SkipWhile(l => !l.EndsWith("<- LSSPROTO_LOCK_FUNC")), l => l.EndsWith("-> LSSPROTO_UPDATE_PLAYER_FUNC"));
        // The right code brings no tooltip, unlike the wrong one in the step before.
        Assert.DoesNotContain(t, l => l.EndsWith("-> LSSPROTO_TOOLTIP_FUNC"));
        // The wait of 1 gives the closing panel time before the next constructor's HudBack check.
        m_Game.Do(x => true, 5, "click UIRoot/SystemSettingPanel/Btn_Close", "wait 1");
    }

    /// <summary>A switch goes to the server and comes back; the pool thresholds are the server's; the notch offset moves.</summary>
    [Fact]
    public void SettingsSwitchesThresholdsAndOffsetsTakeEffect()
    {
        const string s = "UIRoot/SystemSettingPanel/";
        m_Game.Do(x => true, 5, "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Setup");
        // The current duel slider value is read first, so the test flips it either way and holds
        // on repeated runs.
        bool duel = LoginSteps.Screen(m_Game).Contains(s + "URollv_SystemSetting/USld_Duel | 1");
        // Both the config reply and the new offset label must appear before the run ends; the
        // typed slider value 20 shows up in Txt_ScreenLeft.
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_CONFIG_FUNC") && LoginSteps.Has(x, "Txt_ScreenLeft | 20"), 15,
            "click " + s + "URollv_SystemSetting/Btn_Duel",
            "type " + s + "URollv_SystemSetting/USld_SpecialLeft 20");
        // The slider now holds the opposite value: 1 when it was 0, and 0 when it was 1.
        Assert.Contains(t, l => l == "screen> " + s + "URollv_SystemSetting/USld_Duel | " + (duel ? 0 : 1));
        Assert.Contains(t, l => l == "screen> " + s + "URollv_SystemSetting/Txt_ScreenLeft | 20");
        // Builds the name DuelOff or DuelOn to match the new state, so those method names must
        // stay as they are.
        m_Game.Do(x => true, 5, "until P02InGameTests.Duel" + (duel ? "Off" : "On"));
        // Opening the HpMp tab waits for the HP threshold reply before the 50 button is pressed,
        // so the value set afterwards comes on top of the server's values.
        t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + s + "Obj_HpMp/USld_Hp50 | 1"), 15,
            "click " + s + "UTog_HpMp",
            "waitfor -> LSSPROTO_HPFP_FUNC",
            "click " + s + "Obj_HpMp/Btn_Hp50");
        Assert.Contains(t, l => l == "screen> " + s + "Obj_HpMp/USld_Hp50 | 1");
        // Only checks that the notice panel appears at all; it is closed again in the next step.
        m_Game.Do(x => LoginSteps.Has(x, "screen> UIRoot/NoticePanel/"), 10, "click " + s + "Btn_Notice");
        m_Game.Do(x => true, 5, "click UIRoot/NoticePanel/Btn_Close", "click " + s + "Btn_Close", "wait 1");
    }

    /// <summary>
    /// Bit 32 of etcFlag: an etcFlag of 96 gives 96 &amp; 32 = 32, so DuelOn passes and DuelOff
    /// fails.
    /// </summary>
    private static void DuelOff(List<string> trace) => Assert.Equal(0, (int)PlayerDataHolder.playerData.etcFlag & 32);

    private static void DuelOn(List<string> trace) => Assert.NotEqual(0, (int)PlayerDataHolder.playerData.etcFlag & 32); // PROTO_CHAR_FS_DUEL

    [Fact]
    public void TheTeamSwitchIsStoredByTheServer()
    {
        m_Game.Do(x => true, 5, "click UIRoot/ToolbarPanel/Obj_Vertical/Btn_Switch");
        // The toggle state is read before clicking so the test works from either state.
        bool was = LoginSteps.Screen(m_Game).Contains("UIRoot/SwitchSetPanel/Tog_Team | on");
        // Waits for the server's config reply, which stores the team switch server side.
        m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_CONFIG_FUNC"), 15, "click UIRoot/SwitchSetPanel/Tog_Team");
        Assert.Contains("UIRoot/SwitchSetPanel/Tog_Team | " + (was ? "off" : "on"), LoginSteps.Screen(m_Game));
        // PartyOn and PartyOff check bit 64 of etcFlag; the name is built from the flipped state.
        m_Game.Do(x => true, 5, "until P02InGameTests.Party" + (was ? "Off" : "On"));
    }

    private static void PartyOn(List<string> trace) => Assert.NotEqual(0, (int)PlayerDataHolder.playerData.etcFlag & 64); // PROTO_CHAR_FS_PARTY

    private static void PartyOff(List<string> trace) => Assert.Equal(0, (int)PlayerDataHolder.playerData.etcFlag & 64);

    /// <summary>The offline-battle time and back to the login point.</summary>
    [Fact]
    public void TheQuickMenuSetsOfflineBattlesAndReturnsToTheLoginPoint()
    {
        const string c = "UIRoot/CommonlyPanel/";
        // Opens the quick menu and the offline-battle setup, and ends once the time label appears.
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "screen> UIRoot/battleOffLineSetup/Txt_Time"), 10,
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Commonly", "click " + c + "Btn_OfflineAttact");
        Assert.Contains(t, l => l == "screen> UIRoot/battleOffLineSetup/Txt_Time | 剩余离线时间: 2小时30分钟");
        // Confirming sends the offline command to the server.
        m_Game.Do(x => LoginSteps.Has(x, "<- LSSPROTO_OFFLINECOMMAND_FUNC"), 10, "click UIRoot/battleOffLineSetup/Btn_Confirm");
        // Return to the login point is confirmed in the message box; the run ends at the map name
        // reply.
        t = m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_MAP_NAME_FUNC"), 15, "click " + c + "Btn_Record", "click UIRoot/MessageBoxPanel/Btn_Confirm");
        // The gate request comes before the dungeon reply, which shows the map change followed the
        // return.
        TestHost.InOrder(t, "<- LSSPROTO_LOGINGATE_FUNC", "-> LSSPROTO_DUNGEON_FUNC");
    }

    [Fact]
    public void ClockingInStartsTheCardTime()
    {
        // Clock-in opens a panel whose content text starts with the card-time line checked next.
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "screen> UIRoot/FastPunchPanel/Txt_Content"), 10,
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Commonly", "click UIRoot/CommonlyPanel/Btn_Clockin");
        Assert.Contains(t, l => l.StartsWith("screen> UIRoot/FastPunchPanel/Txt_Content | 当前卡时剩余"));
        // Confirming the clock-in brings a buff reply from the server.
        m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_PLAYERBUFF_FUNC"), 10, "click UIRoot/FastPunchPanel/Btn_Confirm");
        // Opens the return prompt and cancels it, so the character stays where it is.
        m_Game.Do(x => true, 5, "until P02InGameTests.ClockedIn", "click UIRoot/CommonlyPanel/Btn_Record", "click UIRoot/MessageBoxPanel/Btn_Cancel");
    }

    /// <summary>
    /// A cardStatus of 1 is what this test treats as clocked in.
    /// </summary>
    private static void ClockedIn(List<string> trace) => Assert.Equal(1, PlayerDataHolder.playerData.cardStatus);

    /// <summary>A short slide keeps the lock; a full slide opens it.</summary>
    [Fact]
    public void TheScreenLockOpensOnlyWithAFullSlide()
    {
        // A drag of 120 along x is not enough: the lock handle must still be on screen afterwards.
        m_Game.Do(x => true, 5, "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Commonly", "click UIRoot/CommonlyPanel/Btn_Lock", "drag UIRoot/ScreenLocker/Obj_LockHandle 120 0");
        Assert.Contains("UIRoot/ScreenLocker/Obj_LockHandle", LoginSteps.Screen(m_Game));
        // A drag of 320 along x opens the lock, and the handle leaves the screen.
        m_Game.Do(x => true, 5, "drag UIRoot/ScreenLocker/Obj_LockHandle 320 0");
        Assert.DoesNotContain("UIRoot/ScreenLocker/Obj_LockHandle", LoginSteps.Screen(m_Game));
        m_Game.Do(x => true, 5, "click UIRoot/CommonlyPanel/Btn_Record", "click UIRoot/MessageBoxPanel/Btn_Cancel");
    }

    /// <summary>A GM command from the menu, a warp, and a command the server does not know.</summary>
    [Fact]
    public void GmCommandsChangeTheCharacter()
    {
        // Picks the command from the menu, types addgold 250 and sends it; the run ends when the
        // gold label reads 1250.
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + Tools + "Currency/Txt_Gold | 1250"), 15,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Gm",
            "click " + Tools + "URollv_Menus/Viewport/Content/Com_Button2(Clone)",
            "click " + Tools + "URollv_Gms/Viewport/Content/Com_GmInstructions(Clone)",
            "type " + Tools + "ITxt_Gm addgold 250",
            "click " + Tools + "Btn_Send");
        // A sent command is listed in the panel's command history.
        Assert.Contains(t, l => l == "screen> " + Tools + "URollv_Commond/Viewport/Content/Btn_Commond(Clone)/Text | addgold 250");
        // An unknown command gets only a tooltip reply from the server.
        t = m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_TOOLTIP_FUNC"), 10, "type " + Tools + "ITxt_Gm nosuchcommand", "click " + Tools + "Btn_Send");
        Assert.Contains(t, l => l.EndsWith("-> LSSPROTO_TOOLTIP_FUNC"));
        // Warps on map 1000 to 60,60 and waits for the coordinate label.
        m_Game.Do(x => LoginSteps.Has(x, "screen> " + Side + "Txt_Coordinate | 60,60"), 15,
            "type " + Tools + "ITxt_Map 1000 60 60", "click " + Tools + "Btn_Jump");
        // Warps back to 50,50, the spot LoginSteps.Coordinate expects, so later tests find the
        // character where they assume it is.
        m_Game.Do(x => LoginSteps.Has(x, "screen> " + Side + "Txt_Coordinate | 50,50"), 15,
            "type " + Tools + "ITxt_Map 1000 50 50", "click " + Tools + "Btn_Jump");
        m_Game.Do(x => true, 5, "click " + Tools + "Btn_Close", "wait 1");
    }

    /// <summary>The item store gives the item into the pack, the pet store the pet, and the effect list shows the materials.</summary>
    [Fact]
    public void GmStoresGiveItemsAndPets()
    {
        // Before runs first and records the sword and pet counts; the purchase of two then waits
        // for the item reply.
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_ITEM_FUNC"), 15,
            "call P02InGameTests.Before", "click UIRoot/ChatPanel/Com_ChatMini/Btn_Gm", "click " + Tools + "Btn_GmStore",
            "waitfor screen> UIRoot/GMStorePanel/GRoll_Items/Viewport/Content/Cell0/Txt_Name | 铁剑",
            "type UIRoot/GMStorePanel/ITxt_buyNum 2", "click UIRoot/GMStorePanel/Btn_Buy");
        Assert.Contains(t, l => l.EndsWith("-> LSSPROTO_ITEM_FUNC"));
        // ItemGiven compares against the counts Before stored.
        m_Game.Do(x => true, 5, "until P02InGameTests.ItemGiven");
        // The first Buy runs with no pet selected, which must raise a tip. Only after that is the
        // first cell chosen and bought.
        t = m_Game.Do(x => LoginSteps.Has(x, "-> LSSPROTO_UPDATE_PET_FUNC"), 15,
            "click UIRoot/GMStorePanel/Btn_Close", "wait 1", "click UIRoot/ChatPanel/Com_ChatMini/Btn_Gm", "click " + Tools + "Btn_PetStore",
            "wait 1", "click UIRoot/GMPetStorePanel/GRoll_Menus/Viewport/Content/Cell1",
            "waitfor screen> UIRoot/GMPetStorePanel/GRoll_Items/Viewport/Content/Cell0/Txt_Name",
            "click UIRoot/GMPetStorePanel/Btn_Buy",
            "waitfor [Tip] 请选择宠物",                                            // another kind: no pet chosen yet
            "click UIRoot/GMPetStorePanel/GRoll_Items/Viewport/Content/Cell0",
            "click UIRoot/GMPetStorePanel/Btn_Buy");
        Assert.Contains(t, l => l.Contains("[Tip] 请选择宠物"));
        // PetGiven expects exactly one pet more than before.
        m_Game.Do(x => true, 5, "until P02InGameTests.PetGiven");
        // The effect panel is opened from the GM tools; the run waits for its second menu entry.
        t = m_Game.Do(x => LoginSteps.Has(x, "screen> UIRoot/GMPetEffectPanel/GRoll_Menus/Viewport/Content/Cell1/Txt_Text | gold"), 15,
            "click UIRoot/GMPetStorePanel/Btn_Close", "wait 1", "click UIRoot/ChatPanel/Com_ChatMini/Btn_Gm", "click " + Tools + "Btn_PetEffect");
        // The first entry of that same list is checked as well.
        Assert.Contains(t, l => l.EndsWith("Cell0/Txt_Text | outline"));
        m_Game.Do(x => true, 5, "click UIRoot/GMPetEffectPanel/Btn_Close", "wait 1");
    }

    /// <summary>
    /// Leaves out the first eight entries of the item list, then counts the entries that are in use
    /// and hold Id 20001. Each counted entry adds one, so two swords in two slots add two.
    /// </summary>
    private static int Swords() => PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid).Skip(8).Count(i => i.useFlag == 1 && i.data.Id == 20001);

    /// <summary>
    /// Counts only the pet entries whose useFlag is 1.
    /// </summary>
    private static int Pets() => PlayerDataHolder.GetPetDatasFromUid(PlayerDataHolder.MainPlayerUid).Count(p => p.useFlag == 1);

    /// <summary>
    /// Stores {swords, pets}: from {3, 1}, ItemGiven then wants 5 swords and PetGiven wants 2 pets.
    /// </summary>
    private static void Before(List<string> trace) => AppDomain.CurrentDomain.SetData("InGame.before", new[] { Swords(), Pets() });

    /// <summary>Two more iron swords (20001, one a slot) in the bag, the one worn not counted.</summary>
    private static void ItemGiven(List<string> trace) => Assert.Equal(((int[])AppDomain.CurrentDomain.GetData("InGame.before"))[0] + 2, Swords());

    /// <summary>One more pet.</summary>
    private static void PetGiven(List<string> trace) => Assert.Equal(((int[])AppDomain.CurrentDomain.GetData("InGame.before"))[1] + 1, Pets());

    /// <summary>The agents and the session's history come over the chat socket; a text and a picture from the gallery are sent.</summary>
    [Fact]
    public void CustomerServiceShowsTheHistoryAndSendsTextAndPictures()
    {
        const string right = "UIRoot/GMChatPanel/Obj_Right/";
        const string msgs = right + "URollv_ChatScrollview/Viewport/Content/";
        // Puts a picture in the run folder's gallery before the image button is pressed.
        LoginSteps.Gallery(m_Game.Host);
        // Opens customer service, waits for the agent in the list and selects it; the run ends at
        // the agent's greeting.
        List<string> t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + msgs + "Com_LeftChatMessage(Clone)/Txt_Msg | 您好，请问有什么可以帮您？"), 15,
            "click " + Side + "Btn_Custom",
            "waitfor screen> UIRoot/GMChatPanel/URollv_PlayerList/Viewport/Content/Com_PlayerHeadToggle(Clone)/Txt_PlayerName | 客服小美",
            "click UIRoot/GMChatPanel/URollv_PlayerList/Viewport/Content/Com_PlayerHeadToggle(Clone)");
        // Opening and loading the session go out in that order before the history comes back.
        TestHost.InOrder(t, "support <- Message/openSession", "support <- User/loadSession", "support -> load_session");
        t = m_Game.Do(x => LoginSteps.Has(x, "screen> " + msgs + "Com_RightChatMessage(Clone)/Txt_Msg | 我的账号登录不了"), 15,
            "type " + right + "ITxt_Input 我的账号登录不了", "click " + right + "Btn_Send");
        // The typed text goes out as send_message.
        Assert.Contains(t, l => l == "support -> send_message");
        Assert.Contains(right + "ITxt_Input | ", LoginSteps.Screen(m_Game));                   // the send empties the input
        // The image button picks from the gallery, uploads the picture, and only then sends a
        // message.
        t = m_Game.Do(x => LoginSteps.Has(x, "support -> send_message"), 15, "click " + right + "Btn_Image");
        // The upload answer has to carry code 1.
        Assert.Contains(t, l => l.StartsWith("support upload -> {\"code\":1"));
        // A one-second pause before the screen is read, so the sent picture can appear in the
        // message list.
        m_Game.Do(x => true, 3, "wait 1");
        Assert.Contains(msgs + "Com_RightChatMessage(Clone)/Img_ShowImage", LoginSteps.Screen(m_Game));
        // Closes the chat, then waits a second before the next test's HUD check.
        m_Game.Do(x => true, 5, "click UIRoot/GMChatPanel/Btn_Close", "wait 1");
    }
}
