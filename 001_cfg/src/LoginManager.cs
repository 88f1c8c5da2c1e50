/*
 * Runs the login flow: on init it opens the loading, login and route-select panels (the last one
 * hidden), restores the saved group and server indices, and registers handlers for the login,
 * character-creation, logout, kick-out and line-switch replies. SendLogin starts the sequence.
 * onLoginCallback hands the reply to NormalConnect, which then does one of three things: sends a
 * pending character creation, loads the main scene before the character login, or sends the
 * character login directly, depending on the connection type. Replies are shown on a UI panel when
 * that panel is not disabled, and otherwise raised through OnEvent. It also fetches and caches the
 * notice list through the web request helpers, and checks phone numbers against four patterns.
 */
using Google.Protobuf.Collections;
using Hotfix.Core;
using cfg;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TPUse;
using UnityEngine;
using UnityEngine.Networking;
using System.Diagnostics;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using Debug = UnityEngine.Debug;

public class LoginManager : Manager<LoginManager>
{
    /// <summary>
    /// Started once in OnInit, so elapsed time counts from this manager's initialisation.
    /// </summary>
    public Stopwatch stopwatch = new Stopwatch();

    //点击开始进游戏后记录游戏登入数据
    public int GroupIndex;
    /// <summary>
    /// GroupIndex and ServerIndex are read from PlayerPrefs in OnInit and become -1 when nothing is
    /// saved. ServerIndex and its saved key are rewritten when a full server makes NormalConnect
    /// fall back to the last server.
    /// </summary>
    public int ServerIndex;
    /// <summary>
    /// Sent as the new character's name by SendCreateSuccess, which sends nothing if the name fails
    /// the word filter.
    /// </summary>
    public string CharacterName;
    public uint CurrentAnimationId;

    /// <summary>
    /// The point fields are copied into Proto_CS_Createchar: HpPoint to Vital, AttackPoint to Str,
    /// DefencePoint to Tgh, SpeedPoint to Quick and MagicPoint to Magic, followed by the four
    /// element points.
    /// </summary>
    public int HpPoint;
    public int AttackPoint;
    public int DefencePoint;
    public int SpeedPoint;
    public int MagicPoint;
    public int EarthPoint;
    public int WaterPoint;
    public int FirePoint;
    public int WindPoint;
    /// <summary>
    /// Created in OnInit and destroyed and nulled in OnDestroy, so dispatching outside that window
    /// fails. It carries CLEAN, SWITCH_SEVER, LOADING, CLOSE_LOADING and the two notice refresh
    /// events.
    /// </summary>
    public MEvent<LOGIN_TYPE_EVENT, object> OnEvent = null;
    /// <summary>
    /// Cleared before refilling in OnInit, so a re-init lists each LSSPROTO value once rather than
    /// twice.
    /// </summary>
    public List<int> ProtoIds = new List<int>();
    /// <summary>
    /// When true at a successful login, NormalConnect clears it and sends the creation request
    /// instead of entering the game.
    /// </summary>
    public bool CreateNewFlag = false;

    /// <summary>
    /// Cached notice list. It is kept only when the fetch reports state 1, and is nulled otherwise
    /// or on destroy.
    /// </summary>
    public NoticeList NoticeInfo = null;
    /// <summary>
    /// Unix seconds after which the cached notices count as stale. It starts at 0, so the first
    /// OpenNoticePanel always fetches.
    /// </summary>
    private long m_NoticeTime = 0;

    /// <summary>
    /// Server time at which a full-server fallback started a line switch. OnCharLogOutCallback
    /// drops a logout reply that arrives more than 5 seconds later while a route switch is flagged.
    /// </summary>
    public int changeLineTime = 0;
    public bool changeLine = false;
    public static bool FirstLoadNotice = true;
    /// <summary>
    /// Makes AutoShowNotice act once per manager lifetime; OnDestroy resets it.
    /// </summary>
    private bool hasShowNotice = false;
    /// <summary>
    /// Set from each login reply: true when AdvancedVersion is above zero.
    /// </summary>
    public bool IsAdvancedVerSion = false;

