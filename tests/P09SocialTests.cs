/*
 * Drives a logged-in game client through its social features while a second connection on the same
 * server plays the other side, then checks the client's trace and what that connection receives.
 * Each test stores the second player's moves with PeerLater, and a "call P09SocialTests.PeerActs"
 * step in the next Do batch runs them inside the game's frame. LogGold, LogCrystal and LogPotions
 * are reached the same way and print lines into the trace. The login, the stored game and the
 * second connection are static, so every test in the class shares one session and one peer.
 * Several tests end by undoing their team, blacklist or family state.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Social, played on one logged-in game against the game server stand-in with a second player
/// (PeerClient, the second seed account) on the same server: the chat strip, the world broadcast and its banner, the
/// channel filter, emotes, friends, mail, nearby players, the player card, requests to accept, teams, families, red
/// packets and trades.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class P09SocialTests : IClassFixture<TestHost.Game>
{
    /// <summary>
    /// Root of the chat strip at the foot of the screen; most buttons the tests click hang off it.
    /// </summary>
    private const string Mini = "UIRoot/ChatPanel/Com_ChatMini/";
    /// <summary>
    /// Text of a cloned message line in the strip. Tests append a child name to it to click a link
    /// inside the line, and the screen lines that match read "screen&gt; " + Line + " | " followed
    /// by the shown text.
    /// </summary>
    private const string Line = Mini + "URollv_Mini/Viewport/Content/Com_SystemChatMessage(Clone)/Txt_Msg";

    /// <summary>
    /// Which fixture instance has already logged in. xUnit builds a new test class for each test
    /// but hands each the same class fixture, so comparing against this logs in once per fixture
    /// rather than once per test.
    /// </summary>
    private static TestHost.Game s_LoggedIn;
    /// <summary>
    /// The second player's connection. It is recreated whenever a new fixture logs in, and the one
    /// left by an earlier fixture is disposed first.
    /// </summary>
    private static PeerClient s_Peer;
    private readonly TestHost.Game m_Game;

    public P09SocialTests(TestHost.Game game)
    {
        m_Game = game;
        // A different fixture object means a fresh game: log in, remember the game, and replace
        // the peer connection.
        if (s_LoggedIn != game)
        {
            game.LogIn();
            s_LoggedIn = game;
            s_Peer?.Dispose();
            s_Peer = new PeerClient();
        }
        game.Do(t => true, 2, "wait 0.2");   // the HUD that a panel of the test before pushed aside is back
    }

    private static PeerClient Peer => s_Peer;

    /// <summary>What the second player does at the "call P09SocialTests.PeerActs" of the next batch (in the game's frame, so the trace that follows sees the answers).</summary>
    internal static void PeerLater(Action act) => AppDomain.CurrentDomain.SetData("Social.PeerActs", act);

    /// <summary>
    /// Runs the action last stored by PeerLater, reached by name through a "call" step. The slot is
    /// overwritten by each PeerLater and never cleared, so a batch that calls PeerActs twice
    /// repeats the same action. With nothing stored, the cast yields null and the invocation
    /// throws, so PeerLater must come first.
    /// </summary>
    private static void PeerActs(List<string> trace) => ((Action)AppDomain.CurrentDomain.GetData("Social.PeerActs"))();

    /// <summary>The second player says something on a channel as the chat's talk request does.</summary>
    private static void PeerSays(server::PROTO_CHANNEL_TYPE channel, string msg, params server::Proto_AttachServerInfo[] attach)
    {
        // The request carries the peer's own Uid as KUid, and the attachments keep the order they
        // are given in.
        var talk = new server::Proto_CS_Talk { Type = "聊天", Channel = channel, Msg = msg, KUid = PeerClient.Uid };
        talk.Attach.AddRange(attach);
        Peer.Send(server::LSSPROTO.LSSPROTO_TALK_FUNC, talk);
    }

    [Fact]
    public void ChatStripShowsChannelTalkWhoseNameOpensTheCardAndWhoseItemLinkShowsTheItem()
    {
        // The peer talks on the world channel with one item attachment. The player clicks the
        // sender's name inside the strip line and then the item link, and a tap at screen point
        // 1,1 dismisses what is open.
        PeerLater(() => PeerSays(server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_WORLD, "看看我的[小瓶回复药]",
            new server::Proto_AttachServerInfo { Type = server::PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_ITEM, Item = 8 }));
        // Each wait keys on what must be visible before the next click: first the line's text,
        // then each panel's path in a screen line. This keeps a click from landing before its
        // panel is up.
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor 看看我的",
            "click " + Line + "/第二玩家",
            "waitfor screen> UIRoot/PlayerInfoPanel/",
            "screen",
            "click " + Line + "/[小瓶回复药]",
            "waitfor screen> UIRoot/ItemInfoPanel/",
            "screen",
            "tap 1 1",
            "wait 0.1",
            "screen");

        // The strip line is a single text holding the sender's name, the message and the item's
        // bracketed link together.
        Assert.Contains(trace, l => l.StartsWith("screen> " + Line + " | ") && l.Contains("第二玩家") && l.Contains("看看我的") && l.Contains("[小瓶回复药]"));
        // The order checked is: the card's query traffic, the card panel with the peer's name, the
        // end of that screen dump, then the item panel naming the linked potion.
        TestHost.InOrder(trace, "game 13800000001-1 <- LSSPROTO_QUERCHARACTER_FUNC", "UIRoot/PlayerInfoPanel/", "第二玩家", "== end ==", "UIRoot/ItemInfoPanel/", "小瓶回复药");
        Assert.DoesNotContain(trace.Skip(trace.LastIndexOf("== screen ==")), l => l.StartsWith("UIRoot/PlayerInfoPanel/"));   // a tap beside the card closes it
    }

    [Fact]
    public void ChatStripsPetLinkShowsTheOtherPlayersPet()
    {
        // Pet = 0 attaches one of the peer's pets. The strip renders its name as a coloured link
        // with index 0, which is what the first assertion below matches.
        PeerLater(() => PeerSays(server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_NEARBY, "我的宠物[乌力]",
            new server::Proto_AttachServerInfo { Type = server::PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_PET, Pet = 0 }));
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor 我的宠物",
            "click " + Line + "/[乌力]",
            "waitfor screen> UIRoot/PetInfoWindowPanel/",
            "screen",
            "click UIRoot/PetInfoWindowPanel/Btn_Close",
            "wait 0.1",
            "screen");

        Assert.Contains(trace, l => l.StartsWith("screen> " + Line + " | ") && l.Contains("第二玩家") && l.Contains("<link=0><color=#02d3d2>[乌力]</color></link>"));
        // LastIndexOf picks the screen dump taken after the close button, and IndexOf the first
        // dump, taken while the pet panel is open. Together they show the panel opened on the
        // pet's name and then went away.
        Assert.DoesNotContain(trace.Skip(trace.LastIndexOf("== screen ==")), l => l.StartsWith("UIRoot/PetInfoWindowPanel/"));
        Assert.Contains(trace.Skip(trace.IndexOf("== screen ==")), l => l.StartsWith("UIRoot/PetInfoWindowPanel/") && l.EndsWith(" | 乌力"));
    }

    [Fact]
    public void MainChatSendsWorldTalkWithAnItemAndAPetAndRefusesAnEmptyText()
    {
        const string Main = "UIRoot/ChatPanel/Com_ChatMain/Obj_Main/";
        // One message is built from three parts: typed text, the first bag item from the item tab,
        // and the first pet from the pet tab. The second Send finds the input empty and is refused
        // with a tip.
        m_Game.Do(t => true, 15,
            "click " + Mini + "Btn_Message",
            "click " + Main + "Obj_Channels/Tog_Channel2",                                         // world (a link clicked in the strip picks the system tab)
            "type " + Main + "ITxt_Input 看看我的",
            "click " + Main + "Btn_Emoji",
            "click " + Main + "Com_ChatBottom/Tog_Menu2",
            "waitfor screen> " + Main + "Com_ChatBottom/Obj_Item/GRoll_Items/Viewport/Content/Cell0",
            "click " + Main + "Com_ChatBottom/Obj_Item/GRoll_Items/Viewport/Content/Cell0",
            "click " + Main + "Com_ChatBottom/Tog_Menu3",
            "waitfor screen> " + Main + "Com_ChatBottom/Obj_Pet/Com_PetHeadBtn1/Txt_Name",
            "click " + Main + "Com_ChatBottom/Obj_Pet/Com_PetHeadBtn1",
            "click " + Main + "Btn_Send",
            "waitfor game 13800000001-1 -> LSSPROTO_TALK_FUNC",
            "click " + Main + "Btn_Send",
            "waitfor 发送内容不能为空",                                                            // an empty text is not sent
            "click " + Main + "Btn_Close");
        // The peer's copy of the talk is matched by its text prefix, so other talk reaching the
        // peer is passed over.
        server::Proto_SC_TalkEx heard = Peer.WaitFor<server::Proto_SC_TalkEx>(server::LSSPROTO.LSSPROTO_TALK_FUNC, m => m.Msg.StartsWith("看看我的"));

        // On the wire, links travel as names in brackets appended in attachment order. Typed text,
        // then an item, then a pet gives the text, followed by the item name in brackets, followed
        // by the pet name in brackets. Channel and message are compared as one tuple, so a failure
        // shows both.
        Assert.Equal((server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_WORLD, "看看我的[" + heard.Attach[0].Item.Name + "][" + heard.Attach[1].Pet.Name + "]"), (heard.Channel, heard.Msg));
    }

    [Fact]
    public void WorldBroadcastIsPaidInCrystalAndScrollsForEveryoneWhileTooLittleCrystalIsRefused()
    {
        // The panel is opened through OpenWorldBroadcast at price 10. Preview is clicked before
        // any text to draw the refusal tip, and after sending the batch waits for the banner's
        // message line before logging crystal.
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.OpenWorldBroadcast",
            "waitfor screen> UIRoot/ChatWorldPanel/Com_Money/Txt_Money",
            "click UIRoot/ChatWorldPanel/Btn_Preview",
            "type UIRoot/ChatWorldPanel/ITxt_Input 今晚八点法兰城集合",
            "click UIRoot/ChatWorldPanel/Btn_Send",
            "waitfor screen> UIRoot/BroadcastPanel/Tran_Mask/Obj_Message |",
            "call P09SocialTests.LogCrystal");

        Assert.Contains(trace, l => l.StartsWith("screen> UIRoot/BroadcastPanel/Tran_Mask/Obj_Message | ") && l.Contains("测试角色") && l.Contains("今晚八点法兰城集合"));
        Assert.Contains("crystal=500+10", trace);     // 500 crystal and 20 bound: the price comes from the bound crystal first
        Assert.Contains(trace, l => l.EndsWith("[Tip] 请输入内容再预览"));                            // an empty text is not previewed
        // The peer receives the broadcast with the exact text, so it reached another player and
        // not just the sender.
        Assert.Equal("今晚八点法兰城集合", Peer.WaitFor<server::Proto_SC_Broadcast>(server::LSSPROTO.LSSPROTO_BROADCAST_FUNC).Msg);
    }

    /// <summary>ChatWorldPanel is opened by nothing in the client: here as an opener would, at the server's price (10).</summary>
    private static void OpenWorldBroadcast(List<string> trace) => UIManager.GetUIPanel<ChatWorldPanel>().Open(PlayerDataHolder.MainPlayerUid, 10);

    /// <summary>
    /// Writes crystal, a plus, then bound crystal. After a price of 10 is taken from 20 bound, the
    /// broadcast test expects crystal=500+10; the family test parses only the number before the
    /// plus.
    /// </summary>
    private static void LogCrystal(List<string> trace) => Console.WriteLine("crystal=" + PlayerDataHolder.playerData.crystal + "+" + PlayerDataHolder.playerData.lockCrystal);

    [Fact]
    public void ChannelFilterStopsTheWorldChannelAndEmotesReachThePlayersNearby()
    {
        const string Setup = "UIRoot/channelSetupPanel/Obj_Main/";
        // The screen dump shows the world toggle on before the click turns it off. The wait then
        // sees the player config traffic that carries the change.
        List<string> trace = m_Game.Do(t => true, 15,
            "click " + Mini + "Btn_Setting",
            "screen",
            "click " + Setup + "Tog_Menu2",
            "waitfor game 13800000001-1 <- LSSPROTO_PLAYER_CONFIG_FUNC");
        // Both lines go out in one frame, world first. Once the nearby line shows, the world line
        // would already have shown had the filter let it through, so its absence can be checked
        // straight away.
        PeerLater(() =>
        {
            PeerSays(server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_WORLD, "世界频道听不到");
            PeerSays(server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_NEARBY, "附近的人都听得到");
        });
        // The second toggle click turns the world channel back on for later tests. Then the first
        // emote is played from the action panel, and the batch waits for the action traffic.
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor 附近的人都听得到",
            "click " + Setup + "Tog_Menu2",
            "waitfor game 13800000001-1 <- LSSPROTO_PLAYER_CONFIG_FUNC",
            "click " + Mini + "Btn_Action",
            "click UIRoot/ActionPanel/Obj_Main/Com_Action1",
            "waitfor game 13800000001-1 <- LSSPROTO_ACTION_FUNC"));

        Assert.Contains(Setup + "Tog_Menu2 | on", trace);
        Assert.DoesNotContain(trace, l => l.Contains("世界频道听不到"));
        // The peer waits for an object update carrying act 16, and the check reads the act of the
        // first object in that update.
        Assert.Equal(16, Peer.WaitFor<server::Proto_SC_ObjAdditional>(server::LSSPROTO.LSSPROTO_OBJ_ADDITIONAL_FUNC, o => o.Objs.Any(x => x.Act == 16)).Objs[0].Act);  // nod
    }

    [Fact]
    public void FriendRequestIsAgreedAndTheFriendsTalkOneToOne()
    {
        const string Panel = "UIRoot/FriendPanel/";
        const string Row = Panel + "URollv_FriendList/Viewport/Content/Com_FriendBtn(Clone)";
        // Removing the player first clears any friendship the server still holds. The add that
        // follows is then a new request, which the player sees under new friends.
        PeerLater(() =>
        {
            Peer.Send(server::LSSPROTO.LSSPROTO_FRIEND_FUNC, new server::Proto_CS_Friend { Type = "删除好友", Id = "13800000001-1", KUid = PeerClient.Uid });
            Peer.Send(server::LSSPROTO.LSSPROTO_FRIEND_FUNC, new server::Proto_CS_Friend { Type = "添加好友", Id = "13800000001-1", KUid = PeerClient.Uid });
        });
        // The player agrees in the new-friends tab, opens a one-to-one chat from the contact row,
        // and builds a message of text, emoji 3 and one bag item. The final wait matches the
        // player's own bubble, where the emoji renders as sprite 3 and the item as link 0.
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor game 13800000002-1 -> LSSPROTO_FRIEND_FUNC",
            "click " + Mini + "Btn_Friend",
            "click " + Panel + "Tog_NewFriends",
            "waitfor screen> " + Row + "/Txt_Name | 第二玩家",
            "click " + Row + "/Btn_Agree",
            "waitfor [Tip] 已添加好友",
            "click " + Panel + "Tog_Contacts",
            "waitfor screen> " + Row + "/Txt_Status | <color=#53880D>在线</color>",
            "click " + Row,
            "type " + Panel + "Obj_Input/ITxt_Message 今天一起打怪吗",
            "wait 1",                                                                            // the emoji sheet loads a second after the panel opens
            "click " + Panel + "Obj_Input/Btn_Emoji",
            "click " + Panel + "Com_ChatBottom/Obj_Emoji/GRoll_Emoji/Viewport/Content/Cell3",
            "click " + Panel + "Com_ChatBottom/Tog_Menu2",
            "waitfor screen> " + Panel + "Com_ChatBottom/Obj_Item/GRoll_Items/Viewport/Content/Cell0",
            "click " + Panel + "Com_ChatBottom/Obj_Item/GRoll_Items/Viewport/Content/Cell0",  // an item from the bag, as a link
            "click " + Panel + "Com_ChatBottom/Obj_Item/GRoll_Items/Viewport/Content/Cell0",  // once: the friend chat's input holds it already
            "click " + Panel + "Obj_Input/Btn_Send",
            "waitfor screen> " + Panel + "Obj_ChatNotEmpty/URollv_MsgList/Viewport/Content/Com_RightChatMessage(Clone)/Txt_Msg | 今天一起打怪吗<sprite=3><link=0>");
        // The peer's copy is picked out by the friend channel among any other talk it receives.
        server::Proto_SC_TalkEx heard = Peer.WaitFor<server::Proto_SC_TalkEx>(server::LSSPROTO.LSSPROTO_TALK_FUNC, m => m.Channel == server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND);
        // The peer replies on the friend channel with Touid set to the player. The open chat shows
        // the reply as a left-hand bubble.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TALK_FUNC, new server::Proto_CS_Talk
        {
            Type = "聊天", Channel = server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND, Touid = "13800000001-1", Msg = "好啊，老地方见", KUid = PeerClient.Uid,
        }));
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor screen> " + Panel + "Obj_ChatNotEmpty/URollv_MsgList/Viewport/Content/Com_LeftChatMessage(Clone)/Txt_Msg | 好啊，老地方见",
            "click " + Panel + "Btn_Close"));

        Assert.Equal(("今天一起打怪吗<sprite=3>[" + heard.Attach[0].Item.Name + "]", "测试角色"), (heard.Msg, heard.Player.Name));   // the friend heard it, emoji and item, from the player
        // The order checked is: the friend traffic and the tip, the contact row, the chat title,
        // the player's own bubble, then the peer's reply.
        TestHost.InOrder(trace, "game 13800000001-1 <- LSSPROTO_FRIEND_FUNC", "[Tip] 已添加好友", Row + "/Txt_Name | 第二玩家",
            "Com_NameTitle/Txt_Name | 第二玩家", "Com_RightChatMessage(Clone)/Txt_Name | 测试角色", "Com_LeftChatMessage(Clone)/Txt_Name | 第二玩家");
    }

    [Fact]
    public void RecentChatsListWhoWroteWithADotOnTheFriendButtonAndTheirHistoryIsCleared()
    {
        const string Panel = "UIRoot/FriendPanel/";
        const string Row = Panel + "URollv_FriendList/Viewport/Content/Com_FriendBtn(Clone)";
        // The peer writes one friend-channel line to the player while the friend panel is closed.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TALK_FUNC, new server::Proto_CS_Talk
        {
            Type = "聊天", Channel = server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND, Touid = "13800000001-1", Msg = "在吗？一起做任务", KUid = PeerClient.Uid,
        }));
        // The screen dump taken right after the message arrives is where the dot on the friend
        // button is sought. The panel then opens on recent chats, and deleting with confirmation
        // empties the history.
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor game 13800000001-1 -> LSSPROTO_TALK_FUNC",
            "wait 0.1",
            "screen",
            "click " + Mini + "Btn_Friend",
            "waitfor screen> " + Row + "/Txt_Msg | 在吗？一起做任务",                                  // the recent chats, the panel's first page
            "click " + Row,
            "waitfor screen> " + Panel + "Obj_ChatNotEmpty/URollv_MsgList/Viewport/Content/Com_LeftChatMessage(Clone)/Txt_Msg | 在吗？一起做任务",
            "click " + Panel + "Btn_Delete",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "waitfor screen> " + Panel + "Obj_ListEmpty/Txt_EmptyListText | 您没有聊天记录",
            "click " + Panel + "Btn_Close");

        // Only the first screen dump is searched, cut at its end marker, so the dot must be there
        // before the panel opens.
        Assert.Contains(Mini + "Btn_Friend/dot", trace.Skip(trace.IndexOf("== screen ==")).TakeWhile(l => l != "== end =="));
        TestHost.InOrder(trace, Row + "/Txt_Name | 第二玩家", Panel + "Com_NameTitle/Txt_Name | 第二玩家", "Com_LeftChatMessage(Clone)/Txt_Name | 第二玩家",
            Panel + "Obj_ListEmpty/Txt_EmptyListText | 您没有聊天记录");                                   // cleared after the confirmation
    }

    [Fact]
    public void MailIsReadAndItsAttachmentsGoToTheBagAndPurse()
    {
        const string Panel = "UIRoot/MailPanel/";
        // LogGold runs before the claim and again after it, so the trace holds two gold lines.
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.LogGold",
            "click " + Mini + "Btn_Mail",
            "waitfor screen> " + Panel + "Obj_NotEmpty/Txt_MailText | 欢迎来到魔力世界，这是给你的新手礼包。",
            "click " + Panel + "Obj_NotEmpty/Btn_Receive",
            "waitfor Txt_State | 已领取",
            "call P09SocialTests.LogGold",
            "click " + Panel + "Btn_Close");

        TestHost.InOrder(trace, "game 13800000001-1 <- LSSPROTO_MAIL_FUNC",                       // 读取邮件: the mail whole
            "URollv_MailList/Viewport/Content/Com_MailListBtn(Clone)/Txt_State | 可领取",
            "Obj_NotEmpty/URollv_Rewards/Viewport/Content/Com_PetAndItem(Clone)/Com_Item/Txt_Num | 2",
            "game 13800000001-1 <- LSSPROTO_MAIL_FUNC", "game 13800000001-1 -> LSSPROTO_ITEM_FUNC",  // 领取邮件: two potions into the bag
            "Txt_State | 已领取");
        // Each gold line is "gold " followed by a number, and Substring(5) drops the prefix: "gold
        // 1200" gives 1200. gold[1] minus gold[0] is then what the claim added.
        List<int> gold = trace.Where(l => l.StartsWith("gold ")).Select(l => int.Parse(l.Substring(5))).ToList();
        Assert.Equal(500, gold[1] - gold[0]);                                                    // and 500 gold
    }

    /// <summary>
    /// Writes the player's gold on a line of its own. Tests take the first such line as before and
    /// the second as after.
    /// </summary>
    private static void LogGold(List<string> trace) => Console.WriteLine("gold " + PlayerDataHolder.playerData.gold);

    [Fact]
    public void NearbyTeamIsJoinedAndLeftFromTheTeamSidebar()
    {
        const string Team = "UIRoot/MissionSidebarPanel/Com_Team/";
        // The peer creates a team first, so the nearby tab lists it with a join button.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "创建队伍" }));
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor game 13800000002-1 -> LSSPROTO_TEAM_FUNC",
            "click " + Mini + "Btn_Nearby",
            "click UIRoot/NearbyPanel/Tog_Tab2",
            "waitfor screen> UIRoot/NearbyPanel/Obj_Other/Com_NearbyOther1/Btn_Team/Text | 加入队伍",
            "click UIRoot/NearbyPanel/Obj_Other/Com_NearbyOther1/Btn_Team",
            "waitfor game 13800000001-1 -> LSSPROTO_OPERATION_TEAM_FUNC",
            "click UIRoot/MissionSidebarPanel/Tog_Team",
            "waitfor screen> " + Team + "Com_TeamItem2/Txt_Name | 测试角色");
        // The leader's position is read from the server's world model rather than from the client,
        // and the walk targets below are derived from it.
        var leader = TestHost.World.FindRole(PeerClient.Uid).Character;
        int x = leader.X, y = leader.Y;
        // Two walk requests of one cell each along x take the leader from (x, y) to (x+1, y) and
        // then (x+2, y). The following member is then expected at (x+1, y), one cell behind.
        for (int step = 1; step <= 2; step++)
        {
            Peer.Send(server::LSSPROTO.LSSPROTO_WALK_FUNC, new server::Proto_CS_Walk { X = x + step, Y = y, Direction = "c" });   // the leader walks two cells
        }
        trace.AddRange(m_Game.Do(t => true, 15,
            "waitfor screen> UIRoot/MapSidebarPanel/Txt_Coordinate | " + (x + 1) + "," + y,                                     // the member one cell behind
            "click " + Team + "Com_TeamItem2",
            "click " + Team + "Obj_TeamTip/Btn_TeamLeave",
            "waitfor game 13800000001-1 -> LSSPROTO_OPERATION_TEAM_FUNC",
            "wait 0.2",
            "screen",
            "click UIRoot/MissionSidebarPanel/Tog_Task"));
        // Dissolving leaves the peer without a team for the tests that follow.
        Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "解散队伍" });

        TestHost.InOrder(trace, "UIRoot/NearbyPanel/Obj_Other/Com_NearbyOther1/Txt_Name | 第二玩家",
            Team + "Com_TeamItem1/Txt_Name | 第二玩家", Team + "Com_TeamItem2/Txt_Name | 测试角色",
            "UIRoot/MapSidebarPanel/Txt_Coordinate | " + (x + 1) + "," + y, "game 13800000001-1 <- LSSPROTO_TEAM_FUNC");
        List<string> left = trace.Skip(trace.LastIndexOf("== screen ==")).ToList();           // out of the team: the create button again
        Assert.Contains("UIRoot/MissionSidebarPanel/Com_CreateTeam/Btn_CreateTeam", left);
        Assert.DoesNotContain(left, l => l.StartsWith(Team + "Com_TeamItem2"));
    }

    [Fact]
    public void TeamInvitationIsAcceptedFromTheRequestBarAndTheLeadersSettingsKeepStrangersOut()
    {
        const string Team = "UIRoot/MissionSidebarPanel/Com_Team/";
        const string Apply = Mini + "Com_ApplyConfirm/";
        // The peer invites the player, and the invitation appears in the strip's request bar,
        // whose submit button accepts it.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "邀请组队", Id = "13800000001-1" }));
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor screen> " + Apply + "Txt_Status | 邀请你加入队伍",
            "click " + Apply + "Btn_Submit",
            "click UIRoot/MissionSidebarPanel/Tog_Team",
            "waitfor screen> " + Team + "Com_TeamItem2/Txt_Name | 测试角色");
        // The peer kicks the player and dissolves the team, so the player is free to create and
        // lead a team of their own.
        PeerLater(() =>
        {
            Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "踢出队伍", Id = "13800000001-1" });
            Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "解散队伍" });
        });
        // In the team settings, the wait sees auto-join at 1. Typing 1 into the condition slider
        // is expected to leave auto-join at 0 in the screen dump, and closing the panel sends the
        // team config.
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor game 13800000001-1 -> LSSPROTO_OPERATION_TEAM_FUNC",
            "wait 0.2",
            "click UIRoot/MissionSidebarPanel/Com_CreateTeam/Btn_CreateTeam",
            "waitfor screen> " + Team + "Com_TeamItem1/Txt_Name | 测试角色",
            "click " + Team + "Com_TeamItem1",
            "click " + Team + "Obj_TeamTip/Btn_TeamSetup",
            "waitfor screen> UIRoot/TeamSettingPanel/USld_AutoJoinIn1 | 1",
            "type UIRoot/TeamSettingPanel/USld_ConditionAutoJoinIn 1",
            "screen",
            "click UIRoot/TeamSettingPanel/Btn_Close",
            "waitfor game 13800000001-1 <- LSSPROTO_TEAMCONFIG_FUNC"));
        Peer.Skip();
        // Once the condition is set, the peer asks to join, and the tooltip it gets back is the
        // refusal asserted below.
        Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "加入队伍", Id = "13800000001-1" });
        string refusal = Peer.WaitFor<server::Proto_SC_ToolTip>(server::LSSPROTO.LSSPROTO_TOOLTIP_FUNC).Message;
        // The player dissolves the team they created, leaving no team behind.
        trace.AddRange(m_Game.Do(t => true, 15,
            "click " + Team + "Com_TeamItem1",
            "click " + Team + "Obj_TeamTip/Btn_TeamDismiss",
            "waitfor game 13800000001-1 -> LSSPROTO_OPERATION_TEAM_FUNC",
            "click UIRoot/MissionSidebarPanel/Tog_Task"));

        TestHost.InOrder(trace, Apply + "Txt_Name | 第二玩家", Team + "Com_TeamItem1/Txt_Name | 第二玩家", Team + "Com_TeamItem2/Txt_Name | 测试角色",
            Team + "Com_TeamItem1/Txt_Name | 测试角色", "UIRoot/TeamSettingPanel/USld_AutoJoinIn1 | 0");
        Assert.Equal("队长设置了入队条件", refusal);                                                     // only family, friends or named players may join now
    }

    [Fact]
    public void TeamLeaderInvitesFromTheCardCallsTheTeamKicksAMemberAndHandsTheLeadOver()
    {
        const string Team = "UIRoot/MissionSidebarPanel/Com_Team/";
        // Invite steps, run twice: the player opens the nearby list, invites the first player head
        // from its card, and PeerActs makes the peer join.
        string[] invite =
        {
            "click " + Mini + "Btn_Nearby",
            "waitfor screen> UIRoot/NearbyPanel/Txt_Num | ",
            "click UIRoot/NearbyPanel/Obj_All/GRoll_All/Viewport/Content/Cell0/Com_PlayerHead1",
            "waitfor screen> UIRoot/PlayerInfoPanel/Obj_Main/Obj_NomalPlayer/Btn_Team/Text | 邀请组队",
            "click UIRoot/PlayerInfoPanel/Obj_Main/Obj_NomalPlayer/Btn_Team",
            "waitfor game 13800000002-1 -> LSSPROTO_TEAM_FUNC",
            "click UIRoot/NearbyPanel/Btn_Close",
            "call P09SocialTests.PeerActs",                                                  // the invited one joins
            "waitfor screen> " + Team + "Com_TeamItem2/Txt_Name | 第二玩家",
        };
        // Stored once, this join runs at both PeerActs calls in the invite steps, since nothing
        // replaces it in between.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "加入队伍", Id = "13800000001-1" }));
        // The player creates a team, invites the peer, and calls the team with recruitment, which
        // sends the peer a tooltip. The player then kicks the peer and dumps the screen, invites
        // again, and hands the lead over, after which the peer heads the list.
        List<string> trace = m_Game.Do(t => true, 15, new[]
        {
            "click UIRoot/MissionSidebarPanel/Tog_Team",
            "click UIRoot/MissionSidebarPanel/Com_CreateTeam/Btn_CreateTeam",
            "waitfor game 13800000001-1 -> LSSPROTO_TEAM_FUNC",
        }.Concat(invite).Concat(new[]
        {
            "click " + Team + "Com_TeamItem1",
            "click " + Team + "Obj_TeamTip/Btn_Recruitment",
            "waitfor game 13800000002-1 -> LSSPROTO_TOOLTIP_FUNC",
            "click " + Team + "Com_TeamItem2",
            "click " + Team + "Obj_TeamTip/Btn_TeamKick",
            "waitfor game 13800000002-1 -> LSSPROTO_OPERATION_TEAM_FUNC",
            "wait 0.2",
            "screen",
        }).Concat(invite).Concat(new[]
        {
            "click " + Team + "Com_TeamItem2",
            "click " + Team + "Obj_TeamTip/Btn_TeamLeader",
            "waitfor screen> " + Team + "Com_TeamItem1/Txt_Name | 第二玩家",
        }).ToArray());
        // The call reaches the peer as a tooltip, picked out among other tooltips by a word in its
        // text.
        string called = Peer.WaitFor<server::Proto_SC_ToolTip>(server::LSSPROTO.LSSPROTO_TOOLTIP_FUNC, m => m.Message.Contains("召集")).Message;
        // As the new leader, the peer dissolves the team.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "解散队伍" }));
        trace.AddRange(m_Game.Do(t => true, 15, "call P09SocialTests.PeerActs", "waitfor game 13800000001-1 -> LSSPROTO_OPERATION_TEAM_FUNC", "click UIRoot/MissionSidebarPanel/Tog_Task"));

        Assert.Equal("队长召集队员", called);
        List<string> kicked = trace.Skip(trace.IndexOf("== screen ==")).TakeWhile(l => l != "== end ==").ToList();   // the member is out, the leader stays
        Assert.Contains(Team + "Com_TeamItem1/Txt_Name | 测试角色", kicked);
        Assert.DoesNotContain(kicked, l => l.StartsWith(Team + "Com_TeamItem2/Txt_Name"));
        Assert.Contains(trace, l => l.StartsWith("screen> " + Team + "Com_TeamItem2/Txt_Name | 测试角色"));        // the lead handed over
    }

    [Fact]
    public void RefusedInvitationLeavesTheRequestBarWithoutJoining()
    {
        const string Apply = Mini + "Com_ApplyConfirm/";
        // The same invitation as in the accepting test, but here the cancel button answers it.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "邀请组队", Id = "13800000001-1" }));
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor screen> " + Apply + "Txt_Status | 邀请你加入队伍",
            "click " + Apply + "Btn_Cancel",
            "wait 0.2",
            "screen");
        Peer.Send(server::LSSPROTO.LSSPROTO_TEAM_FUNC, new server::Proto_CS_Team { Type = "解散队伍" });

        // No part of the request bar remains in the screen dump taken after the cancel.
        Assert.DoesNotContain(trace.Skip(trace.IndexOf("== screen ==")), l => l.StartsWith(Apply));
        // The trace holds no team message line for the player, so cancelling did not join a team.
        Assert.DoesNotContain("game 13800000001-1 <- LSSPROTO_TEAM_FUNC", trace);
    }

    [Fact]
    public void TradeAskedByTheOtherPlayerExchangesGoldForItsItemWhenBothLockAndConfirm()
    {
        const string T = "UIRoot/PlayerTradePanel/";
        const string Apply = Mini + "Com_ApplyConfirm/";
        // The peer asks to trade. Accepting from the request bar opens the trade panel showing the
        // peer's name.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TRADE_FUNC, new server::Proto_CS_Trade { Type = "请求交易", Id = "13800000001-1", KUid = PeerClient.Uid }));
        // Gold is keyed in as 1, 0, 0, so 100 gold is offered, and the player's side then counts
        // one entry.
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.LogGold",
            "call P09SocialTests.PeerActs",
            "waitfor screen> " + Apply + "Txt_Status | 请求与你交易",
            "click " + Apply + "Btn_Submit",
            "waitfor screen> " + T + "Txt_OtherName | 第二玩家",
            "click " + T + "Obj_TabList/Tog_Tab_3",
            "click " + T + "Obj_Gold/Obj_GoldKey/1",
            "click " + T + "Obj_Gold/Obj_GoldKey/0",
            "click " + T + "Obj_Gold/Obj_GoldKey/0",
            "click " + T + "Obj_Gold/Btn_SureGold",
            "click " + T + "Obj_tradeTip/Btn_PutOnSure",
            "waitfor screen> " + T + "Txt_SelfQuantity | 1");
        // The peer waits for the add-goods message of the player's offer before putting in its
        // own.
        Peer.WaitFor<server::Proto_SC_Trade>(server::LSSPROTO.LSSPROTO_TRADE_FUNC, m => m.Type == "增加商品");
        // The peer adds one entry and locks. The player locks after seeing that entry, then
        // confirms, and the peer's confirmation, sent last, completes the trade.
        PeerLater(() =>
        {
            Peer.Send(server::LSSPROTO.LSSPROTO_TRADE_FUNC, new server::Proto_CS_Trade { Type = "增加商品", List = new server::Proto_TradeList { Type = 1, Index = { 8 } }, KUid = PeerClient.Uid });
            Peer.Send(server::LSSPROTO.LSSPROTO_TRADE_FUNC, new server::Proto_CS_Trade { Type = "锁定交易", KUid = PeerClient.Uid });
        });
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor screen> " + T + "Txt_OtherQuantity | 1",
            "click " + T + "Btn_Lock",
            "waitfor game 13800000001-1 <- LSSPROTO_TRADE_FUNC",
            "wait 0.2",
            "click " + T + "Btn_TradeSure",
            "waitfor game 13800000001-1 <- LSSPROTO_TRADE_FUNC"));
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TRADE_FUNC, new server::Proto_CS_Trade { Type = "确认交易", KUid = PeerClient.Uid }));
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor 交易成功",
            "call P09SocialTests.LogGold",
            "call P09SocialTests.LogPotions"));

        // Gold after minus gold before: the 100 offered leaves the purse, giving -100.
        List<int> gold = trace.Where(l => l.StartsWith("gold ")).Select(l => int.Parse(l.Substring(5))).ToList();
        Assert.Equal(-100, gold[1] - gold[0]);
        Assert.Contains("potions from 13800000002-1: 3", trace);                                  // the peer's pile of three, in a slot of its own
        // The peer's player update carries a gold value of 1100 after the trade.
        Assert.Contains(Peer.WaitFor<server::Proto_SC_UpdatePlayer>(server::LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC,
            m => m.Players.Any(p => p.Type == server::PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD)).Players, p => p.Gold == 1100);
    }

    [Fact]
    public void PetIsTradedToTheOtherPlayerWhileAPetWearingGearIsKeptBack()
    {
        const string T = "UIRoot/PlayerTradePanel/";
        // The peer asks to trade again. On the pet tab, the first pet is refused with a tip
        // because it wears gear, and the second, whose name the wait checks, goes in as the only
        // entry.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TRADE_FUNC, new server::Proto_CS_Trade { Type = "请求交易", Id = "13800000001-1", KUid = PeerClient.Uid }));
        List<string> trace = m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor screen> " + Mini + "Com_ApplyConfirm/Txt_Status | 请求与你交易",
            "click " + Mini + "Com_ApplyConfirm/Btn_Submit",
            "waitfor screen> " + T + "Txt_OtherName | 第二玩家",
            "click " + T + "Obj_TabList/Tog_Tab_2",
            "waitfor screen> " + T + "Obj_Pet/Com_Pet2/Txt_Name | 哥布林",
            "click " + T + "Obj_Pet/Com_Pet1",
            "click UIRoot/PetInfoWindowPanel/Btn_PutIn",                                       // 乌力 wears gear
            "click " + T + "Obj_Pet/Com_Pet2",
            "click UIRoot/PetInfoWindowPanel/Btn_PutIn",
            "click " + T + "Obj_tradeTip/Btn_PutOnSure",
            "waitfor screen> " + T + "Txt_SelfQuantity | 1");
        // Only the peer locks here. The player then locks and confirms, and the peer's
        // confirmation completes the trade.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TRADE_FUNC, new server::Proto_CS_Trade { Type = "锁定交易", KUid = PeerClient.Uid }));
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor game 13800000002-1 <- LSSPROTO_TRADE_FUNC",
            "click " + T + "Btn_Lock",
            "waitfor game 13800000001-1 <- LSSPROTO_TRADE_FUNC",
            "wait 0.2",
            "click " + T + "Btn_TradeSure",
            "waitfor game 13800000001-1 <- LSSPROTO_TRADE_FUNC"));
        Peer.Skip();
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_TRADE_FUNC, new server::Proto_CS_Trade { Type = "确认交易", KUid = PeerClient.Uid }));
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor 交易成功"));

        Assert.Contains(trace, l => l.EndsWith("[Tip] 装备灵装的宠物不能交易"));
        Assert.Contains(trace, l => l.Contains("Com_Message/Txt_None | ") && l.EndsWith("交易成功"));
        // The traded pet reaches the peer: a pet update naming it arrives at the peer.
        Assert.Contains(Peer.WaitFor<server::Proto_SC_UpdatePet>(server::LSSPROTO.LSSPROTO_UPDATE_PET_FUNC, m => m.Pets.Any(p => p.Pet?.Name == "哥布林")).Pets, p => p.Pet?.Name == "哥布林");
    }

    /// <summary>
    /// Lists the pile of each bag item with use flag 1, id 10001 and a pile of exactly 3. One such
    /// stack prints ": 3", two would print "3,3" and none an empty list, so the trade test's exact
    /// line means a single stack.
    /// </summary>
    private static void LogPotions(List<string> trace) => Console.WriteLine("potions from 13800000002-1: " + string.Join(",",
        PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid).Where(i => i != null && i.useFlag == 1 && i.data.Id == 10001 && i.data.Pile == 3).Select(i => i.data.Pile)));

    [Fact]
    public void FamilyIsJoinedItsPresidentRanksTheNewcomerWhoOpensTheRedPacketAndQuits()
    {
        const string F = "UIRoot/familyPanel/";
        const string Tab = F + "Obj_CurrFamily/Tran_LeftTogGroup/Com_LeftPageToggle(Clone)";
        const string Members = F + "Obj_CurrFamily/Obj_Member/GRoll_FamilyMemberScrollView/Viewport/Content/";
        // The player opens the family list from the map sidebar and joins the first family, which
        // is recruiting and headed by the peer. The second tab then shows the player's own rank.
        List<string> trace = m_Game.Do(t => true, 15,
            "click UIRoot/MapSidebarPanel/Btn_Family",
            "waitfor screen> " + F + "Obj_FamilyList/GRoll_FamilyListScrollView/Viewport/Content/Cell0/Txt_State | 招募中",
            "click " + F + "Obj_FamilyList/GRoll_FamilyListScrollView/Viewport/Content/Cell0",
            "waitfor screen> " + F + "Obj_FamilyInfoWin/Txt_FamilyInfoPresident | 第二玩家",
            "click " + F + "Obj_FamilyInfoWin/Btn_FamilyInfoSubmit",
            "waitfor game 13800000001-1 -> LSSPROTO_FAMILY_REDPACK",
            "wait 0.2",
            "click " + Tab + ":2",
            "waitfor screen> " + F + "Obj_CurrFamily/Obj_FamilySelf/Txt_SelfFamilyJob | 成员");
        // As president, the peer raises the player's rank, and the client receives it in a player
        // update.
        PeerLater(() => Peer.Send(server::LSSPROTO.LSSPROTO_FAMILY_FUNC, new server::Proto_CS_Family { Type = "设为骨干", Id = "13800000001-1" }));
        // Crystal is logged before and after the red packet is opened, and the player's share is
        // read from the opened panel. The player then quits from the family's own tab, and the
        // list shows one member left.
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "wait 0.2",
            "click " + Tab + ":3",
            "waitfor screen> " + Members + "Cell1/Txt_Position | 骨干",
            "click " + F + "Btn_Close",
            "call P09SocialTests.LogCrystal",
            "click UIRoot/MiddleBtnsPanel/Btn_RedPacket",
            "waitfor screen> UIRoot/RedPacketPanel/Obj_NotOpen/Txt_Notice",
            "click UIRoot/RedPacketPanel/Obj_NotOpen/Btn_Open",
            "waitfor screen> UIRoot/RedPacketPanel/Obj_Open/Obj_Get/Txt_SelfGetNum | ",
            "call P09SocialTests.LogCrystal",
            "click UIRoot/RedPacketPanel/Btn_Bg",
            "click UIRoot/MapSidebarPanel/Btn_Family",
            "wait 0.2",
            "click " + Tab + ":2",
            "waitfor screen> " + F + "Obj_CurrFamily/Obj_FamilySelf/Txt_SelfFamilyJob | 骨干",
            "click " + F + "Obj_CurrFamily/Obj_FamilySelf/Btn_SelfFamilyQuit",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "waitfor game 13800000001-1 -> LSSPROTO_UPDATE_PLAYER_FUNC",
            "waitfor screen> " + F + "Obj_FamilyList/GRoll_FamilyListScrollView/Viewport/Content/Cell0/Txt_PeopleNum | 1/20",
            "click " + F + "Btn_Close"));

        TestHost.InOrder(trace, F + "Obj_FamilyList/GRoll_FamilyListScrollView/Viewport/Content/Cell0/Txt_Name | 星辰公会",
            "Obj_FamilySelf/Txt_SelfFamilyName | 星辰公会", "Obj_FamilySelf/Txt_SelfFamilyPresident | 第二玩家",
            Members + "Cell0/Txt_Name | 第二玩家", Members + "Cell0/Txt_Position | 会长", Members + "Cell1/Txt_Name | 测试角色",
            "UIRoot/RedPacketPanel/Obj_NotOpen/Txt_Notice | 第二玩家发了手气红包，快来抢啊！",
            "UIRoot/RedPacketPanel/Obj_Open/URollv_Member/Viewport/Content/Com_Member(Clone)/Txt_Name | 测试角色");
        // The share is the text after " | " on the last screen line of the player's share:
        // "...Txt_SelfGetNum | 37" gives 37.
        int share = int.Parse(trace.Last(l => l.Contains("Txt_SelfGetNum | ")).Split(" | ")[1]);
        // Substring(8) drops "crystal=" and the split keeps the part before the plus, so
        // "crystal=512+10" gives 512.
        List<int> crystal = trace.Where(l => l.StartsWith("crystal=")).Select(l => int.Parse(l.Substring(8).Split('+')[0])).ToList();
        // The share must lie between 1 and 100, and the change in crystal must equal it.
        Assert.InRange(share, 1, 100);
        Assert.Equal(share, crystal[1] - crystal[0]);                                             // the share went to the crystal
        Assert.Contains(trace, l => l.Contains("Txt_GetNum | 领取" + share + "鼠钻"));
    }

    [Fact]
    public void PlayerCardsGmButtonActsOnTheOtherAndItsBlacklistKeepsTheOthersTalkAwayUntilRemoved()
    {
        const string Card = "UIRoot/PlayerInfoPanel/Obj_Main/";
        const string Head = "UIRoot/NearbyPanel/Obj_All/GRoll_All/Viewport/Content/Cell0/Com_PlayerHead1";
        const string Row = "UIRoot/FriendPanel/URollv_FriendList/Viewport/Content/Com_FriendBtn(Clone)";
        // After Switch, the card of the first nearby player shows GM buttons. The first submit of
        // the give-item form has empty arguments and draws a tip; the second gives 2 of item 10002
        // to the peer. Switching back reaches the blacklist button.
        List<string> trace = m_Game.Do(t => true, 15,
            "click " + Mini + "Btn_Nearby",
            "waitfor screen> UIRoot/NearbyPanel/Txt_Num | ",
            "click " + Head,
            "waitfor screen> " + Card + "Txt_Name | 第二玩家",
            "click " + Card + "Btn_Switch",
            "click " + Card + "Obj_Gm/Btn_GiveItem",
            "waitfor screen> UIRoot/GMSmallPanel/Txt_Title | 给予物品",
            "click UIRoot/GMSmallPanel/Btn_Submit",
            "type UIRoot/GMSmallPanel/ITxt_Arg1 10002",
            "type UIRoot/GMSmallPanel/ITxt_Arg2 2",
            "click UIRoot/GMSmallPanel/Btn_Submit",
            "waitfor game 13800000002-1 -> LSSPROTO_ITEM_FUNC",
            "click " + Card + "Btn_Switch",
            "click " + Card + "Obj_NomalPlayer/Btn_Blacklist",
            "click UIRoot/MessageBoxPanel/Btn_Confirm",
            "waitfor game 13800000001-1 -> LSSPROTO_FRIEND_FUNC");
        // The peer talks nearby and then sends an echo. Once the echo's answer reaches the peer,
        // the talk before it has been handled, so the blacklisted line's absence can be checked.
        PeerLater(() =>
        {
            PeerSays(server::PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_NEARBY, "拉黑以后听不到");
            Peer.Send(server::LSSPROTO.LSSPROTO_ECHO_FUNC, new server::Proto_CS_Echo());
        });
        // The blacklist tab lists the peer, and its delete button removes them, leaving the list
        // empty for later tests.
        trace.AddRange(m_Game.Do(t => true, 15,
            "call P09SocialTests.PeerActs",
            "waitfor game 13800000002-1 -> LSSPROTO_ECHO_FUNC",
            "click UIRoot/NearbyPanel/Btn_Close",
            "wait 0.1",
            "click " + Mini + "Btn_Friend",
            "click UIRoot/FriendPanel/Tog_BlackList",
            "waitfor screen> " + Row + "/Txt_Name | 第二玩家",
            "click " + Row + "/Btn_Delect",
            "waitfor game 13800000001-1 -> LSSPROTO_FRIEND_FUNC",
            "waitfor screen> UIRoot/FriendPanel/Obj_ListEmpty/Txt_EmptyListText | 暂时没有记录",
            "click UIRoot/FriendPanel/Btn_Close"));

        Assert.DoesNotContain(trace, l => l.Contains("拉黑以后听不到"));
        Assert.Contains(trace, l => l.EndsWith("[Tip] 请输入数字"));                                // an empty GM argument is not sent
        // The peer's item update holds the gift: id 10002 in a pile of 2.
        Assert.Contains(Peer.WaitFor<server::Proto_SC_Item>(server::LSSPROTO.LSSPROTO_ITEM_FUNC).Items, i => i.Id == 10002 && i.Pile == 2);
        TestHost.InOrder(trace, Card + "Obj_NomalPlayer/Btn_Blacklist/Text | 加黑名单", "UIRoot/GMSmallPanel/Txt_Title | 给予物品",
            "game 13800000001-1 <- LSSPROTO_TALK_FUNC", "game 13800000001-1 <- LSSPROTO_FRIEND_FUNC", Row + "/Txt_Name | 第二玩家");
    }
}
