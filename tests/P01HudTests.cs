/*
 * Drives the HUD and shared panels through one logged-in game that all tests in the class share.
 * The xUnit class fixture supplies a TestHost.Game, and the constructor logs it in only the first
 * time it sees that instance. Each test gives Game.Do a stop condition, a limit and a script of
 * commands: clicks on scene paths, waits, waitfor on trace text, screen dumps and calls to static
 * methods of this class by name. The call targets take the trace and print results with
 * Console.WriteLine, and screens slices the dumps so an assertion can target one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The core and shared kit, played on one logged-in game against the game server stand-in: the
/// bottom HUD bar, the currency header and its tips, the message box with the server's cost options, the transition of a
/// map change, the quantity picker with its keypad, the treasure cost tips and NetManager's web calls.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P01HudTests : IClassFixture<TestHost.Game>
{
    private const string Bar = "UIRoot/ToolbarPanel/";
    private const string Box = "UIRoot/MessageBoxPanel/";
    /// <summary>
    /// All cost options' clones share this name, so a path lookup only reaches the first;
    /// ChooseSecondOption goes through their parent instead.
    /// </summary>
    private const string Option = Box + "Rollv_Consume/Viewport/Content/Com_Money1(Clone)";
    private const string Pick = "UIRoot/SelectNumPanel/";
    private const string Pad = "UIRoot/SmallKeybordPanel/";

    /// <summary>
    /// xUnit makes a new instance of the class for each test but one fixture per class, so
    /// comparing against the remembered game keeps LogIn to once.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P01HudTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void ToolbarFoldsItsRowsAndShowsTheExpOfTheLogin()
    {
        // The condition counts three end markers, one for each screen command in the script.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 3, 10,
            "screen", "click " + Bar + "Btn_Expansion", "wait 0.3", "screen", "click " + Bar + "Btn_Expansion", "wait 0.3", "screen");

        List<List<string>> s = screens(trace);
        // Text and slider come from the same exp: 30 of 100 gives 30.0% and 0.3.
        Assert.Contains(Bar + "Com_BarExp/Txt_Exp | 30.0%", s[0]);                 // exp 30 of level 1's 0..100
        Assert.Contains(Bar + "Com_BarExp/USld_Exp | 0.3", s[0]);
        Assert.Contains(Bar + "Obj_Bottom/Tran_Horizontal/Btn_Setup", s[0]);
        Assert.Contains(Bar + "Obj_Vertical/Btn_Item", s[0]);
        // The first tap folds the setup and item buttons away but keeps Btn_Expansion itself, so
        // the second tap can unfold them again.
        Assert.DoesNotContain(Bar + "Obj_Bottom/Tran_Horizontal/Btn_Setup", s[1]);  // folded
        Assert.DoesNotContain(Bar + "Obj_Vertical/Btn_Item", s[1]);
        Assert.Contains(Bar + "Btn_Expansion", s[1]);
        Assert.Contains(Bar + "Obj_Bottom/Tran_Horizontal/Btn_Setup", s[2]);        // unfolded
        Assert.Contains(Bar + "Obj_Vertical/Btn_Item", s[2]);
    }

    [Fact]
    public void CurrencyHeaderShowsTheBalancesOfTheLoginAndItsTapsOpenTheTipsAndAskForVigor()
    {
        const string Cur = "UIRoot/SystemSettingPanel/Currency/";
        const string Tip = "UIRoot/MoneyTipsPanel/Obj_Main/";
        // Four dumps: the header, the vigor tip, the crystal tip and the screen after closing;
        // each Btn_Bg click closes a tip before the next tap.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 4, 10,
            "click " + Bar + "Obj_Bottom/Tran_Horizontal/Btn_Setup",
            "waitfor screen> " + Cur + "Txt_Vigor",
            "screen",
            "click " + Cur + "Btn_Vigor",
            "waitfor screen> " + Tip + "Txt_Name",
            "screen",
            "click UIRoot/MoneyTipsPanel/Btn_Bg",
            "click " + Cur + "Btn_Crystal",
            "waitfor screen> " + Tip + "Txt_Name | 水晶",
            "screen",
            "click UIRoot/MoneyTipsPanel/Btn_Bg",
            "click " + Cur + "Btn_VigorAdd",
            "waitfor LSSPROTO_VIGOR_FUNC",
            "click UIRoot/SystemSettingPanel/Btn_Close",
            "wait 0.2",
            "screen");

        List<List<string>> s = screens(trace);
        Assert.Contains("game 13800000001-1 <- LSSPROTO_UPDATE_PLAYER_FUNC", trace);   // the header asks for the balances
        Assert.Contains(Cur + "Txt_Vigor | 5/100", s[0]);                             // the selected character's, as the login pushed them
        Assert.Contains(Cur + "Txt_ShenMi | 2", s[0]);
        Assert.DoesNotContain(Bar + "Obj_Bottom/Tran_Horizontal/Btn_Setup", s[0]);   // the settings panel hides the bar
        Assert.Contains(Tip + "Txt_Name | 活力", s[1]);
        Assert.Contains(Tip + "Obj_MoneyUnbind/Txt_MoneyUnbindNum | 5", s[1]);
        Assert.Contains(Tip + "Txt_Memo | 每日恢复，可用水晶购买", s[1]);
        Assert.DoesNotContain(s[2], l => l.Contains("Obj_MoneyBind"));              // the header's crystal tip leaves out the bound row
        Assert.Contains("game 13800000001-1 <- LSSPROTO_VIGOR_FUNC", trace);           // the top-up of vigor asks the server
        Assert.Contains(Bar + "Obj_Bottom/Tran_Horizontal/Btn_Setup", s[3]);          // closed: the bar is back
        Assert.DoesNotContain(s[3], l => l.StartsWith("UIRoot/SystemSettingPanel"));
    }

    [Fact]
    public void SwitcherInAPanelListsTheLoggedInCharactersAndHandsThePanelTheChosenOne()
    {
        const string Mulit = "UIRoot/SystemSettingPanel/Com_Mulit/";
        const string Cur = "UIRoot/SystemSettingPanel/Currency/";
        List<string> trace = m_Game.Do(t => true, 15,
            "click " + Bar + "Obj_Bottom/Tran_Horizontal/Btn_Mulit",
            "waitfor screen> UIRoot/MulitPanel/Obj_Role/Com_BtnMulit2/Txt_PlayerName | 副手",
            "click UIRoot/MulitPanel/Obj_Role/Com_BtnMulit2",                                // offline: logged in beside the main one
            "waitfor -> LSSPROTO_MULTI_FUNC",
            "click " + Bar + "Obj_Bottom/Tran_Horizontal/Btn_Setup",
            "waitfor screen> " + Mulit + "Com_PlayerMulit2/Com_PlayerHead/Txt_Level | 3",
            "click " + Mulit + "Com_PlayerMulit2/Com_PlayerHead",
            "waitfor screen> " + Cur + "Txt_Gold | 300",
            "click " + Mulit + "Com_PlayerMulit1/Com_PlayerHead",
            "waitfor screen> " + Cur + "Txt_Vigor | 5/100",
            "click UIRoot/SystemSettingPanel/Btn_Close");

        // Vigor 40/100 belongs to the second character and 5/100 to the main one, so their order
        // shows the panel switched to the second and back.
        inOrder(trace,
            "game 13800000001-1 <- LSSPROTO_MULTI_FUNC",
            "screen> " + Mulit + "Com_PlayerMulit1/Com_PlayerHead/Txt_Level | 1",     // both logged-in characters, main first
            "screen> " + Mulit + "Com_PlayerMulit2/Com_PlayerHead/Txt_Level | 3",
            "screen> " + Cur + "Txt_Gold | 300",                                      // the panel now shows the second's balances
            "screen> " + Cur + "Txt_Vigor | 40/100",
            "screen> " + Cur + "Txt_Vigor | 5/100");                                  // and the main one's again
    }

    [Fact]
    public void ReturnToTownAsksTheCostPaysTheChosenOneAndWarpsThroughTheTransition()
    {
        // LogGold runs after the transition has hidden, so gold 900 is the balance read after
        // paying the first option.
        List<string> trace = m_Game.Do(t => t.Contains("gold 900"), 15,
            "call P01HudTests.WatchTransitions",
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Record",
            "waitfor screen> " + Box + "Txt_ContentClient | 确定要回到法兰城吗？",
            "click " + Box + "Btn_Confirm",
            "waitfor screen> " + Box + "Txt_ContentSever | 请选择回城的花费",
            "screen",
            "click " + Option,
            "click " + Box + "Btn_Confirm",
            "waitfor [transition] HIDE",
            "wait 0.2",
            "screen",
            "call P01HudTests.LogGold");

        List<List<string>> s = screens(trace);
        Assert.Contains(Option + "/Txt_Money | 100", s[0]);                           // the world's two ways to pay
        Assert.Contains(Option + "/Txt_Money | 10", s[0]);
        // Exactly one selection mark exists, and it sits on the first clone, the default choice.
        Assert.Single(s[0], Option + "/Img_Select");                                // the first is chosen
        // In this trace a line with '<-' is a request from the client and one with '->' the
        // server's answer or push.
        inOrder(trace,
            "game 13800000001-1 <- LSSPROTO_MENU_FUNC",
            "game 13800000001-1 -> LSSPROTO_MESSAGEBOX_FUNC",
            "game 13800000001-1 <- LSSPROTO_MESSAGEBOX_FUNC",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "game 13800000001-1 -> LSSPROTO_DUNGEON_FUNC",
            "[transition] SHOW",                                                    // VerticalScale in
            "[transition] HIDE",                                                    // and out
            "gold 900");
        // After the warp no message box line remains and the transition background is gone.
        Assert.DoesNotContain(s[1], l => l.StartsWith(Box));
        Assert.Contains(Bar + "Btn_Dig", s[1]);                                     // back on the dig floor after the warp
        Assert.Contains(Bar + "Com_BarExp/Txt_Exp | 30.0%", s[1]);                  // the HUD group is back
        Assert.DoesNotContain("UIRoot/ScreenTransitionPanel/Obj_Bg", s[1]);
    }

    [Fact]
    public void ServerBoxCancelledPaysNothingAndTooLittleVigorGetsTheRefusal()
    {
        // Two dumps: the refusal box, then the screen after it is confirmed.
        List<string> trace = m_Game.Do(t => t.Count(l => l == "== end ==") == 2, 15,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Record",
            "waitfor screen> " + Box + "Txt_ContentClient",
            "click " + Box + "Btn_Confirm",
            "waitfor screen> " + Box + "Txt_ContentSever",
            "click " + Box + "Btn_Cancel",
            "waitfor <- LSSPROTO_MESSAGEBOX_FUNC",
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Record",
            "waitfor screen> " + Box + "Txt_ContentClient",
            "click " + Box + "Btn_Confirm",
            "waitfor screen> " + Box + "Txt_ContentSever",
            "call P01HudTests.ChooseSecondOption",
            "click " + Box + "Btn_Confirm",
            "waitfor screen> " + Box + "Txt_ContentClient | 活力不足，无法回城",
            "screen",
            "click " + Box + "Btn_Confirm",
            "wait 0.3",
            "screen");

        List<List<string>> s = screens(trace);
        // Two MENU requests, one per Btn_Record tap: the first box is cancelled and the second
        // choice refused, so nothing is paid and there is no warp.
        Assert.Equal(2, trace.Count(l => l == "game 13800000001-1 <- LSSPROTO_MENU_FUNC"));
        Assert.DoesNotContain("game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC", trace);   // nothing paid
        Assert.DoesNotContain("game 13800000001-1 -> LSSPROTO_DUNGEON_FUNC", trace);         // and no warp
        Assert.Contains(Box + "Txt_Title | 温馨提示", s[0]);                                   // the refusal is a hint:
        Assert.DoesNotContain(Box + "Btn_Cancel", s[0]);                                     // confirm only
        Assert.DoesNotContain(s[1], l => l.StartsWith(Box));
    }

    [Fact]
    public void QuantityPickerOfASplitKeepsItsBoundsAndTheKeypadTypesIntoIt()
    {
        const string Bag = "UIRoot/BackPackPanel/Com_Back/";
        const string Use = "UIRoot/ItemInfoPanel/Obj_Main/Obj_ItemUse/";
        string num = "waitfor screen> " + Pick + "Txt_Num | ";
        // The condition waits for the first cell to show 2, left after the split.
        List<string> trace = m_Game.Do(t => t.Any(l => l.StartsWith("screen> " + Bag + "Com_Item1/Txt_Num | 2")), 15,
            "click " + Bar + "Obj_Vertical/Btn_Item",
            "waitfor screen> " + Bag + "Com_Item1/Txt_Num | 5",                      // five potions in the first cell
            "click " + Bag + "Com_Item1",
            "waitfor screen> UIRoot/ItemInfoPanel/Obj_Main/Txt_Name",
            "click " + Use + "Btn_ItemMore",
            "click " + Use + "Obj_ItemMore/Btn_Split",
            num + "1",
            "click " + Pick + "Btn_cut", "wait 0.1",                                 // not below 1
            "click " + Pick + "Btn_add", num + "2",
            "click " + Pick + "Btn_Max", num + "4",                                  // a split leaves one: at most 4
            "click " + Pick + "Btn_Num", "waitfor screen> " + Pad + "Btn_7/Text | 7",
            "click " + Pad + "Btn_Del", "wait 0.1",
            "click " + Pad + "Btn_Confirm", num + "1",                              // emptied: 1 when the keypad closes
            "click " + Pick + "Btn_Num", "waitfor screen> " + Pad + "Btn_7/Text | 7",
            "click " + Pad + "Btn_3", num + "4",                                    // 13 is over the largest: 4
            "click " + Pad + "Btn_Del", "click " + Pad + "Btn_3", num + "3",
            "click " + Pad + "Btn_Confirm",
            "click " + Pick + "Btn_confirm");

        Assert.Contains("screen> " + Pick + "Txt_Title | 拆分道具", trace);
        Assert.Contains("screen> " + Pick + "Txt_msg | 确认拆分小瓶回复药?", trace);
        // Neither 0 nor 5 may ever be shown, so both bounds held on every path.
        Assert.DoesNotContain("screen> " + Pick + "Txt_Num | 0", trace);
        Assert.DoesNotContain("screen> " + Pick + "Txt_Num | 5", trace);
        // Five potions minus the three split off leaves 2 in the first cell.
        Assert.Contains("screen> " + Bag + "Com_Item1/Txt_Num | 2", trace);          // three of the five split off
    }

    [Fact]
    public void TreasureTipsShowTheRewardPetAndTheCostAgainstTheBalance()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.Contains("TreasurePetTipsPanel/Txt_Name")), 10,
            "call P01HudTests.TipCheapCost",
            "waitfor screen> UIRoot/TreasureMoneyTipsPanel/Com_Money/Txt_Money",
            "click UIRoot/TreasureMoneyTipsPanel/Btn_Bg",
            "call P01HudTests.TipDearCost",
            "waitfor screen> UIRoot/TreasureMoneyTipsPanel/Com_Money/Txt_Money",
            "click UIRoot/TreasureMoneyTipsPanel/Btn_Bg",
            "call P01HudTests.TipPet");

        // Both opens use currency 1 and only the amount changes the colour; the larger amount is
        // printed with a thousands separator.
        inOrder(trace,
            "screen> UIRoot/TreasureMoneyTipsPanel/Com_Money/Txt_Money | <color=#008000>300</color>",   // green: held
            "screen> UIRoot/TreasureMoneyTipsPanel/Com_Money/Txt_Money | <color=#f7534b>99,999</color>", // red: short
            "screen> UIRoot/TreasurePetTipsPanel/Txt_Name | 哥布林");
    }

    [Fact]
    public void WebCallsReachTheServerAndHandItsAnswerToTheCaller()
    {
        // Ends once both callbacks have printed their [sms] line.
        List<string> trace = m_Game.Do(t => t.Count(l => l.StartsWith("[sms]")) == 2, 10,
            "call P01HudTests.AskCodeForShortPhone",
            "waitfor [sms]",
            "call P01HudTests.AskCodeForPhone");

        // The short number gets no SMS line, while the full one logs its SMS first; both callbacks
        // report True, so the refusal lies only in the text.
        inOrder(trace,
            "web telCode -> ",
            "[sms] True ",
            "SMS to 13800000001",
            "[sms] True ");
        // Regex.Unescape turns escape sequences in the logged answer back into characters before
        // the substring check.
        Assert.Contains("手机号错误", Regex.Unescape(trace.First(l => l.StartsWith("[sms]"))));   // the refusal's text
        Assert.Contains("验证码已发送", Regex.Unescape(trace.Last(l => l.StartsWith("[sms]"))));
    }

    [Fact]
    public void WorldCharacterDrawsItsRideAccessoryAndHaloLayersAndDropsTheRide()
    {
        // One object reply is awaited for each of Mount's three requests, and one more for
        // Dismount.
        List<string> trace = m_Game.Do(t => t.Count(l => l.StartsWith("[layers]")) == 2, 10,
            "call P01HudTests.Mount",
            "waitfor -> LSSPROTO_UPDATE_OBJ_FUNC", "waitfor -> LSSPROTO_UPDATE_OBJ_FUNC", "waitfor -> LSSPROTO_UPDATE_OBJ_FUNC",
            "wait 0.3",
            "call P01HudTests.LogLayers",
            "call P01HudTests.Dismount",
            "waitfor -> LSSPROTO_UPDATE_OBJ_FUNC",
            "wait 0.3",
            "call P01HudTests.LogLayers");

        List<string> layers = trace.Where(l => l.StartsWith("[layers]")).ToList();
        Assert.Equal("[layers] ride 70001 accessory 60001 halo 80001 | Ride on 70001 | Accessory on 60001 | Halo on 80001", layers[0]);
        // Dismount clears only the ride: accessory and halo are kept, and the Ride layer is off
        // with no sprite name.
        Assert.Equal("[layers] ride 0 accessory 60001 halo 80001 | Ride off  | Accessory on 60001 | Halo on 80001", layers[1]);
    }

    private static void WatchTransitions(List<string> trace)
    {
        // The handler is not removed here, so later tests on the same shared game still log
        // transitions.
        EventCenter.Instance.ScreenTransiton.Add(type => Console.WriteLine("[transition] " + type));
    }

    /// <summary>The cosmetics panel's requests (Com_EffectsPanel): wearing 白马装, 草帽 and 微光, which the map's object reply draws.</summary>
    private static void Mount(List<string> trace)
    {
        // Three requests with the main player's uid, one each for the ride skin, the head
        // accessory and the halo.
        SkinManager.Instance.SendFrame("装备骑宠皮肤", PlayerDataHolder.MainPlayerUid, 701);
        SkinManager.Instance.SendFrame("装备头饰", PlayerDataHolder.MainPlayerUid, 501);
        SkinManager.Instance.SendFrame("装备角色光环", PlayerDataHolder.MainPlayerUid, 801);
    }

    /// <summary>
    /// Unequipping sends 0 as the id.
    /// </summary>
    private static void Dismount(List<string> trace) => SkinManager.Instance.SendFrame("卸下骑宠皮肤", PlayerDataHolder.MainPlayerUid, 0);

    /// <summary>The display's layers, then each layer object beside the body: shown or not, and its sprite.</summary>
    private static void LogLayers(List<string> trace)
    {
        CharacterDisplaySystem display = Manager<PlayerManager>.Instance.playerEntity.DisplaySys;
        string line = "[layers] ride " + display.GetCurRideAnimId() + " accessory " + display.GetCurAccessorAnimId() + " halo " + display.GetCurHaloId();
        foreach (string name in new[] { "Ride", "Accessory", "Halo" })
        {
            // Inactive children are searched too, so a hidden layer is still found and reported
            // off; First throws if a layer is absent.
            GameObject layer = GameObject.Find("Entities/CharacterEntity").GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
            SpriteRenderer renderer = layer.GetComponent<SpriteRenderer>();
            // A layer counts as on only if it is active in the hierarchy and has a sprite; a null
            // sprite prints no name, which leaves the double space in 'Ride off  |'.
            line += " | " + name + (layer.activeInHierarchy && renderer.sprite != null ? " on " : " off ") + renderer.sprite?.name;
        }
        Console.WriteLine(line);
    }

    private static void LogGold(List<string> trace) => Console.WriteLine("gold " + PlayerDataHolder.playerData.gold);

    /// <summary>The player's tap on the second cost option (its clone has the same name as the first).</summary>
    private static void ChooseSecondOption(List<string> trace)
    {
        // Find returns the first object on the shared path, so the second clone is reached by
        // index 1 under their parent and its click is invoked directly.
        GameObject content = GameObject.Find(Option).transform.parent.gameObject;
        content.transform.GetChild(1).GetComponent<CustomButton>().onClick.Invoke();
    }

    private static void TipCheapCost(List<string> trace) => UIManager.GetUIPanel<TreasureMoneyTipsPanel>().Open(1, 300);

    private static void TipDearCost(List<string> trace) => UIManager.GetUIPanel<TreasureMoneyTipsPanel>().Open(1, 99999);

    private static void TipPet(List<string> trace) => UIManager.GetUIPanel<TreasurePetTipsPanel>().Open(2);

    private static void AskCodeForShortPhone(List<string> trace) => askCode("123");

    private static void AskCodeForPhone(List<string> trace) => askCode("13800000001");

    private static void askCode(string phone)
    {
        // Prints ok and the answer text after the [sms] prefix; the web test counts these lines.
        NetManager.Instance.SendCode(MessageCode.SecureTel, phone, PlayerDataHolder.MainPlayerUid, (ok, text) => Console.WriteLine("[sms] " + ok + " " + text));
    }

    /// <summary>The screens that the `screen` command printed, in order, each as its lines.</summary>
    private static List<List<string>> screens(List<string> trace)
    {
        // Lines outside a screen are dropped because current is null, the markers themselves are
        // never kept, and a screen with no end marker collects until the trace ends.
        var result = new List<List<string>>();
        List<string> current = null;
        foreach (string line in trace)
        {
            if (line == "== screen ==") result.Add(current = new List<string>());
            else if (line == "== end ==") current = null;
            else current?.Add(line);
        }
        return result;
    }

    /// <summary>Each text appears in the trace, in this order.</summary>
    private static void inOrder(List<string> trace, params string[] texts) => TestHost.InOrder(trace, texts);
}
