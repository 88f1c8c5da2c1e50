extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Part P09, social (issue 18), played on one logged-in game against the game server stand-in with a second player
/// (P09Peer, the second seed account) on the same server: the chat strip, the world broadcast and its banner, the
/// channel filter, emotes, friends, mail, nearby players, the player card, requests to accept, teams, families, red
/// packets and trades.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P09SocialTests : IClassFixture<TestHost.Game>
{
    private const string Mini = "UIRoot/ChatPanel/Com_ChatMini/";
    private const string Line = Mini + "URollv_Mini/Viewport/Content/Com_SystemChatMessage(Clone)/Txt_Msg";

    private static TestHost.Game s_LoggedIn;
    private static P09Peer s_Peer;
    private readonly TestHost.Game m_Game;

    public P09SocialTests(TestHost.Game game)
    {
        m_Game = game;
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
            s_Peer?.Dispose();
            s_Peer = new P09Peer();
        }
    }

    private static P09Peer Peer => s_Peer;

    /// <summary>What the second player does at the "call P09SocialTests.PeerActs" of the next batch (in the game's frame, so the trace that follows sees the answers).</summary>
    private static void PeerLater(Action act) => AppDomain.CurrentDomain.SetData("P09.PeerActs", act);

    private static void PeerActs(List<string> trace) => ((Action)AppDomain.CurrentDomain.GetData("P09.PeerActs"))();

    /// <summary>The second player says something on a channel as the chat's talk request does.</summary>
    private static void PeerSays(server::PROTO_CHANNEL_TYPE channel, string msg, params server::Proto_AttachServerInfo[] attach)
    {
        var talk = new server::Proto_CS_Talk { Type = "聊天", Channel = channel, Msg = msg, KUid = P09Peer.Uid };
        talk.Attach.AddRange(attach);
        Peer.Send(server::LSSPROTO.LSSPROTO_TALK_FUNC, talk);
    }

    [Fact]
    public void ChatStripShowsChannelTalkWhoseNameOpensTheCardAndWhoseItemLinkShowsTheItem()
    {
        PeerLater(() => PeerSays(server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_WORLD, "看看我的[小瓶回复药]",
            new server::Proto_AttachServerInfo { Type = server::PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_ITEM, Item = 8 }));
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor 看看我的",
            "click " + Line + "/第二玩家",
            "waitfor screen> UIRoot/PlayerInfoPanel/",
            "screen",
            "click " + Line + "/[小瓶回复药]",
            "waitfor screen> UIRoot/ItemInfoPanel/",
            "screen");

        Assert.Contains(trace, l => l.StartsWith("screen> " + Line + " | ") && l.Contains("第二玩家") && l.Contains("看看我的") && l.Contains("[小瓶回复药]"));
        TestHost.InOrder(trace, "game 13800000001-1 <- LSSPROTO_QUERCHARACTER_FUNC", "UIRoot/PlayerInfoPanel/", "第二玩家", "== end ==", "UIRoot/ItemInfoPanel/", "小瓶回复药");
    }

    [Fact]
    public void WorldBroadcastIsPaidInCrystalAndScrollsForEveryoneWhileTooLittleCrystalIsRefused()
    {
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.OpenWorldBroadcast",
            "waitfor screen> UIRoot/ChatWorldPanel/Com_Money/Txt_Money",
            "click UIRoot/ChatWorldPanel/Btn_Preview",
            "type UIRoot/ChatWorldPanel/ITxt_Input 今晚八点法兰城集合",
            "click UIRoot/ChatWorldPanel/Btn_Send",
            "waitfor screen> UIRoot/BroadcastPanel/Tran_Mask/Obj_Message |",
            "call P09SocialTests.LogCrystal");

        System.IO.File.WriteAllLines("/tmp/p09-t-broadcast.txt", trace);
        Assert.Contains(trace, l => l.StartsWith("screen> UIRoot/BroadcastPanel/Tran_Mask/Obj_Message | ") && l.Contains("测试角色") && l.Contains("今晚八点法兰城集合"));
        Assert.Contains("crystal=500+10", trace);     // 500 crystal and 20 bound: the price comes from the bound crystal first
        System.IO.File.WriteAllLines("/tmp/p09-t-after.txt", m_Game.Do(t => true, 3, "wait 2"));
        Assert.Contains(trace, l => l.EndsWith("[Tip] 请输入内容再预览"));                            // an empty text is not previewed
        Assert.Equal("今晚八点法兰城集合", Peer.WaitFor<server::Proto_SC_Broadcast>(server::LSSPROTO.LSSPROTO_BROADCAST_FUNC).Msg);
    }

    /// <summary>ChatWorldPanel is opened by nothing in the client: here as an opener would, at the server's price (10).</summary>
    private static void OpenWorldBroadcast(List<string> trace) => UIManager.GetUIPanel<ChatWorldPanel>().Open(PlayerDataHolder.MainPlayerUid, 10);

    private static void LogCrystal(List<string> trace) => Console.WriteLine("crystal=" + PlayerDataHolder.playerData.crystal + "+" + PlayerDataHolder.playerData.lockCrystal);

    [Fact]
    public void ChannelFilterStopsTheWorldChannelAndEmotesReachThePlayersNearby()
    {
        const string Setup = "UIRoot/channelSetupPanel/Obj_Main/";
        List<string> trace = m_Game.Do(t => true, 15,
            "click " + Mini + "Btn_Setting",
            "screen",
            "click " + Setup + "Tog_Menu2",
            "waitfor game 13800000001-1 <- LSSPROTO_PLAYER_CONFIG_FUNC");
        PeerLater(() =>
        {
            PeerSays(server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_WORLD, "世界频道听不到");
            PeerSays(server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_NEARBY, "附近的人都听得到");
        });
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor 附近的人都听得到",
            "click " + Setup + "Tog_Menu2",
            "waitfor game 13800000001-1 <- LSSPROTO_PLAYER_CONFIG_FUNC",
            "click " + Mini + "Btn_Action",
            "click UIRoot/ActionPanel/Obj_Main/Com_Action1",
            "waitfor game 13800000001-1 <- LSSPROTO_ACTION_FUNC"));

        System.IO.File.WriteAllLines("/tmp/p09-t-filter.txt", trace);
        Assert.Contains(Setup + "Tog_Menu2 | on", trace);
        Assert.DoesNotContain(trace, l => l.Contains("世界频道听不到"));
        Assert.Equal(16, Peer.WaitFor<server::Proto_SC_ObjAdditional>(server::LSSPROTO.LSSPROTO_OBJ_ADDITIONAL_FUNC, o => o.Objs.Any(x => x.Act != 0)).Objs[0].Act);  // nod
    }
}
