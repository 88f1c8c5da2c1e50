/*
 * Plays crafting and gathering screens on one logged-in game by sending UI commands and reading
 * the trace that Do returns. Bag snapshots come from P05BagTests.Items, called inside the game at
 * the start and end of a test; BagsOf splits the trace into snapshots, and Pile and number compare
 * items, gold and vigor before and after. inMake wraps a sequence in opening and closing the make
 * panel, and PickGem and Jewels run inside the game through "call" commands. The static field
 * limits the login to once per game fixture, so every test shares and changes one account's bag.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Items: making, repair, appraisal, gems and enhancement in the make panel, the crystal, and gathering
/// with its time, store, spots and tool picker, played on one logged-in game against the game server stand-in.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P05CraftTests : IClassFixture<TestHost.Game>
{
    private const string Make = "UIRoot/makePanel/";
    private const string View = Make + "Obj_View/";
    private const string Crystal = "UIRoot/CrystalPanel/";
    private const string Gather = "UIRoot/CollectionPanel/";

    /// <summary>
    /// xUnit builds a fresh instance for every test but shares the fixture, so only this static
    /// field remembers that the game has already logged in.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P05CraftTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    /// <summary>The make panel opened from the toolbar on its make tab, the commands, the bag (P05BagTests.Items) and a screen; then it closes.</summary>
    private List<string> inMake(params string[] commands)
    {
        // Waiting for the make item's name ensures the make tab is showing before the caller's
        // commands run.
        var all = new List<string> { "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Manufacture", "waitfor screen> " + View + "Obj_Make/Com_MakeItem/Txt_Name" };
        all.AddRange(commands);
        // The closing steps match P05BagTests.inBag: a bag snapshot, a screen dump, the tooltip
        // dismissed through the item event, the panel closed, and a last screen after a one-second
        // wait.
        all.AddRange(new[] { "wait 0.3", "call P05BagTests.Items", "screen", "call P05BagTests.CloseTips", "click " + Make + "Btn_Close", "wait 1", "screen" });
        return m_Game.Do(t => t.Contains("== end =="), 20, all.ToArray());
    }

    [Fact]
    public void MakingASwordFromItsSourceWithAGemTakesTheMaterialsAndGold()
    {
        // Starts from the worn sword's tooltip, whose 制造获得 source opens the make view on that
        // recipe; the gem goes into its slot through the item picker, where PickGem taps the gem's
        // cell.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 20,
            "call P05BagTests.Items",
            "click UIRoot/ToolbarPanel/Obj_Vertical/Btn_Item",
            "waitfor screen> UIRoot/BackPackPanel/Com_weapon1/Txt_Durability",
            "click UIRoot/BackPackPanel/Com_weapon1",                 // the worn sword's tooltip: made, or bought
            "waitfor screen> UIRoot/ItemInfoPanel/Obj_Main/Obj_Resource/Com_ItemSource1/Txt_Title | 制造获得",
            "click UIRoot/ItemInfoPanel/Obj_Main/Obj_Resource/Com_ItemSource1",
            "waitfor screen> " + View + "Obj_Make/Com_item1/Txt_Name | 铜矿",
            "click " + View + "Obj_Make/Com_itemGem",
            "waitfor screen> UIRoot/ItemSelectPanel/Obj_Main/Btn_Confirm/Text | 放 入",
            "call P05CraftTests.PickGem",
            "click UIRoot/ItemSelectPanel/Obj_Main/Btn_Confirm",
            "click " + View + "Obj_Make/Btn_MakeSubmit",
            "waitfor screen> " + Make + "Obj_SuccessWin/Rollv_SuccessItemScrollView/Viewport/Content/Com_SuccessItem(Clone)/Txt_Name | 铁剑",
            "call P05CraftTests.Jewels",
            "call P05BagTests.Items",
            "call P05BagTests.CloseTips",
            "click " + Make + "Btn_Close",                           // the bag went with the make view
            "wait 1",
            "screen");

        List<List<string>> bags = P05BagTests.BagsOf(trace);
        // The first snapshot is taken before any panel opens and the last one after the work is
        // done, so their difference is what the work cost or gave.
        List<string> before = bags[0], after = bags[bags.Count - 1];
        // Making the sword must take 5 ore, 2 wood, one level-1 ruby and 50 gold; if the first
        // snapshot reads "bag> gold | 500", the last must read 450.
        Assert.Equal(P05BagTests.Pile(before, "铜矿") - 5, P05BagTests.Pile(after, "铜矿"));
        Assert.Equal(P05BagTests.Pile(before, "木材") - 2, P05BagTests.Pile(after, "木材"));
        Assert.Equal(P05BagTests.Pile(before, "红宝石(1级)") - 1, P05BagTests.Pile(after, "红宝石(1级)"));
        Assert.Equal(number(before, "gold") - 50, number(after, "gold"));
        // Jewels writes this line, so it shows the made piece carries the ruby that was put in.
        Assert.Contains("jewel> 镶嵌：红宝石(1级)", trace);
    }

    [Fact]
    public void RepairAndAppraisalInTheMakePanelArePaidAndDone()
    {
        // Tab 2 repairs and tab 3 appraises, and each step waits for the production message before
        // moving on.
        List<string> trace = inMake(
            "click " + Make + "Obj_TabList/Tog_Tab_2",
            "waitfor screen> " + View + "Obj_Repair/Com_RepairMoney/Txt_Money",
            "click " + View + "Obj_Repair/Btn_RepairSubmit",
            "waitfor -> LSSPROTO_PRODUCTION_FUNC",
            "wait 0.3",
            "click " + Make + "Obj_TabList/Tog_Tab_3",
            "waitfor screen> " + View + "Obj_Identify/Com_Identifyitem/Txt_Name | 铜戒指",
            "click " + View + "Obj_Identify/Btn_IdentifySubmit",
            "waitfor -> LSSPROTO_PRODUCTION_FUNC",
            "waitfor screen> " + View + "Txt_LeftEmpty | 当前没有可鉴定的道具");

        Assert.Contains(trace, l => l.StartsWith("bag> ") && l.EndsWith("| 铜戒指 1 appraised"));
        // The repair tab must have listed the hat and then reported nothing left to repair.
        Assert.Contains("screen> " + View + "Obj_Repair/Com_RepairItem/Txt_Name | 皮帽", trace);
        Assert.Contains(trace, l => l.StartsWith("screen> " + View + "Txt_LeftEmpty | 当前没有可修复的道具"));
    }

    [Fact]
    public void GemsUpgradeAndEquipmentIsEnhanced()
    {
        // Tab 4 upgrades the gem at the 100% rate shown, and tab 5 enhances the selected piece,
        // which the count turning to +1 confirms.
        List<string> trace = inMake(
            "click " + Make + "Obj_TabList/Tog_Tab_4",
            "waitfor screen> " + View + "Obj_GemStone/Txt_GemUpgradeNotice | 升阶成功率：100%",
            "click " + View + "Obj_GemStone/Btn_Upgrade",
            "waitfor -> LSSPROTO_GEM_FUNCTION",
            "wait 0.3",
            "click " + Make + "Obj_TabList/Tog_Tab_5",
            "waitfor screen> " + Make + "Obj_Default/IntensifyChildPanel/Obj_Show/Txt_IntensifyCount",
            "click " + Make + "Obj_Default/IntensifyChildPanel/Obj_Show/Btn_Intensify",
            "waitfor screen> " + Make + "Obj_Default/IntensifyChildPanel/Obj_Show/Txt_IntensifyCount | +1");

        Assert.Contains(trace, l => l.StartsWith("bag> ") && l.Contains("宝石(2级) 1"));
        // Every 红宝石(1级) line in any snapshot must show a pile that starts with 1, so "红宝石(1级) 1
        // appraised" passes and "红宝石(1级) 2" fails.
        Assert.DoesNotContain(trace, l => l.StartsWith("bag> ") && l.Contains("红宝石(1级)") && !l.Contains("红宝石(1级) 1"));
    }

    [Fact]
    public void MakingWithoutTheMaterialsIsRefused()
    {
        // Picks the 皮靴 recipe from the list and submits it; the game answers with the tip that the
        // item can't be made yet.
        List<string> trace = inMake(
            "click " + View + "URollv_ItemArrScrollView/Viewport/Content/Com_PageToggle(Clone):2",
            "waitfor screen> " + View + "URollv_ItemArrScrollView/Viewport/Content/Com_MakeLeftItemListBtn(Clone)/Txt_Name | 皮靴",
            "click " + View + "URollv_ItemArrScrollView/Viewport/Content/Com_MakeLeftItemListBtn(Clone):2",
            "waitfor screen> " + View + "Obj_Make/Com_MakeItem/Txt_Name | 皮靴",
            "click " + View + "Obj_Make/Btn_MakeSubmit",
            "waitfor [Tip] 你还不能制造这个道具！");

        // No item message reached the account, so the refusal left the bag unchanged.
        Assert.DoesNotContain("game 13800000001-1 -> LSSPROTO_ITEM_FUNC", trace);
    }

    [Fact]
    public void CrystalTakesFragmentsExpAndSetsItsElements()
    {
        // Drives the crystal panel: it injects fragments, adds experience and durability, then
        // sets earth and water to 5 each and confirms the change.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 20,
            "click UIRoot/ToolbarPanel/Obj_Vertical/Btn_Item",
            "waitfor screen> UIRoot/BackPackPanel/Com_crystal",
            "click UIRoot/BackPackPanel/Com_crystal",
            "waitfor screen> " + Crystal + "Com_durable/Txt_Value | 900/1000",
            "click " + Crystal + "Btn_Inject",
            "waitfor screen> " + Crystal + "Com_MoneyEarth/Txt_Money | 30",
            "click " + Crystal + "Btn_addExp",
            "waitfor screen> " + Crystal + "Com_exp/Txt_Value | 50/100",
            "click " + Crystal + "Btn_addDurable",
            "waitfor screen> " + Crystal + "Com_durable/Txt_Value | 1000/1000",
            "type " + Crystal + "USld_Earth 5",
            "type " + Crystal + "USld_Water 5",
            "click " + Crystal + "Btn_ChangeAttr",
            "click " + Crystal + "Obj_changeWin/Btn_ChangeSure",
            "waitfor screen> " + Crystal + "Com_MoneyWater/Txt_Money | 10",
            "screen",
            "click " + Crystal + "Btn_Close",                        // the bag went with the crystal view
            "wait 1", "screen");

        // In the final screen dump the earth money reads 20, after it showed 30 when the fragments
        // went in, and both elements read 5.
        TestHost.InOrder(trace, "== screen ==",
            Crystal + "Com_Item/Txt_Num | 1级",
            Crystal + "Txt_attrNumEarth | 5",
            Crystal + "Com_MoneyEarth/Txt_Money | 20",
            Crystal + "Txt_attrNumWater | 5",
            "== end ==");
    }

    [Fact]
    public void GatheringRunsAtTheSpotAndItsStoreIsTakenOut()
    {
        // Starts with 6 ore waiting in the gathering store, works at the spot for five and a half
        // seconds, takes the store's ore out, buys an hour of time and checks the manual spot
        // list.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 30,
            "call P05BagTests.Items",
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Collection",
            "waitfor screen> " + Gather + "Com_BackPackItem1/Txt_Num | 6",
            "click " + Gather + "Btn_Start",
            "waitfor -> LSSPROTO_AREA_FUNC",
            "wait 0.3",
            "wait 5.5",
            "click " + Gather + "Btn_Stop",
            "waitfor -> LSSPROTO_AREA_FUNC",
            "wait 0.3",
            "click " + Gather + "Com_BackPackItem1",
            "click " + Gather + "Btn_GiveItem",
            "waitfor screen> UIRoot/SelectNumPanel/Txt_Num",
            "click UIRoot/SelectNumPanel/Btn_confirm",
            "waitfor -> LSSPROTO_ITEM_FUNC",
            "wait 0.3",
            "click " + Gather + "Btn_AddTime",
            "waitfor screen> UIRoot/CollectTimePanel/Txt_Time",
            "click UIRoot/CollectTimePanel/Btn_Add1",
            "waitfor -> LSSPROTO_AREA_FUNC",
            "wait 0.3",
            "click UIRoot/CollectTimePanel/Btn_Close",
            "click " + Gather + "Btn_Manual",
            "waitfor screen> UIRoot/collectionTipPanel/GRoll_Items/Viewport/Content/Cell0/Txt_ItemName | 草药丛",
            "click UIRoot/collectionTipPanel/Btn_Close",
            "call P05BagTests.Items",
            "screen",
            "call P05BagTests.CloseTips",
            "click " + Gather + "Btn_Close",
            "wait 1", "screen");

        List<List<string>> bags = P05BagTests.BagsOf(trace);
        List<string> before = bags[0], after = bags[bags.Count - 1];
        // The ore pile must grow by exactly the store's 6, for example from 10 to 16.
        Assert.Equal(P05BagTests.Pile(before, "铜矿") + 6, P05BagTests.Pile(after, "铜矿"));         // the store's ore taken out
        Assert.Equal(number(before, "vigor") - 1, number(after, "vigor"));      // an hour of work for a point of vigor
        // A count of either 4 or 5 in the second store cell passes.
        Assert.Contains(trace, l => l == "screen> " + Gather + "Com_BackPackItem2/Txt_Num | 4" || l == "screen> " + Gather + "Com_BackPackItem2/Txt_Num | 5");  // herbs gathered
        // Any experience value other than 0/100 passes.
        Assert.Contains(trace, l => l.StartsWith("screen> " + Gather + "Com_Exp/Txt_Value | ") && !l.EndsWith("| 0/100"));
    }

    [Fact]
    public void AToolIsPickedFromTheServersListAndNoSpotNearbyStartsNoWork()
    {
        // The glove is chosen from the picker's list; digging is then selected where there is no
        // spot, and Start brings only a tooltip.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 20,
            "call P05BagTests.Items",
            "click UIRoot/ToolbarPanel/Obj_Bottom/Tran_Horizontal/Btn_Collection",
            "waitfor screen> " + Gather + "Com_AddItem/Txt_Name | 采集道具",
            "click " + Gather + "Com_AddItem",
            "waitfor screen> UIRoot/ChoseItemPanel/Obj_Main/URollv_ItemScroll/Viewport/Content/Com_ChoseItem(Clone)/Txt_Name | 采集手套",
            "click UIRoot/ChoseItemPanel/Obj_Main/URollv_ItemScroll/Viewport/Content/Com_ChoseItem(Clone)",
            "click UIRoot/ChoseItemPanel/Obj_Main/Btn_Sure",
            "waitfor -> LSSPROTO_AREA_FUNC",
            "wait 0.3",
            "click " + Gather + "Obj_Menus/Com_Menu3",               // digging: its spot is not where the character stands
            "click " + Gather + "Btn_Start",
            "waitfor -> LSSPROTO_TOOLTIP_FUNC",
            "wait 0.3",
            "call P05BagTests.Items",
            "screen",
            "call P05BagTests.CloseTips",
            "click " + Gather + "Btn_Close",
            "wait 1", "screen");

        List<List<string>> bags = P05BagTests.BagsOf(trace);
        List<string> before = bags[0], after = bags[bags.Count - 1];
        // One glove before and none after shows that it left the bag when it was fitted.
        Assert.Equal(1, P05BagTests.Pile(before, "采集手套"));
        Assert.Equal(0, P05BagTests.Pile(after, "采集手套"));                   // fitted as the gathering tool
        // Screen-dump lines begin with the path, so a line that ends in "|" after trimming means
        // the status text is empty.
        Assert.Contains(trace, l => l.StartsWith(Gather + "Com_Status/Txt_Value |") && l.TrimEnd().EndsWith("|"));   // no work under way
    }

    /// <summary>A value that P05BagTests.Items wrote ("bag> gold | N").</summary>
    private static int number(List<string> bag, string name)
    {
        // Takes the last matching line of the snapshot, so "bag> gold | 450" returns 450;
        // int.Parse throws if the value is not a number.
        return int.Parse(bag.Last(l => l.StartsWith("bag> " + name + " |")).Split("| ")[1]);
    }

    /// <summary>In the game: taps the gem in the item picker's bag grid.</summary>
    public static void PickGem(List<string> trace)
    {
        // The picker's cell number is the item index less 7, so a gem at index 12 is tapped as
        // Com_Item5.
        int slot = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid).First(i => i.useFlag == 1 && i.data.Id == 50001).data.Index;
        TestHost.Command("click UIRoot/ItemSelectPanel/Obj_Main/Com_Back/Com_Item" + (slot - 7));
    }

    /// <summary>In the game: the gems set into the bag's pieces.</summary>
    public static void Jewels(List<string> trace)
    {
        // Writes one "jewel> " line for each item in use that has a non-empty Jewelry field, and
        // locks the trace the same way Items and Stars do.
        var lines = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid)
            .Where(i => i.useFlag == 1 && !string.IsNullOrEmpty(i.data.Jewelry)).Select(i => "jewel> " + i.data.Jewelry).ToList();
        lock (trace) trace.AddRange(lines);
    }
}
