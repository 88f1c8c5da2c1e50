using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Items: the backpack, the item tooltip with its lock and sources, the target picker and the pet
/// up-star cards, played on one logged-in game against the game server stand-in and its seeded bag.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P05BagTests : IClassFixture<TestHost.Game>
{
    private const string Bag = "UIRoot/BackPackPanel/";
    private const string Cell = Bag + "Com_Back/Com_Item";
    private const string Tip = "UIRoot/ItemInfoPanel/Obj_Main/";
    private const string Box = "UIRoot/MessageBoxPanel/";

    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P05BagTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    /// <summary>The bag opened from the toolbar (and the tooltip closed), then the commands, then a screen.</summary>
    private List<string> inBag(params string[] commands)
    {
        var all = new List<string> { "click UIRoot/ToolbarPanel/Obj_Vertical/Btn_Item", "waitfor screen> " + Cell + "1/Txt_Num" };
        all.AddRange(commands);
        all.AddRange(new[] { "wait 0.3", "call P05BagTests.Items", "screen", "call P05BagTests.CloseTips", "click " + Bag + "Btn_Close", "wait 1", "screen" });
        return m_Game.Do(t => t.Contains("== end =="), 20, all.ToArray());
    }

    [Fact]
    public void BackpackEquipsTakesOffSplitsDropsAndSorts()
    {
        List<string> trace = inBag(
            "call P05BagTests.Items",
            "call P05BagTests.TapBoots",
            "waitfor screen> " + Tip + "Txt_Name | 皮靴",
            "click " + Tip + "Obj_EquipUse/Btn_EquipUse",
            "waitfor screen> " + Bag + "Com_boots/Txt_Durability | 100/100",
            "click " + Bag + "Com_weapon1",                          // the sword comes off into the first free slot
            "waitfor screen> " + Tip + "Txt_Name | 铁剑",
            "click " + Tip + "Obj_EquipUse/Btn_Remove",
            "waitfor -> LSSPROTO_ITEM_MOVE_FUNC",
            "wait 0.3",
            "call P05BagTests.TapPotion",                            // split 1 potion off
            "click " + Tip + "Obj_ItemUse/Btn_ItemMore",
            "click " + Tip + "Obj_ItemUse/Obj_ItemMore/Btn_Split",
            "waitfor screen> UIRoot/SelectNumPanel/Txt_Num | 1",
            "click UIRoot/SelectNumPanel/Btn_confirm",
            "waitfor -> LSSPROTO_ITEM_FUNC",
            "wait 0.3",
            "call P05BagTests.Items",
            "call P05BagTests.TapBread",                             // drop all bread but one
            "click " + Tip + "Obj_ItemUse/Btn_ItemMore",
            "click " + Tip + "Obj_ItemUse/Obj_ItemMore/Btn_ItemDiscard2",
            "waitfor screen> UIRoot/SelectNumPanel/Txt_Num",
            "click UIRoot/SelectNumPanel/Btn_Max",
            "click UIRoot/SelectNumPanel/Btn_cut",
            "click UIRoot/SelectNumPanel/Btn_confirm",
            "waitfor -> LSSPROTO_ITEM_FUNC",
            "wait 0.3",
            "click " + Bag + "Btn_sort",
            "waitfor -> LSSPROTO_ITEM_FUNC");

        List<List<string>> bags = BagsOf(trace);
        Assert.Equal(3, bags.Count);
        Assert.Contains("bag> 4 | 皮靴 1 appraised", bags[2]);      // worn
        Assert.DoesNotContain(bags[2], l => l.StartsWith("bag> 2 |"));  // the sword is off, in the bag
        Assert.Contains(bags[2], l => l.EndsWith("| 铁剑 1 appraised"));
        Assert.Equal(2, bags[1].Count(l => l.Contains("| 小瓶回复药")));  // split in two...
        Assert.Equal(1, bags[2].Count(l => l.Contains("| 小瓶回复药")));  // ...and merged by the sort
        Assert.Equal(1, Pile(bags[2], "面包"));                      // all but one dropped
        Assert.Equal(Pile(bags[0], "小瓶回复药"), Pile(bags[2], "小瓶回复药"));
    }

    /// <summary>The bags that Items wrote, in order.</summary>
    internal static List<List<string>> BagsOf(List<string> trace)
    {
        var bags = new List<List<string>>();
        foreach (string line in trace.Where(l => l.StartsWith("bag> ")))
        {
            if (bags.Count == 0 || bags[bags.Count - 1].Any(l => l.StartsWith("bag> vigor")))
            {
                bags.Add(new List<string>());
            }
            bags[bags.Count - 1].Add(line);
        }
        return bags;
    }

    /// <summary>How many of the named item a bag holds.</summary>
    internal static int Pile(List<string> bag, string name)
    {
        return bag.Where(l => l.Contains("| " + name + " ")).Sum(l => int.Parse(l.Split(' ')[4]));
    }

    [Fact]
    public void BuyingBagCellsAndOneKeyAppraisalAreConfirmedAndPaid()
    {
        List<string> trace = inBag(
            "click " + Cell + "21",                                  // slot 28: locked, so more cells are asked for
            "waitfor screen> " + Box + "Txt_ContentClient | 是否花费500魔币开启5格道具栏？",
            "click " + Box + "Btn_Confirm",
            "waitfor <- LSSPROTO_MESSAGEBOX_FUNC",
            "wait 0.3",
            "click " + Bag + "Btn_More",
            "click " + Bag + "Btn_OnKeyAraisal",
            "waitfor screen> " + Box + "Txt_ContentClient | 鉴定1件道具需要100魔币，是否鉴定？",
            "click " + Box + "Btn_Confirm",
            "waitfor <- LSSPROTO_MESSAGEBOX_FUNC",
            "waitfor -> LSSPROTO_ITEM_FUNC");

        Assert.Contains("bag> cells | 33", trace);
        Assert.Contains("bag> gold | 400", trace);
        Assert.Contains(trace, l => l.StartsWith("bag> ") && l.EndsWith("| 铜戒指 1 appraised"));
    }

    [Fact]
    public void TooltipShowsTheItemAndLocksItBehindTheSecurityCode()
    {
        string[] code = { "1", "2", "3", "4", "5", "6" };          // the seeded account's code
        List<string> trace = inBag(new[] {
            "call P05BagTests.TapHat",
            "waitfor screen> " + Tip + "Txt_Name | 皮帽",
            "screen",
            "click " + Tip + "Btn_Security",                       // the account has a code: the tap locks
            "waitfor -> LSSPROTO_ITEM_FUNC",
            "wait 0.3",
            "call P05BagTests.Items",
            "call P05BagTests.TapHat",
            "click " + Tip + "Btn_Security",                       // a locked piece asks for the code
            "waitfor screen> UIRoot/SecurityCodePanel/Txt_Message | 输入二级安全密码" }
            .Concat(keypad(code))
            .Concat(new[] {
            "waitfor -> LSSPROTO_ITEM_FUNC",
            "wait 0.3",
            "call P05BagTests.Items",
            "call P05BagTests.TapWood",
            "click " + Tip + "Btn_Security",
            "waitfor -> LSSPROTO_ITEM_FUNC",
            "wait 0.3",
            "call P05BagTests.TapWood",                              // a locked piece is not dropped
            "click " + Tip + "Obj_ItemUse/Btn_ItemDiscard",
            "waitfor screen> UIRoot/SelectNumPanel/Txt_Num",
            "click UIRoot/SelectNumPanel/Btn_confirm",
            "waitfor -> LSSPROTO_TOOLTIP_FUNC",
            "call P05BagTests.TapWood",
            "click " + Tip + "Btn_Security",
            "waitfor screen> UIRoot/SecurityCodePanel/Txt_Message | 输入二级安全密码" })
            .Concat(keypad(new[] { "6", "5", "4", "3", "2", "1" }))   // nor unlocked with a wrong code
            .Concat(new[] { "waitfor -> LSSPROTO_TOOLTIP_FUNC", "wait 0.3" }).ToArray());

        List<List<string>> bags = BagsOf(trace);
        TestHost.InOrder(trace,
            "== screen ==",
            Tip + "Obj_Type/Txt_Type | 帽",
            Tip + "Obj_Durable/Txt_Durable | 70/100",
            Tip + "Txt_Memo | 普通的皮帽",
            "== end ==");
        Assert.Contains(bags[0], l => l.EndsWith("| 皮帽 1 appraised locked"));    // locked by the tap
        Assert.Contains(bags[1], l => l.EndsWith("| 皮帽 1 appraised"));           // unlocked with the code
        Assert.Contains(bags[2], l => l.EndsWith("| 木材 10 appraised locked"));   // neither dropped nor unlocked
    }

    /// <summary>The security code typed on the code panel's keypad, then submitted.</summary>
    private static IEnumerable<string> keypad(string[] digits)
    {
        yield return "click UIRoot/SecurityCodePanel/Btn_SecurityCode";
        foreach (string d in digits) yield return "click UIRoot/SmallKeybordPanel/Btn_" + d;
        yield return "click UIRoot/SmallKeybordPanel/Btn_Confirm";
        yield return "click UIRoot/SecurityCodePanel/Btn_Submit";
    }

    [Fact]
    public void ItemSourceGoesToTheGatheringPanel()
    {
        List<string> trace = inBag(
            "call P05BagTests.TapOre",
            "waitfor screen> " + Tip + "Obj_Resource/Com_ItemSource1/Txt_Title | 采集获得",
            "click " + Tip + "Obj_Resource/Com_ItemSource1",
            "waitfor screen> UIRoot/CollectionPanel/Txt_Title | 采 集",
            "click UIRoot/CollectionPanel/Btn_Close");

        Assert.Contains("game 13800000001-1 <- LSSPROTO_AREA_FUNC", trace);
        Assert.DoesNotContain(trace, l => l.StartsWith("screen> " + Tip + "Obj_Resource/Com_ItemSource2"));
    }

    [Fact]
    public void PotionIsUsedOnAPetChosenFromTheServersTargetList()
    {
        List<string> trace = inBag(
            "call P05BagTests.TapPotion",
            "waitfor screen> " + Tip + "Obj_ItemUse/Btn_Use/Text | 使 用",
            "click " + Tip + "Obj_ItemUse/Btn_Use",
            "waitfor screen> UIRoot/SelectPanel/URollv_List/Viewport/Content/Com_UseItemSelectTog0/Txt_Name | 测试角色",
            "click UIRoot/SelectPanel/URollv_List/Viewport/Content/Com_UseItemSelectTog0",
            "click UIRoot/SelectPanel/Btn_Use",
            "waitfor screen> UIRoot/PlayerSidebarPanel/Txt_Hp | 150/150",
            "click UIRoot/SelectPanel/URollv_List/Viewport/Content/Com_UseItemSelectTog1",
            "click UIRoot/SelectPanel/Btn_Use",
            "waitfor -> LSSPROTO_UPDATE_PET_FUNC",
            "waitfor -> LSSPROTO_BACKPACK_FUNC",                     // the targets as they are now
            "wait 0.3",
            "click UIRoot/SelectPanel/Btn_Close");

        Assert.Contains(trace, l => l.StartsWith("screen> UIRoot/SelectPanel/URollv_List/Viewport/Content/Com_UseItemSelectTog1/Txt_Name | "));
        Assert.Contains(trace, l => l.Contains("| 小瓶回复药 3 "));      // one on the character, one on the pet
    }

    [Fact]
    public void UpStarCardsGiveTheChosenPetAStar()
    {
        List<string> trace = inBag(
            "call P05BagTests.Stars",
            "call P05BagTests.TapCards",
            "waitfor screen> " + Tip + "Txt_Name | 宠物升星卡",
            "click " + Tip + "Obj_ItemUse/Btn_ItemMore",
            "click " + Tip + "Obj_ItemUse/Obj_ItemMore/Btn_ItemCompound",
            "waitfor screen> UIRoot/PetSelectPanel/URollv_Pet/Com_PetListTog1/Txt_Name",
            "click UIRoot/PetSelectPanel/Btn_Submit",
            "waitfor -> LSSPROTO_UPDATE_PET_FUNC",
            "wait 0.3",
            "wait 0.2",
            "call P05BagTests.Stars");

        List<string> stars = trace.Where(l => l.StartsWith("stars> ")).ToList();
        Assert.Equal(2, stars.Count);
        Assert.NotEqual(stars[0], stars[1]);
        Assert.Contains(trace, l => l.StartsWith("bag> ") && l.Contains("| 宠物升星卡 1 "));  // one of the two cards taken
    }

    /// <summary>In the game: the main character's bag as "bag> slot | name pile [appraised] [locked]", its cells, gold and vigor (last).</summary>
    public static void Items(List<string> trace)
    {
        string uid = PlayerDataHolder.MainPlayerUid;
        var lines = PlayerDataHolder.GetItemDatasFromUid(uid).Where(i => i.useFlag == 1).Select(i =>
            $"bag> {i.data.Index} | {i.data.Name} {i.data.Pile}"
            + (((int)i.data.Flg & 2) != 0 ? " appraised" : "") + (i.data.Locked != 0 ? " locked" : "")).ToList();
        PlayerData player = PlayerDataHolder.GetPlayerFromUid(uid);
        lines.Add("bag> cells | " + player.itemGridNum);
        lines.Add("bag> gold | " + player.gold);
        lines.Add("bag> vigor | " + player.vigor);
        lock (trace) trace.AddRange(lines);
    }

    /// <summary>In the game: the tooltip leaves as the game sends it away (a tap beside it would also walk the character).</summary>
    public static void CloseTips(List<string> trace) => Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO, null);

    public static void TapPotion(List<string> trace) => tap(10001);
    public static void TapBread(List<string> trace) => tap(10002);
    public static void TapHat(List<string> trace) => tap(20003);
    public static void TapBoots(List<string> trace) => tap(20004);
    public static void TapOre(List<string> trace) => tap(30001);
    public static void TapWood(List<string> trace) => tap(30002);
    public static void TapCards(List<string> trace) => tap(661377);

    /// <summary>In the game: taps the bag cell (of the "all" page) that holds the item.</summary>
    private static void tap(int id)
    {
        int slot = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid).First(i => i.useFlag == 1 && i.data.Id == id && i.data.Index >= 8).data.Index;
        TestHost.Command("click " + Cell + (slot - 7));
    }

    /// <summary>In the game: the growth stars of the first pet.</summary>
    public static void Stars(List<string> trace)
    {
        var pet = PlayerDataHolder.GetPetDatasFromUid(PlayerDataHolder.MainPlayerUid)[0].data;
        lock (trace) trace.Add($"stars> {pet.NowVitalStar} {pet.NowStrStar} {pet.NowTghStar} {pet.NowQuickStar} {pet.NowMagicStar}");
    }
}

