using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Top-up and paid promotions, played on one logged-in game against the game server stand-in: the
/// recharge packs of the currency header, the payment platforms, the order with its QR code that billing leaves unpaid
/// until the test's own call pays it, the promotions' tabs of the activity panel, and the magic-core top-up.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P08RechargeTests : IClassFixture<TestHost.Game>
{
    private const string Tip = "UIRoot/RechargeTipPanel/";
    private const string Act = "UIRoot/ActivityPanel/";
    private const string Tabs = Act + "URollv_Page/Viewport/Content/Com_Page(Clone)";

    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    public P08RechargeTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    [Fact]
    public void TopUpPackGetsAnOrderThatStaysUnpaidUntilTheTestPaysItAndThenTheFirstTopUpReward()
    {
        List<string> trace = m_Game.Do(t => t.Any(l => l.StartsWith("crystal ")), 15,
            "click UIRoot/MapSidebarPanel/Btn_Store",
            "waitfor screen> UIRoot/StoreMainPanel/Currency/Txt_Crystal",
            "click UIRoot/StoreMainPanel/Currency/Btn_CrystalAdd",
            "waitfor screen> UIRoot/RechargePanel/URollv_ScrollView/Viewport/Content/Com_Recharge(Clone)/Txt_Money | 60鼠钻",
            "click UIRoot/RechargePanel/URollv_ScrollView/Viewport/Content/Com_Recharge(Clone)",
            "waitfor screen> " + Tip + "Txt_Commodity | 60",
            "click " + Tip + "Btn_Confirm",
            "waitfor screen> " + Tip + "Txt_PayMessage | 订单未支付，支付完成后到账",
            "call P08RechargeTests.PrintCrystal");
        string order = trace.Last(l => l.StartsWith("screen> " + Tip + "Txt_CommodityCode | ")).Split(" | ")[1];
        var world = TestHost.World;
        Assert.True(world.MarkPaid(order));                                               // the test's own call: billing never pays
        trace.AddRange(m_Game.Do(t => t.Any(l => l.StartsWith("crystal ")), 10,
            "wait 0.5",                                                                   // the pushed crystal, taken in
            "call P08RechargeTests.PrintCrystal",
            "click " + Tip + "Btn_SubClose",
            "click UIRoot/MapSidebarPanel/Btn_Activity",                                  // paid once: the first top-up's reward
            "waitfor screen> " + Act + "Com_FirstRecharge/Btn_Submit/Text | 领 取",
            "click " + Act + "Com_FirstRecharge/Btn_Submit",
            "waitfor screen> " + Act + "Com_FirstRecharge/Btn_Submit/Text | 已领取",
            "click " + Act + "Btn_Close"));

        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_RECHARGE_FUNC",                              // 获取平台 of the 60-crystal pack
            "game 13800000001-1 -> LSSPROTO_RECHARGE_FUNC",
            "screen> " + Tip + "Txt_Money | 6",                                            // 6 yuan for 60
            "game 13800000001-1 <- LSSPROTO_RECHARGE_FUNC",                              // 充值 on the first platform
            "game 13800000001-1 -> LSSPROTO_RECHARGE_FUNC",
            "screen> " + Tip + "Txt_PayMoney | 6",                                         // the QR code's order
            "crystal 500",                                                                 // unpaid: nothing given
            "crystal 560",                                                                 // paid by the test: the pack arrives
            "game 13800000001-1 <- LSSPROTO_ACTIVITY_FUNC",                              // 领取首充奖励: its items and gold
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "screen> " + Act + "Com_FirstRecharge/Btn_Submit/Text | 已领取");
        Assert.Contains(trace, l => System.Text.RegularExpressions.Regex.IsMatch(l, "^screen> " + Tip + "Txt_CommodityCode \\| \\d{18}$"));
    }

    [Fact]
    public void PromotionTabsShowTheirOffersAndTheAccumulatedTopUp()
    {
        var world = TestHost.World;
        int paid = world.FindRole("13800000001-1").Character.RechargeTotal;
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "click " + Tabs + ":2",
            "waitfor screen> " + Act + "Txt_Title | 累计充值",
            "click " + Tabs + ":3",
            "waitfor screen> " + Act + "Txt_Title | 畅玩卡",
            "click " + Tabs + ":4",
            "waitfor screen> " + Act + "Txt_Title | 月卡",
            "click " + Tabs + ":5",
            "waitfor screen> " + Act + "Txt_Title | 萌子理财计划",
            "click " + Act + "Btn_Close");

        foreach (string line in new[]
        {
            Tabs + "/Name | 萌子理财",                                                      // the list of the promotions
            Act + "Com_FirstRecharge/Com_NameTitle2/Txt_Name | 铜戒指",                     // the first top-up's special item
            Act + "Com_AccumulatedRecharge/Txt_Accumulated | " + paid,                      // the yuan paid so far
            Act + "Com_SupremeCard/Txt_Right | 至尊卡特权",
            Act + "Tran_Right/VipCardChildPanel/Btn_BuyEnjoy/Text | 30元",                 // the month card's child panel
        })
        {
            Assert.Contains("screen> " + line, trace);
        }
        Assert.Contains("screen> " + Act + "Com_AccumulatedRecharge/URollv_Infos/Viewport/Content/Com_AccumulatedRechargeList(Clone)/Txt_Money | 累计充值:<color=#EC630E>98</color>", trace);
        Assert.Contains("screen> " + Act + "Com_SupremeCard/Com_Everyday/Btn_Get/Text | 未达成", trace);       // no card bought
    }

    [Fact]
    public void TheInvestmentPlanIsOrderedAndOncePaidByTheTestItIsBought()
    {
        List<string> trace = BuyAndPay(m_Game, 5, "Com_FinancialProducts/Btn_Buy", "￥88 购买", "萌子理财计划");
        trace.AddRange(m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "click " + Tabs + ":5",
            "waitfor screen> " + Act + "Com_FinancialProducts/Btn_Buy/Text | 已购买",
            "click " + Act + "Btn_Close"));

        TestHost.InOrder(trace,
            "screen> " + Act + "Com_FinancialProducts/Btn_Buy/Text | ￥88 购买",
            "screen> " + Tip + "Txt_PayMoney | 88",                                        // the order of recharge row 1, the plan
            "screen> " + Act + "Com_FinancialProducts/Btn_Buy/Text | 已购买");             // paid by the test: the plan, not crystal
    }

    [Fact]
    public void RenewingTheMonthCardWithoutMagicCoresLeadsToTheMagicCoreTopUpThatChecksTheAmount()
    {
        List<string> bought = BuyAndPay(m_Game, 4, "Tran_Right/VipCardChildPanel/Btn_BuyPlayCard", "68元", "畅玩卡");  // no card yet: buy it
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "click " + Tabs + ":4",
            "waitfor screen> " + Act + "Tran_Right/VipCardChildPanel/Btn_BuyEnjoy/Text | 30元",
            "click " + Act + "Tran_Right/VipCardChildPanel/Btn_PlayReceived",             // the play card runs: renew it
            "waitfor screen> UIRoot/MessageBoxPanel/Txt_Title | 续费",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",                                    // 30 magic cores, 98 needed
            "waitfor screen> UIRoot/MagicCoreRechargePanel/Txt_Title | 魔核充值",
            "click UIRoot/MagicCoreRechargePanel/Btn_CustomRecharge",
            "waitfor screen> " + Tip + "Txt_CommodityWay | 魔核数量",
            "type " + Tip + "ITxt_Money 0",
            "click " + Tip + "Btn_Confirm",
            "waitfor [Tip] 充值金额不正确",
            "type " + Tip + "ITxt_Money 50",
            "click " + Tip + "Btn_Confirm",
            "waitfor screen> " + Tip + "Txt_PayMessage | 订单未支付，支付完成后到账",
            "click " + Tip + "Btn_SubClose");

        Assert.Contains("screen> UIRoot/MagicCoreRechargePanel/URollv_ScrollView/Viewport/Content/Com_MagicCoreRecharge(Clone)/Txt_Money | 300魔核", trace);
        Assert.Contains("screen> " + Act + "Tran_Right/VipCardChildPanel/Btn_BuyPlayCard/Text | 68元", bought);
        Assert.DoesNotContain("screen> " + Act + "Tran_Right/VipCardChildPanel/Btn_BuyPlayCard/Text | 68元", trace);  // paid: the card runs
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_RECHARGE_FUNC",                               // 获取魔核平台
            "game 13800000001-1 <- LSSPROTO_RECHARGE_FUNC",                               // 魔核充值 of 0 yuan: refused
            "[Tip] 充值金额不正确",
            "game 13800000001-1 <- LSSPROTO_RECHARGE_FUNC",                               // of 50 yuan: an order
            "screen> " + Tip + "Txt_PayMoney | 50");
    }

    /// <summary>Buys a tab's offer of the activity panel with its button: an order, unpaid, that the test's own call then pays.</summary>
    internal static List<string> BuyAndPay(TestHost.Game game, int tab, string button, string shown, string commodity)
    {
        List<string> trace = game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_Activity",
            "waitfor screen> " + Act + "Txt_Title | 首充奖励",
            "click " + Tabs + ":" + tab,
            "waitfor screen> " + Act + button + "/Text | " + shown,
            "click " + Act + button,
            "waitfor screen> " + Tip + "Txt_Commodity | " + commodity,
            "click " + Tip + "Btn_Confirm",
            "waitfor screen> " + Tip + "Txt_PayMessage | 订单未支付，支付完成后到账",
            "click " + Tip + "Btn_SubClose");
        string order = trace.Last(l => l.StartsWith("screen> " + Tip + "Txt_CommodityCode | ")).Split(" | ")[1];
        Assert.True(TestHost.World.MarkPaid(order));                                      // the test's own call: billing never pays
        return trace;
    }

    /// <summary>The crystal that the client holds for the character, into the trace.</summary>
    private static void PrintCrystal(List<string> trace)
    {
        System.Console.WriteLine("crystal " + PlayerDataHolder.playerData.crystal);
    }
}