    /// <summary>
    /// Four patterns for 11-digit numbers that start with 1, differing only in the allowed second
    /// and third digits. For example, 13812345678 matches the first pattern as 1, then 38 against
    /// 3[4-9], then eight more digits.
    /// </summary>
    private static readonly Regex ChinaMobileRegex = new Regex(@"^1(3[4-9]|4[7]|5[0-27-9]|7[28]|8[2-478]|9[5-9])\d{8}$");
    private static readonly Regex ChinaUnicomRegex = new Regex(@"^1(3[0-2]|4[5]|5[56]|6[6]|7[156]|8[56]|9[6])\d{8}$");
    private static readonly Regex ChinaTelecomRegex = new Regex(@"^1(3[3]|4[9]|5[3]|7[37]|8[019]|9[0-1]|93)\d{8}$");
    private static readonly Regex ChinaBroadcastingRegex = new Regex(@"^1(92)\d{8}$");
    /// <summary>
    /// The handlers are registered here and unregistered in OnDestroy with the same five protocol
    /// ids, so adding a handler means touching both places.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<LOGIN_TYPE_EVENT, object>.Create();
        stopwatch.Start();
        UIManager.GetUIPanel<LoadingPanel>().Open(0f, "", null);
        UIManager.GetUIPanel<LoginPanel>().Open();
        // The route-select panel is opened and immediately hidden, so it exists before any route
        // switch needs it.
        var panel=UIManager.GetUIPanel<RouteSelectPanel>();
        panel.Open();
        panel.SetHide(true);
        AppManager.initNotchArea();
        AppManager.SetNotchOffset(0, 0);

        PlayerDataHolder.MainPlayerUid = "";

        // PlayerPrefs holds these as strings; the default "-1" becomes -1 when nothing is saved.
        GroupIndex = PlayerPrefs.GetString("GroupIndex", "-1").ToInt();
        ServerIndex = PlayerPrefs.GetString("ServerIndex", "-1").ToInt();

        NetManager.Instance.Register(LSSPROTO.LSSPROTO_LOGIN_FUNC, onLoginCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_CREATECHAR_FUNC, onRoleCreateCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_CHARLOGOUT_FUNC, OnCharLogOutCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_KICK_OUT, OnKickCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_LOGIN_SWITCH, OnSwitchCallback);

        PlayerDataHolder.GameType = GAME_TYPE.LOGIN;
        PlayerDataHolder.ResetPetTipFlag = false;

        // ProtoIds ends up holding the integer value of every LSSPROTO member.
        ProtoIds.Clear();
        foreach (LSSPROTO type in Enum.GetValues(typeof(LSSPROTO)))
        {
            ProtoIds.Add((int)type);
        }

        // Seven protocol ids, the login protocol among them, are given to the encryption manager's
        // ignore list; EncryptionManager.IsAuth only becomes true after a successful login reply.
        var arr = new List<int>();
        arr.Add((int)LSSPROTO.LSSPROTO_CNL_FUNC);
        arr.Add((int)LSSPROTO.LSSPROTO_CS_FUNC);
        arr.Add((int)LSSPROTO.LSSPROTO_ECHO_FUNC);
        arr.Add((int)LSSPROTO.LSSPROTO_LOGIN_FUNC);
        arr.Add((int)LSSPROTO.LSSPROTO_IMPORT_RANDOM_FUNC);
        arr.Add((int)LSSPROTO.LSSPROTO_IMPORT_DATA_EX_FUNC);
        arr.Add((int)LSSPROTO.LSSPROTO_GMCOMMAND_FUNC);