/// <summary>
/// The bag as the advanced edition's account (13800000003, magic stones on its bag): the bag's remote sale of the
/// stones, which only the play card shows; the test buys the card and pays the order itself (World.MarkPaid).
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P05RemoteSaleTests : IClassFixture<TestHost.Game>
{
    private readonly TestHost.Game m_Game;

    public P05RemoteSaleTests(TestHost.Game game)
    {
        m_Game = game;
    }

    [Fact]
    public void ThePaidPlayCardSellsTheMagicStonesOfTheBag()
    {
        const string Bag = "UIRoot/BackPackPanel/";
        m_Game.LogIn("13800000003");
        List<string> trace = P08RechargeTests.BuyAndPay(m_Game, 4, "Tran_Right/VipCardChildPanel/Btn_BuyPlayCard", "68元", "畅玩卡");   // recharge row 28, paid by the test
        trace.AddRange(m_Game.Do(t => t.Contains("screen> " + Bag + "Currency/Txt_Gold | 250100"), 20,
            "wait 0.5",                                                                        // the card's time, taken in
            "click UIRoot/ToolbarPanel/Obj_Vertical/Btn_Item",
            "waitfor screen> " + Bag + "Txt_Title",
            "click " + Bag + "Btn_More",
            "click " + Bag + "Btn_SellStone"));

        TestHost.InOrder(trace,
            "screen> " + Bag + "Com_Back/Com_Item1/Txt_Num | 5",                                // five magic stones
            "game 13800000003-1 <- LSSPROTO_ACTIVITY_FUNC",                                    // 远程出售魔石
            "game 13800000003-1 -> LSSPROTO_ITEM_FUNC",
            "screen> " + Bag + "Currency/Txt_Gold | 250100");                                 // sold at half their cost of 40
    }
}
