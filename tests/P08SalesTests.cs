/*
 * Drives a logged-in game through its sale panels as scripted click and wait steps, then checks
 * the returned trace of screen texts and protocol lines. Both the game and the world are read
 * through the shared TestHost. The flash sale test pays its order with the world's MarkPaid
 * between two sessions, so the trace must show the unpaid state before the paid one. The two
 * exchange tests each buy one cell of a shop and check the item exchange that follows.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Sales, played on one logged-in game against the game server stand-in: the flash sale whose
/// goods priced in yuan wait for a payment that billing never makes, and the exchange shops of the easter egg and the
/// fruity box.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P08SalesTests : IClassFixture<TestHost.Game>
{
    /// <summary>
    /// Static because xUnit builds a new instance for each test while the fixture game is shared;
    /// it remembers which game already logged in.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P08SalesTests(TestHost.Game game)
    {
        m_Game = game;
        // Logs in only on the first test to see this fixture game, so later tests start from the
        // same session and inherit its state.
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void FlashSaleGoodsPricedInYuanWaitForTheirPayment()
    {
        const string Cell = "UIRoot/SuperSellPanel/GRoll_GoodsList/Viewport/Content/Cell0/";
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_SuperSell",
            "waitfor screen> " + Cell + "Btn_Buy/Text | 抢 购",
            "click " + Cell + "Btn_Buy",
            "waitfor screen> UIRoot/RechargeTipPanel/Txt_Commodity | 确认花费￥6参与秒杀",
            "click UIRoot/RechargeTipPanel/Btn_Confirm",                                  // the order, and the goods taken
            "waitfor screen> " + Cell + "Btn_Buy/Text | 继续支付",
            "click UIRoot/SuperSellPanel/Btn_Close");
        // The order id is read from the world because the trace never shows the tip's code line
        // here.
        string order = TestHost.World.Orders.Last(o => o.Cdkey == "13800000001-1").Id;     // the list reopening the sale closes the tip before its code shows
        Assert.DoesNotContain(trace, l => l.Contains("-> LSSPROTO_ITEM_FUNC"));          // unpaid: no goods
        var me = TestHost.World.FindRole("13800000001-1").Character;
        // The ring count is taken before payment so the check is relative: for example 2 rings
        // before paying must become 3 after, whatever earlier tests left in the bag.
        int rings = me.CountItem(20005);
        Assert.True(TestHost.World.MarkPaid(order));                                      // the test's own call: billing never pays
        Assert.Equal(rings + 1, me.CountItem(20005));                                    // the flash goods, not the row's crystal
        // Reopening the sale after payment must show the button back at 抢 购, which the last
        // InOrder step checks.
        trace.AddRange(m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_SuperSell",
            "waitfor screen> " + Cell + "Btn_Buy/Text | 抢 购",
            "click UIRoot/SuperSellPanel/Btn_Close"));

        // InOrder checks that these lines appear in this order in the trace, so the 继续支付 state
        // must come before the stock of 4.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_FLASHSALE_FUNC",                             // 商品列表
            "game 13800000001-1 -> LSSPROTO_FLASHSALE_FUNC",
            "game 13800000001-1 <- LSSPROTO_RECHARGE_FUNC",                              // its recharge row's platforms
            "game 13800000001-1 <- LSSPROTO_RECHARGE_FUNC",                              // the order
            "game 13800000001-1 <- LSSPROTO_FLASHSALE_FUNC",                             // 购买商品: waiting for the payment
            "screen> " + Cell + "Btn_Buy/Text | 继续支付",
            "screen> " + Cell + "Txt_LeftGoods | 4",                                       // paid by the test: one sold
            "screen> " + Cell + "Btn_Buy/Text | 抢 购");
        // The price text is matched together with its color markup, so the asserted line includes
        // the exact tag.
        Assert.Contains("screen> " + Cell + "Txt_Sell | 秒杀价：￥<color=#ec6e23>6</color>", trace);
    }

    [Fact]
    public void EasterEggExchangeShopTradesBagItemsForItsGoods()
    {
        const string Shop = "UIRoot/StoreExchangePanel/";
        // Opens Cell1 only to check its info texts, then selects Cell0, the item that is actually
        // bought.
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_EasterEgg",
            "waitfor screen> UIRoot/EasterEggPanel/Txt_Title | 扭蛋机",
            "click UIRoot/EasterEggPanel/Btn_Exchange",
            "waitfor screen> " + Shop + "GRoll_itemList/Viewport/Content/Cell1/Txt_Name | 铜戒指",
            "click " + Shop + "GRoll_itemList/Viewport/Content/Cell1",                    // dropped at logout
            "waitfor screen> " + Shop + "Com_ItemInfoInStore/Txt_itemName | 铜戒指",
            "click " + Shop + "GRoll_itemList/Viewport/Content/Cell0",
            "click " + Shop + "Btn_Buy",
            "waitfor screen> " + Shop + "GRoll_itemList/Viewport/Content/Cell0/Com_PetAndItem/Com_Item/Txt_Num | 1/5",
            "click " + Shop + "Btn_Close",
            "click UIRoot/EasterEggPanel/Btn_Close");

        // This Txt_Price line is the one read while Cell1, the copper ring, is selected.
        Assert.Contains("screen> " + Shop + "Txt_Price | 铜矿×5", trace);                  // five copper ores a time
        Assert.Contains("screen> " + Shop + "Com_ItemInfoInStore/Txt_dropDescrib | 登出消失 ", trace);
        Assert.Contains("screen> " + Shop + "Com_ItemInfoInStore/URollv_itemInfo/Viewport/Content/Txt_discribtion(Clone) | 冒险者随身带的小瓶药水", trace);
        // The exchange request comes first, then the item push, then the reply, with the owned
        // count updated last.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_EASTEREGG_FUNC",                             // 兑换奖励
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",                                  // the ores taken, the potions given
            "game 13800000001-1 -> LSSPROTO_EASTEREGG_FUNC",
            "screen> " + Shop + "GRoll_itemList/Viewport/Content/Cell0/Com_PetAndItem/Com_Item/Txt_Num | 1/5");
    }

    [Fact]
    public void FruityBoxExchangeShopTradesItsScoreForItsGoods()
    {
        const string Shop = "UIRoot/FruityStoreExchangePanel/";
        // The wait on Cell1's 0/2 count makes sure the list has loaded before Cell0 is clicked,
        // and the purchase then raises Cell0's count to 1/10.
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_FruityBox",
            "waitfor screen> UIRoot/FruityBoxPanel/Txt_Title | 幸运机",
            "click UIRoot/FruityBoxPanel/Btn_ExchangeStore",
            "waitfor screen> " + Shop + "GRoll_itemList/Viewport/Content/Cell1/Com_PetAndItem/Com_Item/Txt_Num | 0/2",
            "click " + Shop + "GRoll_itemList/Viewport/Content/Cell0",
            "click " + Shop + "Btn_Buy",
            "waitfor screen> " + Shop + "GRoll_itemList/Viewport/Content/Cell0/Com_PetAndItem/Com_Item/Txt_Num | 1/10",
            "click " + Shop + "Btn_Close",
            "click UIRoot/FruityBoxPanel/Btn_Close");

        Assert.Contains("screen> " + Shop + "Txt_Price | 幸运积分×20", trace);
        Assert.Contains("screen> " + Shop + "Com_ItemInfoInStore/URollv_itemInfo/Viewport/Content/Txt_discribtion(Clone) | 刚出炉的松软面包", trace);
        // The box protocol both takes the score and answers, and the item push comes in between.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_BOX_FRUITY",                                 // 兑换商品: 20 of the box's score
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "game 13800000001-1 -> LSSPROTO_BOX_FRUITY",
            "screen> " + Shop + "GRoll_itemList/Viewport/Content/Cell0/Com_PetAndItem/Com_Item/Txt_Num | 1/10");
    }
}
