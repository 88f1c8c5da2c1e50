using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Stalls and banks, played on one logged-in game against the game server stand-in: setting up
/// the character's own stall, buying from the second player's stall on the map, the sales log and its earnings, the
/// stall market, and the banks of the character and of the account.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P08StallTests : IClassFixture<TestHost.Game>
{
    /// <summary>
    /// UI path prefixes for the character's own stall panel, the view of another player's stall and
    /// the bank panel.
    /// </summary>
    private const string Stall = "UIRoot/StallPanel/";
    private const string Check = "UIRoot/StallCheckPanel/";
    private const string Bank = "UIRoot/BankPanel/";

    /// <summary>
    /// Static so that it outlives the per-test instance xUnit creates, which limits the login to
    /// the first test on each fixture game.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P08StallTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void OwnStallListsABagItemAtItsPriceOpensUnderItsNameAndBuysALook()
    {
        // Looks is the skin list's repeated item; the ':2' added in the click step picks a later
        // clone of that path, the look that costs gold.
        const string Looks = Stall + "URollv_scrollview_Skin/Viewport/Content/Com_skinlist(Clone)";
        // The run stops once two gold lines are in the trace, that is after the second PrintGold.
        // Listing has to go through the goods tab first: the bag item is clicked once to choose it
        // and again to shelve it, price and currency are set before submit, and only after the
        // street reply does the stall tab show the setup with its expiry text.
        List<string> trace = m_Game.Do(t => t.Count(l => l.StartsWith("gold ")) == 2, 20,
            "click UIRoot/MapSidebarPanel/Btn_Stall",
            "waitfor screen> " + Stall + "Txt_Title | 摊位管理",
            "click " + Stall + "Tog_1",                                                   // nothing listed: the goods
            "waitfor screen> " + Stall + "Txt_Title | 商品管理",
            "click " + Stall + "Com_Back/Com_Item2",                                      // the bread of bag slot 9, chosen
            "click " + Stall + "Com_Back/Com_Item2",                                      // and put on the shelf
            "type " + Stall + "UITxt_totalPrice 30",
            "click " + Stall + "Tog_crystal",                                             // crystal chosen, then gold
            "click " + Stall + "Tog_gold",
            "click " + Stall + "Btn_submit",
            "type " + Stall + "UITxt_nameInput 小店",
            "click " + Stall + "Btn_StartSell",
            "waitfor -> LSSPROTO_STREET_FUNC",
            "click UIRoot/MapSidebarPanel/Btn_Stall",
            "waitfor screen> " + Stall + "Txt_Title | 摊位管理",
            "click " + Stall + "Tog_1",                                                   // listed: set up the stall
            "waitfor screen> 摊位到期时间：",
            "screen",
            "click " + Stall + "Tog_5",                                                   // the looks: free, and one for 200 gold
            "waitfor screen> " + Looks + "/Com_Money/Txt_Money | <color=#008000>200</color>",
            "call P08StallTests.PrintGold",
            "click " + Looks + ":2",
            "waitfor -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "wait 0.2",
            "call P08StallTests.PrintGold",
            "click " + Stall + "Btn_Close");

        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_STREET_FUNC",                                 // 上架摊位
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",                                   // the bread leaves the bag
            "game 13800000001-1 -> LSSPROTO_STREET_FUNC",
            "game 13800000001-1 <- LSSPROTO_STREET_FUNC",                                 // 我要摆摊
            "screen> 摊位到期时间：");                                                    // open until the stall hours are up
        // These two checks match bare dump lines from the screen step: a shelf count of 3, and a
        // Tog_7 button that the existing comment ties to an open stall.
        Assert.Contains(Stall + "URollv_scrollview_ShelfItem/Viewport/Content/Com_ShelfItemObj(Clone)/Com_Item/Txt_Num | 3", trace);  // on the shelf
        Assert.Contains(trace, l => l.StartsWith(Stall + "Tog_7 | "));                   // an open stall's buttons
        // Read from the server's world rather than the client: the listed good must carry price
        // type 0 because Tog_gold was clicked after Tog_crystal, and Single also fails the test
        // unless the stall holds exactly one good.
        Assert.Equal(0, TestHost.World.FindRole("13800000001-1").Character.Stall.Goods.Single().PricType);   // paid in gold
        // Each gold line is parsed after its five-character 'gold ' prefix; for example 'gold
        // 1200' and 'gold 1000' give 1200 and 1000, and their difference must be the look's 200.
        List<int> gold = trace.Where(l => l.StartsWith("gold ")).Select(l => int.Parse(l.Substring(5))).ToList();
        Assert.Equal(200, gold[0] - gold[1]);                                             // the look's price
    }

    [Fact]
    public void AnotherPlayersStallSeenOnTheMapSellsPartOfAPile()
    {
        // The second player's stall is an entity on the map; its interaction head opens the stall
        // view, where Cell0 holds bread in a pile of 6, and buying one through BuyItemPanel must
        // bring that pile down to 5.
        List<string> trace = m_Game.Do(t => true, 15,
            "click Entities/第二玩家的杂货摊",
            "waitfor screen> UIRoot/EntityInteractionPanel/Com_PlayerHead",
            "click UIRoot/EntityInteractionPanel/Com_PlayerHead",
            "waitfor screen> " + Check + "Txt_storeName | 第二玩家",
            "click " + Check + "GRoll_itemList/Viewport/Content/Cell0",
            "click " + Check + "Btn_Buy",
            "waitfor screen> UIRoot/BuyItemPanel/Txt_itemName | 面包",
            "click UIRoot/BuyItemPanel/Btn_confirm",
            "waitfor screen> " + Check + "GRoll_itemList/Viewport/Content/Cell0/Com_PetAndItem/Com_Item/Txt_Num | 5",
            "click " + Check + "Btn_Close");

        TestHost.InOrder(trace,
            "screen> " + Check + "Txt_Name | 第二玩家的杂货摊",                             // lookStall: the seller's goods
            "screen> " + Check + "GRoll_itemList/Viewport/Content/Cell0/Com_PetAndItem/Com_Item/Txt_Num | 6",
            "screen> " + Check + "GRoll_itemList/Viewport/Content/Cell1/Txt_Name | 哥布林",
            "game 13800000001-1 <- LSSPROTO_STREET_FUNC",                                 // 购买商品: one bread for 20 gold
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "screen> " + Check + "GRoll_itemList/Viewport/Content/Cell0/Com_PetAndItem/Com_Item/Txt_Num | 5");
    }

    [Fact]
    public void SalesLogShowsWhatWasSoldAndItsEarningsAreClaimedOnce()
    {
        const string Log = "UIRoot/TradeRecordPanel/Com_TradeItem0/";
        // Log is the first row of the trade record. The two gold prints bracket the claim, and the
        // short wait after the street reply gives the pushed gold time to be taken in before the
        // second print.
        List<string> trace = m_Game.Do(t => t.Count(l => l.StartsWith("gold ")) == 2, 15,
            "click UIRoot/MapSidebarPanel/Btn_Stall",
            "waitfor screen> " + Stall + "Txt_Title | 摊位管理",
            "click " + Stall + "Tog_8",
            "waitfor screen> " + Log + "Txt_Name | 小瓶回复药",
            "call P08StallTests.PrintGold",
            "click " + Log + "Btn_GetReward",
            "waitfor -> LSSPROTO_STREET_FUNC",
            "wait 0.2",
            "screen",
            "call P08StallTests.PrintGold",
            "click UIRoot/TradeRecordPanel/Btn_Close");

        Assert.Contains("screen> " + Log + "Com_Money/Txt_Money | <color=#008000>100</color>", trace);  // sold for 100 gold
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_STREET_FUNC",                                 // 摊位日志
            "game 13800000001-1 -> LSSPROTO_STREET_FUNC",
            "game 13800000001-1 <- LSSPROTO_STREET_FUNC",                                 // 领取日志
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            Log + "Img_Completed");                                                       // claimed: the mark in place of the button
        // No dumped or shown line may still hold the claim button, so the same record cannot be
        // claimed again from this panel.
        Assert.DoesNotContain(Log + "Btn_GetReward", trace);
        List<int> gold = trace.Where(l => l.StartsWith("gold ")).Select(l => int.Parse(l.Substring(5))).ToList();
        // Worked number: a sale of 100 gold less 2% tax is 100 − 2, so the gold must rise by
        // exactly 98 between the two prints.
        Assert.Equal(98, gold[1] - gold[0]);                                              // 100 less the 2% tax
    }

    [Fact]
    public void StallMarketListsTheOpenStallsGoodsCheapestFirst()
    {
        const string Market = "UIRoot/StallSuperMarketPanel/";
        // OpenMarket opens the market directly, and its opening query gives the first
        // auction-house reply; the 3-second wait lets the refresh clear the panel's throttle, so
        // the refresh click brings a second reply.
        List<string> trace = m_Game.Do(t => true, 15,
            "call P08StallTests.OpenMarket",
            "waitfor screen> " + Market + "Txt_ShowPage",
            "wait 3",                                                                     // the panel's throttle between queries
            "click " + Market + "Btn_Refresh",
            "waitfor screen> " + Market + "Txt_ShowPage | 1/1",
            "click " + Market + "Btn_Close");

        // Exactly two replies, one from opening and one from the refresh; a refresh held back by
        // the throttle would leave only one.
        Assert.Equal(2, trace.Count(l => l == "game 13800000001-1 -> LSSPROTO_AUCTIONHOUSE_FUNC"));
        Assert.Contains("screen> " + Market + "Com_StoreItem0/Txt_Name | 面包", trace);    // 20 a piece, before the pet at 50
        Assert.Contains("screen> " + Market + "Com_StoreItem1/Txt_Name | 哥布林", trace);
    }

    [Fact]
    public void StallMarketShowsTheGoodsOfTheReplyThatOpensIt()
    {
        const string Market = "UIRoot/StallSuperMarketPanel/";
        // With no refresh, the single reply that opened the panel must already fill the first row
        // and set the page count.
        List<string> trace = m_Game.Do(t => true, 15,
            "call P08StallTests.OpenMarket",
            "waitfor screen> " + Market + "Txt_ShowPage",
            "wait 1",
            "screen",
            "click " + Market + "Btn_Close");

        Assert.Equal(1, trace.Count(l => l == "game 13800000001-1 -> LSSPROTO_AUCTIONHOUSE_FUNC"));
        Assert.Contains("screen> " + Market + "Txt_ShowPage | 1/1", trace);                   // no refresh asked for
        Assert.Contains("screen> " + Market + "Com_StoreItem0/Txt_Name | 面包", trace);
    }

    /// <summary>The gold that the client holds for the character, into the trace.</summary>
    private static void PrintGold(List<string> trace)
    {
        // Written through the console so that it lands in the trace as 'gold N', the form the
        // tests parse after the five-character prefix.
        System.Console.WriteLine("gold " + PlayerDataHolder.playerData.gold);
    }

    /// <summary>StallManager.OpenStallMarket, which nothing in the game calls.</summary>
    private static void OpenMarket(List<string> trace)
    {
        Manager<StallManager>.Instance.OpenStallMarket();
    }

    [Fact]
    public void BankClerkOpensTheCharactersBankThatKeepsGoldAndItems()
    {
        // Deposit: the right keypad types 1, 2 and 0 as 120, which on top of the 300 the bank
        // opens with gives 420; then saving the bag's first item moves the grid count from 1/10 to
        // 2/10.
        List<string> trace = m_Game.Do(t => true, 15,
            "click Entities/银行职员",
            "waitfor screen> " + Bank + "Txt_Title | 银 行",
            "click " + Bank + "UTog_SaveMagicCoin",
            "click " + Bank + "Obj_rightNumKey/1",
            "click " + Bank + "Obj_rightNumKey/2",
            "click " + Bank + "Obj_rightNumKey/0",
            "click " + Bank + "Btn_SureRight",
            "waitfor screen> " + Bank + "UITxt_BankTotalNum/Txt_Money | 420",
            "click " + Bank + "UTog_SaveItem",
            "click " + Bank + "URollv_ScrollViewBackPack/Viewport/Content/Page1/Com_item(Clone)",
            "click " + Bank + "Btn_Save",
            "waitfor screen> " + Bank + "Txt_ItemGridNum | 2/10",
            "click " + Bank + "Btn_Close");

        Assert.Contains("screen> " + Bank + "UITxt_BankTotalNum/Txt_Money | 300", trace);  // the clerk's talk opens the bank
        Assert.Contains("screen> " + Bank + "Txt_ItemGridNum | 1/10", trace);
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_LOOK_FUNC",
            "game 13800000001-1 <- LSSPROTO_BANK_FUNC",                                  // 存魔币 120
            "screen> " + Bank + "UITxt_BankTotalNum/Txt_Money | 420",
            "game 13800000001-1 <- LSSPROTO_BANK_FUNC",                                  // 存道具: the bag's first item
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "screen> " + Bank + "Txt_ItemGridNum | 2/10");
    }

    [Fact]
    public void GmBankIsTheAccountsAndAsksForAnAmountBeforeTakingGold()
    {
        // The GM command 银行 opens the account's bank rather than the character's. Pressing the
        // left confirm with nothing typed must stop at the tip without a request, then 3 and 0
        // withdraw 30 of the 50, leaving 20.
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/ChatPanel/Com_ChatMini/Btn_Gm",
            "waitfor screen> UIRoot/GMToolsPanel/Txt_Title",
            "type UIRoot/GMToolsPanel/ITxt_Gm 银行",
            "click UIRoot/GMToolsPanel/Btn_Send",
            "waitfor screen> " + Bank + "Txt_Title | 账号银行",
            "click " + Bank + "UTog_SaveMagicCoin",
            "click " + Bank + "Btn_SureLeft",                                             // no amount typed
            "waitfor [Tip] 请输入要取出的金额",
            "click " + Bank + "Obj_leftNumKey/3",
            "click " + Bank + "Obj_leftNumKey/0",
            "click " + Bank + "Btn_SureLeft",
            "waitfor screen> " + Bank + "UITxt_BankTotalNum/Txt_Money | 20",
            "click " + Bank + "Btn_Close");                                              // the bank closed the GM tools

        Assert.Contains("screen> " + Bank + "UITxt_BankTotalNum/Txt_Money | 50", trace);  // the account's gold, pushed at the login
        TestHost.InOrder(trace,
            "[Tip] 请输入要取出的金额",                                                    // the empty amount, not sent
            "game 13800000001-1 <- LSSPROTO_ACCOUNT_BANK_FUNC",                           // 取魔币 30
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "screen> " + Bank + "UITxt_BankTotalNum/Txt_Money | 20");
    }
}
