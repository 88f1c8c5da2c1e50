/*
 * Drives the shop screens of one logged-in client through scripted steps and checks the trace they
 * produce. Each test hands m_Game.Do a predicate, a number and a list of click, type, waitfor,
 * screen and call steps, then asserts on the returned lines with Assert.Contains or
 * TestHost.InOrder. The constructor logs in only when the fixture's game differs from the one last
 * logged in, so every test of the class runs in one session and shares that session's login trace,
 * kept in s_LogIn. Whatever one purchase spends, such as bound crystal or magic cores, stays spent
 * in that shared game, and call steps reach the static helpers by class and method name.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Shops, played on one logged-in game against the game server stand-in: the spring sale shown
/// on entering the game, the mall with its tabs and the purchase confirmed in BuyItemPanel, and an NPC's shop.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P08ShopTests : IClassFixture<TestHost.Game>
{
    /// <summary>
    /// Path prefixes of the UI tree that both the steps and the expected trace lines are built
    /// from; Cells is the mall's goods grid, whose children Cell0, Cell1 and so on are its slots.
    /// </summary>
    private const string Store = "UIRoot/StoreMainPanel/";
    private const string Cells = Store + "GRoll_itemList/Viewport/Content/";
    private const string Sale = "UIRoot/LimitSalePanel/";

    /// <summary>
    /// Static so that they outlive the per-test instance xUnit creates, which lets the constructor
    /// skip the login for every later test on the same fixture game.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    private static List<string> s_LogIn;
    private readonly TestHost.Game m_Game;

    public P08ShopTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            // The login trace is kept because the sale panel opens during the login itself, before
            // any test's own steps run, so the sale test can only check that opening here.
            s_LogIn = game.LogIn();
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void SaleShownOnEnteringTheGameLeadsToTheMall()
    {
        // OpenSale reopens the sale in case another panel has closed it, so the test does not
        // depend on running first; the sale's Buy button must then land on the mall with its first
        // tab named 热卖.
        List<string> trace = m_Game.Do(t => true, 10,
            "call P08ShopTests.OpenSale",
            "waitfor screen> " + Sale + "Txt_End",
            "click " + Sale + "Btn_Buy",
            "waitfor screen> " + Store + "Tog_Tab_1/Txt_Name | 热卖",
            "click " + Store + "Btn_Close");

        // Checked against the login trace: the holiday push must come before the dungeon push, and
        // only after both does the map load open the sale showing its start text and its first
        // item.
        TestHost.InOrder(s_LogIn,
            "game 13800000001-1 -> LSSPROTO_NEWYEARSDAY2025",                            // pushed on entering the game
            "game 13800000001-1 -> LSSPROTO_DUNGEON_FUNC",
            "screen> " + Sale + "Txt_Start | 2025-01-01",                                // MapProcesser.LoadMap opens it
            "screen> " + Sale + "URollv_ItemLIst/Viewport/Content/Com_LimitSale(Clone)/Com_Item/Txt_Name | 面包");
        // These lines come from this test's own trace, so they show that Buy itself asked the
        // server for the mall and filled the first cell.
        Assert.Contains("game 13800000001-1 <- LSSPROTO_SHOP_FUNC", trace);              // "buy" opens the mall's first tab
        Assert.Contains("screen> " + Cells + "Cell0/Txt_Name | 小瓶回复药", trace);
    }

    /// <summary>Shows the sale again if another panel has closed it, as the first map load does (MapProcesser.LoadMap).</summary>
    private static void OpenSale(List<string> trace)
    {
        // Opens the sale only when the panel is not in the Open state, so a sale still showing
        // from the login is not opened a second time.
        if (UIManager.GetUIPanel<LimitSalePanel>().eUIState != EUIState.Open)
        {
            Manager<ShopManager>.Instance.OpenLimitSale();
        }
    }

    [Fact]
    public void MallBuysTheChosenGoodsForTheirPriceAfterTheConfirmation()
    {
        // This run stops once the end marker is in the trace; the screen step dumps the whole
        // screen after an '== screen ==' line, and the dumped lines carry no 'screen> ' prefix,
        // which is why the last two expected lines are bare paths.
        List<string> trace = m_Game.Do(t => t.Contains("== end =="), 15,
            "click UIRoot/MapSidebarPanel/Btn_Store",
            "waitfor screen> " + Cells + "Cell1/Txt_Name | 面包",
            "click " + Cells + "Cell1",
            "click " + Store + "Com_ItemInfoInStore/Btn_add",
            "click " + Store + "Btn_Buy",
            "waitfor screen> UIRoot/BuyItemPanel/Txt_itemName | 面包",
            "click UIRoot/BuyItemPanel/Btn_confirm",
            "waitfor screen> " + Cells + "Cell1/Com_PetAndItem/Com_Item/Txt_Num | 2/5",
            "screen",
            "click " + Store + "Btn_Close");

        // Worked numbers: the bread costs 3 and one Btn_add raises the count to two, so the
        // confirmation shows 6; paying 6 out of 20 bound crystal leaves 14, while the 500 crystal
        // stays untouched.
        TestHost.InOrder(trace,
            "screen> " + Store + "Tog_Tab_2/Txt_Name | 魔币",                              // the tabs of the server's mall
            "screen> " + Cells + "Cell1/Com_Money/Txt_Money | <color=#04ed1a>3</color>",  // the sale price
            "screen> UIRoot/BuyItemPanel/Com_Money/Txt_Money | <color=#008000>6</color>",  // two, confirmed first
            "game 13800000001-1 <- LSSPROTO_SHOP_FUNC",
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "== screen ==",
            Store + "Currency/Txt_CrystalLock | 14",                                      // bound crystal goes first: 20 - 6
            Store + "Currency/Txt_Crystal | 500");
    }

    [Fact]
    public void MallSellsASkinForTheMagicCoresOfItsTabAndNotWithTooFew()
    {
        // The second Buy is the real check: with 10 magic cores left and the skin costing 20, the
        // client must refuse with the tip on its own, before anything is sent.
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_Store",
            "waitfor screen> " + Store + "Tog_Tab_4/Txt_Name | 魔晶",
            "click " + Store + "Tog_Tab_4",
            "waitfor screen> " + Cells + "Cell1/Txt_Name | 武者装",
            "click " + Cells + "Cell1",
            "waitfor screen> " + Store + "Com_SkinInfoInStore/Txt_SkinTime | 永久",
            "click " + Store + "Btn_Buy",
            "waitfor screen> UIRoot/BuyItemPanel/Txt_Title | 购买商品",
            "click UIRoot/BuyItemPanel/Btn_confirm",
            "waitfor screen> " + Store + "Currency/Txt_MagicCore | 10",
            "click " + Store + "Btn_Buy",                                                  // again, with 10 of the 20
            "waitfor [Tip] 您身上的货币不足",
            "click " + Store + "Btn_Close");

        Assert.Contains("screen> " + Store + "Com_SkinInfoInStore/Txt_SkinName | 武者装", trace);  // the skin on its character
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_SHOP_FUNC",                                   // 购买商品: 20 of the 30 magic cores
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "screen> " + Store + "Currency/Txt_MagicCore | 10",
            "[Tip] 您身上的货币不足");                                                      // not sent
        // A fifth shop request would mean the refused second Buy reached the server.
        Assert.Equal(4, trace.Count(l => l == "game 13800000001-1 <- LSSPROTO_SHOP_FUNC"));  // tabs, goods, magic-core goods, one purchase
    }

    [Fact]
    public void ItemSourceOpensTheMallAtItsTabWithTheItemChosen()
    {
        // OpenItemSource jumps to the mall the way an item's source link does, so no sidebar click
        // comes before the two shop requests the trace expects.
        List<string> trace = m_Game.Do(t => true, 10,
            "call P08ShopTests.OpenItemSource",
            "waitfor screen> " + Store + "Com_ItemInfoInStore/Txt_itemName | 铁剑",
            "click " + Store + "Btn_Close");

        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_SHOP_FUNC",                                   // the tabs, then the source's tab
            "game 13800000001-1 <- LSSPROTO_SHOP_FUNC",
            "screen> " + Store + "Com_ItemInfoInStore/Txt_itemName | 铁剑");
        Assert.Contains("screen> " + Cells + "Cell1/Txt_Name | 皮甲", trace);                 // the gold tab's goods
        Assert.Contains("screen> " + Store + "Com_Money/Txt_Money | <color=#008000>300</color>", trace);  // the sword, chosen
    }

    /// <summary>An item's source "魔币商店" (Com_ItemSource's click): the mall at its tab, for the iron sword.</summary>
    private static void OpenItemSource(List<string> trace)
    {
        Manager<ItemManager>.Instance.GoToItemResource(5, 20001);
    }

    [Fact]
    public void BuyingWithNothingChosenAsksToChooseFirst()
    {
        // Buy is pressed right after the grid appears, with no cell clicked, so the tip must come
        // up and BuyItemPanel must never show.
        List<string> trace = m_Game.Do(t => true, 10,
            "click UIRoot/MapSidebarPanel/Btn_Store",
            "waitfor screen> " + Cells + "Cell0/Txt_Name | 小瓶回复药",
            "click " + Store + "Btn_Buy",
            "waitfor [Tip] 请先选择要购买的商品",
            "click " + Store + "Btn_Close");

        Assert.DoesNotContain(trace, l => l.StartsWith("screen> UIRoot/BuyItemPanel"));
        Assert.Equal(2, trace.Count(l => l == "game 13800000001-1 <- LSSPROTO_SHOP_FUNC"));   // the tabs and the goods: no purchase
    }

    [Fact]
    public void NpcShopSellsItsGoodsForGold()
    {
        const string Npc = "UIRoot/NPCStorePanel/";
        // The NPC is reached by clicking its entity on the map: the look request brings the
        // welcome window, whose first command opens the NPC store, and one potion at 20 gold must
        // leave the gold at 980.
        List<string> trace = m_Game.Do(t => true, 15,
            "click Entities/道具商人",
            "waitfor screen> UIRoot/UI_WindowsMessage/Btn_Commond1/Text | 购 买",
            "click UIRoot/UI_WindowsMessage/Btn_Commond1",
            "waitfor screen> " + Npc + "GRoll_itemList/Viewport/Content/Cell2/Txt_Name | 铁剑",
            "click " + Npc + "GRoll_itemList/Viewport/Content/Cell0",
            "click " + Npc + "Btn_Buy",
            "waitfor screen> UIRoot/BuyItemPanel/Txt_itemName | 小瓶回复药",
            "click UIRoot/BuyItemPanel/Btn_confirm",
            "waitfor screen> " + Npc + "Currency/Txt_Gold | 980",
            "click " + Npc + "Btn_Close");

        // Two window requests are expected, the first answering the buy command with the goods
        // list and the second carrying the purchase; the item push and the new gold follow only
        // after the second.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_LOOK_FUNC",                                  // talking opens the buy-or-sell window
            "screen> UIRoot/UI_WindowsMessage/Txt_Content | 欢迎光临！旅途用品应有尽有。",
            "game 13800000001-1 <- LSSPROTO_WINDOWS_FUNC",
            "screen> " + Npc + "GRoll_itemList/Viewport/Content/Cell0/Com_Money/Txt_Money | <color=#04ed1a>20</color>",
            "game 13800000001-1 <- LSSPROTO_WINDOWS_FUNC",                               // "index|count" bought
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "screen> " + Npc + "Currency/Txt_Gold | 980");
    }
}