        EncryptionManager.Instance.InitIgnoredProtocols(arr);
        // The saved vSync setting defaults to "0", which in Unity means frames are not synced to
        // the display.
        QualitySettings.vSyncCount = PlayerPrefs.GetString("vSyncCount", "0").ToInt();
    }

    protected override void OnDisConnect()
    {

    }

    /// <summary>
    /// Tears down what OnInit set up and resets the notice cache and the line-switch and
    /// notice-shown flags.
    /// </summary>
    protected override void OnDestroy()
    {
        OnEvent.Destroy();
        OnEvent = null;

        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_LOGIN_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_CREATECHAR_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_CHARLOGOUT_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_KICK_OUT);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_LOGIN_SWITCH);
        NoticeInfo = null;
        changeLine = false;
        hasShowNotice = false;
    }

    /// <summary>
    /// Stops any movement in progress, then shows the server's notice. Both the confirm button and
    /// the close action dispatch CLEAN, so either way of dismissing leads to the same cleanup.
    /// </summary>
    private void OnKickCallback(byte[] data)
    {
        var info = NetManager.ReadMsg<Proto_SC_KickOut>(data);
        if (PlayerManager.Instance.walkSystem!=null)
        {
            PlayerManager.Instance.walkSystem.StopMove();
        }
        NotifyManager.Instance.ShowMessageBox(info.Notice, "", () =>
        {
            OnEvent.Dispatch(LOGIN_TYPE_EVENT.CLEAN);
        },
        "确 定", "", MessageBoxType.Hint, () =>
        {
            OnEvent.Dispatch(LOGIN_TYPE_EVENT.CLEAN);
        });
        // The kick flag is set right after the message box is requested, before the player answers
        // it.
        NetManager.Instance.IsKickFlag = true;
    }

    /// <summary>
    /// 切换线路成功
    /// </summary>
    /// <param name="data"></param>
    private void OnSwitchCallback(byte[] data)
    {
        var info = NetManager.ReadMsg<Proto_SC_LoginSwitch>(data);
        OnEvent.Dispatch(LOGIN_TYPE_EVENT.SWITCH_SEVER, info);
    }

    /// <summary>
    /// Asks the server to move to the given gmsv line; the reply arrives in OnSwitchCallback and is
    /// raised as SWITCH_SEVER.
    /// </summary>
    public void SendSwitchSever(int gmsv)
    {
        var proto = new Proto_CS_LoginSwitch();
        proto.Type = "切换线路";
        proto.Gmsv = gmsv;

        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_LOGIN_SWITCH, proto);
    }

    /// <summary>
    /// If a route switch is flagged and more than 5 seconds have passed since changeLineTime, the
    /// reply is dropped and the flag cleared. For example, with changeLineTime 1000 and server time
    /// 1007, 7 &gt; 5, so nothing closes. A "successful" result otherwise closes the client with
    /// SwitchRoute or Logout depending on the flag; any other result does nothing.
    /// </summary>
    private void OnCharLogOutCallback(byte[] data)
    {
        var t = TimeManager.GetServerTime();
        if (PlayerDataHolder.isSwitchRoute && ((t - changeLineTime) > 5))
        {
            PlayerDataHolder.isSwitchRoute = false;
            return;
        }
        var info = NetManager.ReadMsg<Proto_SC_Charlogout>(data);
        if (info.Result == "successful")
        {
            if (PlayerDataHolder.isSwitchRoute)
            {
                PlayerDataHolder.isSwitchRoute = false;
                NetworkManager.Client.Close(CloseReason.SwitchRoute);
            }
            else
            {
                NetworkManager.Client.Close(CloseReason.Logout);
            }
        }
    }

    /// <summary>
    /// 登录大厅回调
    /// </summary>
    /// <param name="data"></param>
    void onLoginCallback(byte[] data)
    {
        // The AdvancedVersion flag is taken from every login reply, including failed ones, before
        // the result is checked.
        Proto_SC_Login info = NetManager.ReadMsg<Proto_SC_Login>(data);
        IsAdvancedVerSion = info.AdvancedVersion > 0;
        NormalConnect(info);
    }

    /// <summary>
    /// A Result of 0 marks the session as authenticated and then branches on CreateNewFlag and the
    /// connection type. Any other Result closes the connection and shows msg.Data as a tip.
    /// </summary>
    void NormalConnect(Proto_SC_Login msg)
    {
        if (msg.Result == 0)
        {
            EncryptionManager.IsAuth = true;
            NetManager.Instance.IsClientLogin = true;

            if (CreateNewFlag)
            {
                CreateNewFlag = false;
                SendCreateSuccess();
            }
            else
            {
                // ConnectType 0 loads the main scene first and sends the character login after it.
                // Types 1 and 2 send it at once. Any other value stops after authentication.
                switch (NetManager.Instance.ConnectType)
                {
                    default:
                        break;
                    case 0:
                        LoadMainScene();
                        break;
                    case 1:
                        SendCharLogin();
                        break;
                    case 2:
                        SendCharLogin();
                        break;
                }
            }

        }
        else
        {
            NetworkManager.Client.Close();
            NotifyManager.Instance.Tip(msg.Data, false);
            // Only the server-full message triggers the fallback to the previous server, and only
            // when that server's index differs from the current one. Otherwise the client closes
            // with Logout.
            if (msg.Data == "服务器人数已满")
            {
                var info = PlayerDataHolder.lastServerInfo;
                if (info != null && info.index != PlayerDataHolder.currentServerInfo.index)
                {
                    // 切线路
                    PlayerDataHolder.currentServerInfo = info;
                    ServerIndex = info.index;
                    PlayerPrefs.SetString("ServerIndex", info.index.ToString());
                    changeLine = true;
                    changeLineTime = TimeManager.GetServerTime();
                    // The new server index is saved to PlayerPrefs before SwitchRoute, so it
                    // persists even if the switch does not complete.
                    NetManager.Instance.SwitchRoute();
                }
                else
                {
                    NetworkManager.Client.Close(CloseReason.Logout);
                }
                // Cleared in both branches, so a second server-full reply in a row logs out
                // instead of bouncing between servers.
                PlayerDataHolder.lastServerInfo = null;
            }
        }
    }

    /// <summary>
    /// The character login is sent one frame after the scene finishes loading, and after
    /// SWITCH_GAME is dispatched, so listeners of that event run before the server is told the
    /// character is entering.
    /// </summary>
    void LoadMainScene()
    {
        SceneLoaderManager.LoadScene("assets/res/art/scenes/main.unity", true, true, null, (handle) =>
        {
            CommonUtils.DelayFrameDoAction(1, () =>
            {
                EventCenter.Instance.EnrerGame.Dispatch(ENRER_GAME_TYPE.SWITCH_GAME);
                SendCharLogin();
            });
        });
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    void SendCharLogin()
    {
        // Only ConnectType 1 fills in the relogin fields: the battle index (or -1 when not in
        // battle), the current floor and the player position. It also clears EntityContainer.
        // Other types send the message with default fields.
        Proto_CS_Charlogin proto = new Proto_CS_Charlogin();

        if (NetManager.Instance.ConnectType == 1)
        {
            if (BattleDataHolder.IsInBattle)
            {
                proto.BattleIndex = BattleDataHolder.BattleIndex;
            }
            else
            {
                proto.BattleIndex = -1;
            }

            proto.MapId = MonoSingleton<MapManager>.instance.currentFloor;
            proto.X = PlayerDataHolder.location.x;
            proto.Y = PlayerDataHolder.location.y;
            proto.IsRelogin = true;

            EntityContainer.Clear();
        }
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_CHARLOGIN_FUNC, proto);
    }

    /// <summary>
    /// If the name fails the filter, only a tip is shown. NormalConnect has already cleared
    /// CreateNewFlag by then, so the creation is not retried automatically.
    /// </summary>
    public void SendCreateSuccess()
    {
        if (FilterManager.Instance.IsPassFilter(CharacterName) == false)
        {
            NotifyManager.Instance.Tip("名字包含敏感词", false);
            return;
        }
        Proto_CS_Createchar proto = new Proto_CS_Createchar();
        proto.Charname = CharacterName;
        proto.Imgno = (int)CurrentAnimationId;
        proto.Vital = HpPoint;
        proto.Str = AttackPoint;
        proto.Tgh = DefencePoint;
        proto.Quick = SpeedPoint;
        proto.Magic = MagicPoint;

        //五系
        proto.Earth = EarthPoint;
        proto.Water = WaterPoint;
        proto.Fire = FirePoint;
        proto.Wind = WindPoint;

        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_CREATECHAR_FUNC, proto);
    }
    /// <summary>
    /// A "successful" result always loads the main scene; an "OUTOFSERVICE" data string only adds a
    /// tip first. "failed" closes the connection and the loading panel. Any other result is
    /// ignored.
    /// </summary>
    void onRoleCreateCallback(byte[] data)
    {
        Proto_SC_Createchar info = NetManager.ReadMsg<Proto_SC_Createchar>(data);
        if (info.Result == "successful")
        {
            if (info.Data == "OUTOFSERVICE")
            {
                NotifyManager.Instance.Tip(info.Data, false);
            }
            LoadMainScene();
        }
        else if (info.Result == "failed")
        {
            NetworkManager.Client.Close();
            CloseLoading();
            NotifyManager.Instance.Tip(info.Data, false);
        }
    }

    /// <summary>
    /// Besides the credentials, it attaches platform, device id and description, client IP and
    /// system information from the app and network managers.
    /// </summary>
    public void SendLogin(string cdkey, string pwd, long version)
    {
        Proto_CS_Login proto = new Proto_CS_Login();
        proto.Cdkey = cdkey;
        proto.Passwd = pwd;
        proto.Version = version;
        proto.Plat = SystemUtils.GetPlatform();
        proto.DeviceId = AppManager.GetMacAddress();
        proto.Device = AppManager.GetMacInfo();
        proto.ClientIp = AppManager.Ip;
        proto.DeviceInfo = NetManager.Instance.GetSystemInfo();
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_LOGIN_FUNC, proto);
    }

    public void SendLogout()
    {
        Proto_CS_Charlogout proto = new Proto_CS_Charlogout();
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_CHARLOGOUT_FUNC, proto);
    }

    public void SendLoginGate()
    {
        Proto_CS_Logingate proto = new Proto_CS_Logingate();
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_LOGINGATE_FUNC, proto);
    }

    /// <summary>
    /// When the loading panel is disabled, the arguments are packed into LoadIngData and raised as
    /// a LOADING event instead of calling the panel directly.
    /// </summary>
    public void OpenLoading(float delay = 5, string message = "", Action _callback = null)
    {
        var panel=UIManager.GetUIPanel<LoadingPanel>();
        if (panel.eUIState == EUIState.Disable)
        {
            LoadIngData data = new LoadIngData();
            data.delay = delay;
            data.message = message;
            data._callback = _callback;
            OnEvent.Dispatch(LOGIN_TYPE_EVENT.LOADING, data);
            return;
        }
        panel.Open(delay, message, _callback);
    }

    /// <summary>
    /// Only raises CLOSE_LOADING; the actual closing is left to whoever listens on OnEvent.
    /// </summary>
    public void CloseLoading()
    {
        OnEvent.Dispatch(LOGIN_TYPE_EVENT.CLOSE_LOADING);
    }

    /// <summary>
    /// Fetches again when there is no cache, no list, or the 600-second window has passed. For
    /// example, a fetch at 1,000,000 sets the expiry to 1,000,600, so a call at 1,000,300 reuses
    /// the cached list.
    /// </summary>
    public void OpenNoticePanel()
    {
        DateTimeOffset utcNow = DateTimeOffset.UtcNow;
        long timestamp = utcNow.ToUnixTimeSeconds();
        if (NoticeInfo == null || NoticeInfo.noticeVOList == null || timestamp >= m_NoticeTime)
        {
            NetManager.Instance.GetWWWFrom("getNotices");
            NetManager.Instance.SendWeb(OnNoticeCallback, true);
        }
        else
        {
            var panel=UIManager.GetUIPanel<NoticePanel>();
            if(panel.eUIState != EUIState.Disable)
                panel.Open(NoticeInfo);
            else
                OnEvent.Dispatch(LOGIN_TYPE_EVENT.REFRESH_NOTICE, NoticeInfo);
        }
    }

    /// <summary>
    /// hasShowNotice is set whether or not a panel was opened, so later calls do nothing until
    /// OnDestroy.
    /// </summary>
    public void AutoShowNotice()
    {
        if (hasShowNotice)
            return;

        if (PlayerPrefs.GetString("DontShowToday", "false") == "true")
        {
            // With "don't show today" set but no saved ShowNoticeTime, nothing is opened.
            if (PlayerPrefs.HasKey("ShowNoticeTime"))
            {
                // Equality with DateTime.Today holds only when the saved string parses to midnight
                // of the current day.
                if (DateTime.Parse(PlayerPrefs.GetString("ShowNoticeTime")) != DateTime.Today)
                {
                    OpenNoticePanel();
                }
            }
        }
        else
        {
            OpenNoticePanel();
        }

        hasShowNotice = true;
    }

    /// <summary>
    /// A failed request (flg false) is ignored and the cache is left as it was.
    /// </summary>
    private void OnNoticeCallback(bool flg,string json)
    {
        if (flg)
        {
            try
            {
                NoticeInfo = JsonConvert.DeserializeObject<NoticeList>(json);
            }
            catch
            {
                NotifyManager.Instance.Tip("解析JSON失败", false);
                // The assignment never completes when deserialisation throws, so an earlier
                // NoticeInfo stays cached.
                return;
            }
            if (NoticeInfo == null || NoticeInfo.noticeVOList == null)
            {
                NotifyManager.Instance.Tip("JSON内容为空",false);
                return;
            }
            if (NoticeInfo.state == 1)
            {
                // Only a state-1 reply refreshes the expiry, keeping this list for 600 seconds.
                m_NoticeTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 600;
                var panel = UIManager.GetUIPanel<NoticePanel>();
                if (panel.eUIState != EUIState.Disable)
                    panel.Open(NoticeInfo);
                else
                    OnEvent.Dispatch(LOGIN_TYPE_EVENT.REFRESH_NOTICE, NoticeInfo);
            }
            else
            {
                NotifyManager.Instance.Tip(NoticeInfo.msg, false);
                NoticeInfo = null;
            }
        }
    }

    /// <summary>
    /// 活动公告
    /// </summary>
    public void OpenHolidayNotices()
    {
        NetManager.Instance.GetWWWFrom("HolidayNotices");
        NetManager.Instance.SendWeb(OnHolidayNoticesCallback, true);
    }
    /// <summary>
    /// Holiday notices are not cached. Parse failures, null results and empty lists all return
    /// silently without a tip.
    /// </summary>
    private void OnHolidayNoticesCallback(bool flg, string json)
    {
        if (flg)
        {
            var info = new NoticeList();
            try
            {
                info = JsonConvert.DeserializeObject<NoticeList>(json);
            }
            catch
            { return; }

            if (info == null || info.noticeVOList == null || info.noticeVOList.Length < 1)
            {
                return;
            }

            var panel = UIManager.GetUIPanel<NewYearNotice>();
            if (panel.eUIState != EUIState.Disable)
                panel.Open(info);
            else
                OnEvent.Dispatch(LOGIN_TYPE_EVENT.REFRESH_HolidayNOTICE, info);
        }
    }

    /// <summary>
    /// Returns true on the first pattern that matches. Input must be exactly the 11 digits, since
    /// every pattern is anchored at both ends.
    /// </summary>
    public bool ValidateMobileNumber(string mobileNumber)
    {
        if (ChinaMobileRegex.IsMatch(mobileNumber))
            return true;

        if (ChinaUnicomRegex.IsMatch(mobileNumber))
            return true;

        if (ChinaTelecomRegex.IsMatch(mobileNumber))
            return true;

        if (ChinaBroadcastingRegex.IsMatch(mobileNumber))
            return true;

        return false;
    }

}
