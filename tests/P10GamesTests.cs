/*
 * Drives the logged-in client through command lists (click, waitfor, wait, call, type) with
 * m_Game.Do and checks the trace it returns: screen texts, tips and protocol lines, where "<-"
 * marks a message from the client and "->" one sent back to it. Each test opens its panel from the
 * sidebar and closes it again at the end, so the next test starts on the map. All tests share one
 * fixture game and one character, so coins, keys and gold spent in one test carry over to the
 * others; the assertions read counts from the screen instead of fixing them.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The new player's seven days and the event games, played on one logged-in game against the
/// game server stand-in: the seven-day tasks and score chests, the layer box, the capsule egg and the fruit machine,
/// each reached from its button on the map's sidebar. The draws are the server's own, so the tests check what any
/// draw shows: the cost taken, the panel that shows the draw.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P10GamesTests : IClassFixture<TestHost.Game>
{
    /// <summary>
    /// Static, so it outlives the per-test instances xUnit creates; it remembers which fixture game
    /// has already logged in.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    private readonly TestHost.Game m_Game;

    /// <summary>
    /// Logs in only when this fixture game differs from the one remembered, so the first test of
    /// the class logs in and the rest reuse that session.
    /// </summary>
    public P10GamesTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
        }
    }

    /// <summary>
    /// The two submits earn 10 and then 20 points, 30 in all; the first chest needs 20, so its
    /// receive button appears after the second submit.
    /// </summary>
    [Fact]
    public void SevenDayTasksGiveTheirScoreAndTheChestItReachesGivesItsAwards()
    {
        const string Panel = "UIRoot/SevenDayPanel/";
        const string Task = Panel + "URollv_Infos/Viewport/Content/Com_ActivityListInfo(Clone)";
        const string Chest = Panel + "Rollv_Chest/Viewport/Content/Com_Btn_Chest1/";
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_SevenDay",
            "waitfor screen> " + Task + "/Txt_Msg | 登录游戏",
            "click " + Task + "/Btn_Submit",                                             // 登录游戏: 10
            "waitfor screen> " + Panel + "Txt_CurrJiFen | 当前积分:<color=#C63B1B>10</color>",
            "click " + Task + "/Btn_Submit",                                             // 完成1次战斗: 20
            "waitfor screen> " + Chest + "Btn_Receive/Text | 领 取",
            "click " + Chest + "Btn_Receive",                                            // 20 reached: five potions
            "waitfor -> LSSPROTO_ITEM_FUNC",
            "waitfor -> LSSPROTO_NEWCOMER_7DAY",                                        // the chest's new state, taken in a frame later
            "wait 0.5",
            "click " + Panel + "Btn_Close");

        Assert.Contains("screen> " + Panel + "Txt_Time | 当前第<color=#FAD940>1</color>天", trace);
        Assert.Contains("screen> " + Task + "/Btn_Submit/Text | 未完成", trace);             // 角色达到5级: not done
        Assert.Contains("screen> " + Panel + "Txt_CurrJiFen | 当前积分:<color=#C63B1B>30</color>", trace);
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_NEWCOMER_7DAY",                              // 活动信息
            "game 13800000001-1 -> LSSPROTO_NEWCOMER_7DAY",
            "game 13800000001-1 <- LSSPROTO_NEWCOMER_7DAY",                              // 七日活动奖励领取
            "game 13800000001-1 <- LSSPROTO_NEWCOMER_7DAY",
            "game 13800000001-1 <- LSSPROTO_NEWCOMER_7DAY",                              // 七日活动宝箱奖励领取
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "game 13800000001-1 -> LSSPROTO_NEWCOMER_7DAY");
        // Claimed: the chest's button gives way to its "received" mark (the last screen of the chest, once the reply is in).
        int claimed = trace.FindLastIndex(l => l.Contains(Chest + "Txt_JIFen"));
        // The checks run on the trace from the last line that mentions the chest's Txt_JIFen. If
        // no such line exists, FindLastIndex gives -1 and Skip(-1) skips nothing, so the whole
        // trace is checked.
        Assert.DoesNotContain(trace.Skip(claimed), l => l.Contains(Chest + "Btn_Receive/Text"));
        Assert.Contains(trace.Skip(claimed), l => l.Contains(Chest + "Txt_JIFen | 积分达到<color=#EC6E23>20</color>"));
    }

    [Fact]
    public void LayerBoxOpensOnceForAKeyAndShowsWhatItDrew()
    {
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_LayerBox",
            "waitfor screen> UIRoot/LayerBoxPanel/Txt_KeyNum",
            "click UIRoot/LayerBoxPanel/Btn_OneOpen",
            "waitfor screen> UIRoot/LayerBoxAwardPanel/Com_ChestAward1/Txt_Name",
            "waitfor screen> UIRoot/LayerBoxPanel/Txt_KeyNum",
            "wait 1",
            "click UIRoot/LayerBoxAwardPanel/Btn_Close",
            "click UIRoot/LayerBoxPanel/Btn_Close");

        // Only these five names count as a valid single draw; any other name in the first award
        // slot fails the test.
        string[] pool = { "小瓶回复药", "面包", "铜矿", "木材", "草药" };                  // the bottom layer's row
        Assert.Contains(trace, l => pool.Any(p => l == "screen> UIRoot/LayerBoxAwardPanel/Com_ChestAward1/Txt_Name | " + p));
        Assert.Contains("screen> UIRoot/LayerBoxAwardPanel/Btn_Again/Text | 开启一次", trace);
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_LAYERBOX_FUNC",                              // 开启宝匣, Single 1
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",                         // a key taken
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "game 13800000001-1 -> LSSPROTO_LAYERBOX_FUNC");
        const string Keys = "screen> UIRoot/LayerBoxPanel/Txt_KeyNum | ";
        // Compares the first and the last key count shown: if the panel first shows 12 and finally
        // 11, then 12 - 1 equals 11 and the test passes. Both texts must parse as whole numbers.
        Assert.Equal(int.Parse(trace.First(l => l.StartsWith(Keys)).Substring(Keys.Length)) - 1, int.Parse(trace.Last(l => l.StartsWith(Keys)).Substring(Keys.Length)));
    }

    [Fact]
    public void LayerBoxTenOpensTakeTenKeysAndTooFewKeysAreRefused()
    {
        // Ten opens use up the keys, so the second ten-open press is made with too few keys left
        // and must be refused.
        List<string> trace = m_Game.Do(t => true, 20,
            "click UIRoot/MapSidebarPanel/Btn_LayerBox",
            "waitfor screen> UIRoot/LayerBoxPanel/Txt_KeyNum",
            "click UIRoot/LayerBoxPanel/Btn_TenOpen",
            "waitfor screen> UIRoot/LayerBoxAwardPanel/Com_ChestAward10/Txt_Name",
            "wait 1",
            "click UIRoot/LayerBoxAwardPanel/Btn_Close",
            "click UIRoot/LayerBoxPanel/Btn_TenOpen",                                    // two keys or fewer left
            "waitfor [Tip] 您的货币不足",
            "click UIRoot/LayerBoxPanel/Btn_Close");

        Assert.Contains("screen> UIRoot/LayerBoxAwardPanel/Btn_Again/Text | 开启十次", trace);
        // Exactly one layer box request: the first ten-open. The refused press shows its tip
        // without sending anything.
        Assert.Equal(1, trace.Count(l => l.Contains("<- LSSPROTO_LAYERBOX_FUNC")));         // the refusal sends nothing
    }

    [Fact]
    public void CapsuleEggDrawClimbsAndTheLayersAwardEndsTheRound()
    {
        const string Panel = "UIRoot/EasterEggPanel/";
        const string Layer = "screen> " + Panel + "Txt_CurrLayer | ";
        // Do stops as soon as any Txt_CurrLayer line shows a layer other than 0, meaning the draw
        // has climbed. EndsWith("| 0") matches only a bare 0, so a layer of 10 would still stop
        // it.
        List<string> trace = m_Game.Do(t => t.Any(l => l.StartsWith(Layer) && !l.EndsWith("| 0")), 15,
            "click UIRoot/MapSidebarPanel/Btn_EasterEgg",
            "waitfor screen> " + Panel + "Btn_FreeOpen/Text | 扭蛋币x1",
            "click " + Panel + "Btn_FreeOpen");                                          // 开启彩蛋: one egg coin
        Assert.Contains("screen> " + Panel + "Btn_FreeOpen/Text | 免费抽取", trace);
        // One egg coin spent: 29 are left.
        Assert.Contains("screen> " + Panel + "Com_BuyActivityCoin/Com_EggItem/Txt_Num | 29", trace);
        // The last layer line shown is the layer reached. It picks the award row below.
        int layer = int.Parse(trace.Last(l => l.StartsWith(Layer)).Substring(Layer.Length));

        // The award is taken at the layer reached: the row of layer n is the grid's cell 5 - n. Its first award is gold.
        string slot = Panel + "GRoll_EasterEgg/Viewport/Content/Cell" + (5 - layer) + "/Tran_ItemGtoup/Com_EasterEggIttem(Clone)";
        // The first award of the row asks to confirm gold and is cancelled. The second, chosen
        // with ":2", is confirmed, and the round is over once the layer reads 0 again.
        trace = m_Game.Do(t => true, 15,
            "click " + slot + "/Com_Item",
            "waitfor screen> UIRoot/MessageBoxPanel/Txt_ContentClient | 确认领取魔币",
            "click UIRoot/MessageBoxPanel/Btn_Cancel",
            "click " + slot + ":2/Com_Item",
            "waitfor screen> UIRoot/MessageBoxPanel/Txt_ContentClient | 确认领取",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "waitfor " + Layer + "0",
            "click " + Panel + "Btn_Close");
        // After the award the open button asks for an egg coin again, not a free draw.
        Assert.Contains("screen> " + Panel + "Btn_FreeOpen/Text | 扭蛋币x1", trace);
        TestHost.InOrder(trace,
            "screen> UIRoot/MessageBoxPanel/Txt_ContentClient | 确认领取魔币",
            "game 13800000001-1 <- LSSPROTO_EASTEREGG_FUNC",                             // 领取奖励
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "game 13800000001-1 -> LSSPROTO_EASTEREGG_FUNC");
    }

    [Fact]
    public void EggCoinsCostGoldAndTooLittleGoldIsRefused()
    {
        const string Buy = "UIRoot/EasterEggPanel/Com_BuyActivityCoin/";
        // The keyboard starts with 1 shown: Del clears it and 5, 0 make 50. Later two Dels clear
        // the "50" before 2 is typed.
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_EasterEgg",
            "waitfor screen> " + Buy + "Com_EggItem/Txt_Num",
            "click " + Buy + "Btn_BuyEggNum",
            "click UIRoot/SmallKeybordPanel/Btn_Del",                                    // the shown count starts at 1
            "click UIRoot/SmallKeybordPanel/Btn_5",
            "click UIRoot/SmallKeybordPanel/Btn_0",
            "click UIRoot/SmallKeybordPanel/Btn_Confirm",
            "waitfor screen> " + Buy + "Txt_buyNum | 50",
            "click " + Buy + "Btn_BuyEgg",                                               // fifty coins: 5000 gold
            "waitfor -> LSSPROTO_TOOLTIP_FUNC",                                          // 货币不足
            "click " + Buy + "Btn_BuyEggNum",
            "click UIRoot/SmallKeybordPanel/Btn_Del",
            "click UIRoot/SmallKeybordPanel/Btn_Del",
            "click UIRoot/SmallKeybordPanel/Btn_2",
            "click UIRoot/SmallKeybordPanel/Btn_Confirm",
            "click " + Buy + "Btn_BuyEgg",                                               // two coins: 200 gold
            "waitfor -> LSSPROTO_EASTEREGG_FUNC",
            "waitfor screen> " + Buy + "Com_EggItem/Txt_Num",
            "click UIRoot/EasterEggPanel/Btn_Close");

        // The 50-coin purchase is sent but answered only with a tooltip. The 2-coin purchase gets
        // the gold and item updates before the egg refresh.
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_EASTEREGG_FUNC",                             // 购买扭蛋币, 50
            "game 13800000001-1 -> LSSPROTO_TOOLTIP_FUNC",
            "game 13800000001-1 <- LSSPROTO_EASTEREGG_FUNC",                             // 购买扭蛋币, 2
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",
            "game 13800000001-1 -> LSSPROTO_EASTEREGG_FUNC");                            // 刷新扭蛋币
    }

    [Fact]
    public void FruitMachineTakesTheBetAndPaysScoreOnTheFruitItStopsOn()
    {
        const string Panel = "UIRoot/FruityBoxPanel/";
        const string Pour = Panel + "Tran_PourGroup/Com_FruityPourItem(Clone)";
        // One coin on the first fruit and two on the second make a stake of 3: the coin count
        // falls from 5 to 2, and one bought coin brings it to 3. The waits on those exact counts
        // fix the starting count at 5.
        List<string> trace = m_Game.Do(t => true, 30,
            "click UIRoot/MapSidebarPanel/Btn_FruityBox",
            "waitfor screen> " + Panel + "Com_BuyActivityCoin/Com_EggItem/Txt_Num | 5",
            "click " + Pour + "/Btn_Pour",                                               // one on apples
            "click " + Pour + ":2/Btn_Pour",                                             // two on oranges
            "click " + Pour + ":2/Btn_Pour",
            "click " + Panel + "Btn_StartPour",
            "waitfor screen> " + Panel + "Com_BuyActivityCoin/Com_EggItem/Txt_Num | 2",
            "click " + Panel + "Com_BuyActivityCoin/Btn_BuyEgg",                         // a coin for 10 gold
            "waitfor screen> " + Panel + "Com_BuyActivityCoin/Com_EggItem/Txt_Num | 3",
            "wait 12",                                                                   // the machine runs
            "click " + Panel + "Btn_Close");

        // Two clicks on the second pour item show "02", a two-digit stake.
        Assert.Contains("screen> " + Pour + "/Txt_Num | 02", trace);                       // the oranges' stake
        TestHost.InOrder(trace,
            "game 13800000001-1 <- LSSPROTO_BOX_FRUITY",                                 // 确定押注
            "game 13800000001-1 -> LSSPROTO_BOX_FRUITY",                                 // 游戏结果
            "game 13800000001-1 <- LSSPROTO_BOX_FRUITY",                                 // 魔币兑分
            "game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "game 13800000001-1 -> LSSPROTO_BOX_FRUITY");
        // A win shows its score (200 of the seed world's) and the tip of what it won.
        string won = trace.LastOrDefault(l => l.Contains("[Tip] 恭喜获得"));
        // Builds the expected score: 200 plus the number formed by every digit in the last win
        // tip, with 0 when there was no win, then one sprite tag for each digit. If the tip's
        // digits read 30, 200 + 30 = 230 gives "<sprite=2><sprite=3><sprite=0>"; with no win it is
        // "<sprite=2><sprite=0><sprite=0>".
        string score = string.Concat((200 + (won == null ? 0 : int.Parse(new string(won.Where(char.IsDigit).ToArray())))).ToString().Select(d => "<sprite=" + d + ">"));
        // Only the last score shown counts, after the machine has stopped and paid.
        Assert.Equal("screen> " + Panel + "Txt_LuckyScore | " + score, trace.Last(l => l.StartsWith("screen> " + Panel + "Txt_LuckyScore | ")));
    }

    [Fact]
    public void FruitMachineRefusesABetAboveItsCoins()
    {
        const string Panel = "UIRoot/FruityBoxPanel/";
        // The title wait makes sure the panel is up before any pour is clicked.
        var commands = new List<string> { "click UIRoot/MapSidebarPanel/Btn_FruityBox", "waitfor screen> " + Panel + "Txt_Title | 幸运机" };
        // Nine pours on the first fruit, more coins than the test expects the character to hold.
        commands.AddRange(Enumerable.Repeat("click " + Panel + "Tran_PourGroup/Com_FruityPourItem(Clone)/Btn_Pour", 9));
        commands.AddRange(new[] { "click " + Panel + "Btn_StartPour", "waitfor -> LSSPROTO_TOOLTIP_FUNC", "click " + Panel + "Btn_Close" });
        List<string> trace = m_Game.Do(t => true, 15, commands.ToArray());

        // The bet is sent and answered with a tooltip; unlike the layer box, this refusal comes
        // back from the server.
        TestHost.InOrder(trace, "game 13800000001-1 <- LSSPROTO_BOX_FRUITY", "game 13800000001-1 -> LSSPROTO_TOOLTIP_FUNC");
        // No result message comes back, so nothing was drawn.
        Assert.DoesNotContain(trace, l => l.Contains("-> LSSPROTO_BOX_FRUITY"));
    }
}
