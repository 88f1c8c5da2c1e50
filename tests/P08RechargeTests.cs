using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// Part P08, top-up (issue 17), played on one logged-in game against the game server stand-in: the recharge packs of
/// the currency header, the payment platforms, and the order with its QR code that billing leaves unpaid until the
/// test's own call pays it.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P08RechargeTests : IClassFixture<TestHost.Game>
{
    private const string Tip = "UIRoot/RechargeTipPanel/";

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
    public void TopUpPackGetsAnOrderThatStaysUnpaidUntilTheTestPaysIt()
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
        var world = (GameServer.World)typeof(TestHost).GetField("s_World", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.True(world.MarkPaid(order));                                               // the test's own call: billing never pays
        trace.AddRange(m_Game.Do(t => t.Any(l => l.StartsWith("crystal ")), 10,
            "wait 0.5",                                                                   // the pushed crystal, taken in
            "call P08RechargeTests.PrintCrystal",
            "click " + Tip + "Btn_SubClose"));

        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_RECHARGE_FUNC",                              // 获取平台 of pack 1
            "game 13800000001-1 -> LSSPROTO_RECHARGE_FUNC",
            "screen> " + Tip + "Txt_Money | 6",                                            // 6 yuan for 60
            "game 13800000001-1 <- LSSPROTO_RECHARGE_FUNC",                              // 充值 on the first platform
            "game 13800000001-1 -> LSSPROTO_RECHARGE_FUNC",
            "screen> " + Tip + "Txt_PayMoney | 6",                                         // the QR code's order
            "crystal 500",                                                                 // unpaid: nothing given
            "crystal 560");                                                                // paid by the test: the pack arrives
        Assert.Contains(trace, l => System.Text.RegularExpressions.Regex.IsMatch(l, "^screen> " + Tip + "Txt_CommodityCode \\| \\d{18}$"));
    }

    /// <summary>The crystal that the client holds for the character, into the trace.</summary>
    private static void PrintCrystal(List<string> trace)
    {
        System.Console.WriteLine("crystal " + PlayerDataHolder.playerData.crystal);
    }
}
