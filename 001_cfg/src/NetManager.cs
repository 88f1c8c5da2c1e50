/*
 * Wraps the game's socket client and its web login endpoint. Connect resolves the host and
 * installs receiveMsg, which routes each incoming message by id to the one listener stored through
 * Register. Once IsClientLogin is set, a per-frame update sends an echo every keepAliveInterval
 * seconds, and the echo replies set TimeManager's server time. In-game reconnection cycles through
 * ReConnect, a 0.5-second timer, OnTimeCall and onGameNetConnectFail until it succeeds or times
 * out; SwitchRoute makes up to three attempts in a coroutine. Web requests share one m_WebFrom
 * dictionary: GetWWWFrom resets it, the caller adds data fields, and SendWeb signs and posts it.
 */
using DG.Tweening;
using Google.Protobuf;
using Hotfix.Core;
using Hotfix.Foundation;
using Moli;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class NetManager : Manager<NetManager>
{
    /// <summary>
    /// Static so that the static ReadMsg can name the message being handled; receiveMsg sets it
    /// just before calling the listener.
    /// </summary>
    public static LSSPROTO MsgType = 0;

    /// <summary>
    /// Seconds between echo messages; Connect and update both schedule the next echo this far
    /// ahead.
    /// </summary>
    public int keepAliveInterval { get; set; } = 30;

    private NetworkClient m_Client = null;

    /// <summary>
    /// Holds at most one handler per message id; receiveMsg looks up handlers here.
    /// </summary>
    private readonly Dictionary<LSSPROTO, Action<byte[]>> mDicMsgSubscriber = new Dictionary<LSSPROTO, Action<byte[]>>();

    /// <summary>
    /// Connect sets this from its type argument on every call.
    /// </summary>
    public int ConnectType = 0;

    /// <summary>
    /// 游戏服务器 游戏中断线重连
    /// </summary>
    private int m_CurGameReConnectCount = 0;          //当前游戏服务器重连次数

    private bool m_IsGameReConnecting = false;         //是否正在重连中,游戏中服务器
    private float m_GameDisConnectTime = 0;           //游戏中断线时间
    public static float m_ReConnectTimeOut = 5; //重连断线时长达到 amount 秒后不再继续重连
    private int m_ReConnectType = 0;                  //重连偿试连线方式， 0直接偿试连接，1等待2秒后偿试连接
    /// <summary>
    /// OnInit creates it with a 0.5 interval and OnTimeCall as its callback. The reconnection code
    /// calls ReStart to schedule each attempt, and OnTimeCall stops it on entry.
    /// </summary>
    private Timer m_Timer = null;
    /// <summary>
    /// ReConnect stores it. It is called with true when a reconnection succeeds, and with false
    /// from the cancel action of the timeout message box.
    /// </summary>
    private Action<bool> m_ReConnectCallback;
    public bool IsKickFlag = false; //是否在掉线状态

    /// <summary>
    /// The running route-switch coroutine, kept so that SwitchRoute and OnDestroy can stop it.
    /// </summary>
    private Coroutine m_Coroutine;
    protected override void OnInit()
    {
        base.OnInit();
        // m_Tels and m_CodeTimes must exist before GetTel, SetTel and the code-time methods run,
        // because those methods index them without null checks.
        m_Tels = new Dictionary<MessageCode, string>();
        //网络状态信息Start
        m_CodeTimes = new Dictionary<string, Dictionary<MessageCode, long>>();
        m_Client = NetworkManager.Client;
        // Connection events are hooked once here and unhooked in OnDestroy; reconnection removes
        // OnError for a while and adds it back on success.
        m_Client.OnConnected += OnConnected;
        m_Client.OnError += OnError;
        m_Timer = Timer.Create(OnTimeCall, 0.5f);

        //初始化web请求数据的头部参数
        m_WebFrom = new Dictionary<string, Dictionary<string, string>>();
        m_WebFrom.Add("context", new Dictionary<string, string>());
        m_WebFrom.Add("data", new Dictionary<string, string>());
        m_WebFrom["context"].Add("method", "");
        m_WebFrom["context"].Add("deviceId", AppManager.GetMacAddress());
        m_WebFrom["context"].Add("device", AppManager.GetMacInfo());
        m_WebFrom["context"].Add("channel", SDKManager.CurChanelId.ToString());
        m_WebFrom["context"].Add("platform", SystemUtils.GetPlatform());
        m_WebFrom["context"].Add("appVersion", AppManager.AppVersion);
        m_WebFrom["context"].Add("resolution", string.Format("{0}*{1}",
            AppManager.ScreenWidth, AppManager.ScreenHeight));
        m_WebFrom["context"].Add("deviceInfo", GetSystemInfo());
        //网络状态信息E
        m_WebFrom["context"].Add("clientIP", AppManager.Ip);
        // These three start empty; GetWWWFrom fills timestamp and randomCode, and SendWeb fills
        // signature.
        m_WebFrom["context"].Add("timestamp", "");
        m_WebFrom["context"].Add("randomCode", "");
        m_WebFrom["context"].Add("signature", "");
        string zone = "";
        zone = GameSetting.Instance.ServerZone;
        // An unset zone falls back to "2", and the same string is both sent in the request context
        // and parsed into ZoneId.
        if (string.IsNullOrEmpty(zone))
        {
            //默认开发服
            zone = "2";
        }
        Debug.Log($"Login Url:{GameSetting.Instance.ServerUrl}");
        Debug.Log($"ZoneId:{zone}");
        m_WebFrom["context"].Add("zoneid", zone);
        ZoneId = zone.ToInt(0);

        // update runs on every beat until OnDestroy removes this handle.
        updateHandle = SingletonExt<EventCenter>.Instance.UpdateBeat.Add(update);

        // Registering the echo handler here means keep-alive replies update the server time
        // without any caller setting this up.
        Register(LSSPROTO.LSSPROTO_ECHO_FUNC, OnEchoCallback);
    }

    public bool IsClientLogin = false;
    float m_KeepAliveTimer = 0;
    public int ZoneId;
    MEventHandle updateHandle;
    private void update()
    {
        // Example: with keepAliveInterval 30 and an echo sent at Time.time 100, the next echo goes
        // out on the first beat at or after 130, and only while IsClientLogin stays true.
        if (IsClientLogin && Time.time >= m_KeepAliveTimer)
        {
            m_KeepAliveTimer = Time.time + keepAliveInterval;
            var req = new Proto_CS_Echo();
            req.Test = "hoge";
            // The battle time scale as a whole percentage, truncated: 1.5 becomes 150 and 1.234
            // becomes 123.
            req.Speed = (int)(Manager<BattleManager>.Instance.BattleTimeScale * 100f);
            req.KUid = PlayerDataHolder.MainPlayerUid;
            this.SendMessage(LSSPROTO.LSSPROTO_ECHO_FUNC, req);
        }
    }

    /// <summary>
    /// 获取设备硬件信息的方法
    /// </summary>
    public string GetSystemInfo()
    {
        // Builds a multi-line text of the operating system, processor, memory and graphics fields;
        // OnInit stores it once as context deviceInfo.
        string info = "设备信息:\n";
        info += "操作系统: " + SystemInfo.operatingSystem + "\n";
        info += "处理器: " + SystemInfo.processorType + " (" + SystemInfo.processorCount + " 核心)\n";
        info += "系统内存: " + SystemInfo.systemMemorySize + " MB\n";
        info += "显卡设备: " + SystemInfo.graphicsDeviceName + " (" + SystemInfo.graphicsMemorySize + " MB)\n";

        return info;
    }

    void OnEchoCallback(byte[] data)
    {
        // Each reply is merged into a new message, so nothing carries over from one echo to the
        // next.
        Proto_SC_Echo echo = new Proto_SC_Echo();
        echo.MergeFrom(data);

        TimeManager.SetServerTime(echo.Time);
    }

    protected override void OnDisConnect()
    {

    }

    /// <summary>
    /// Unregisters the echo handler, stops both coroutines, destroys the timer, unhooks the client
    /// events and closes NetworkManager.Client, then drops the web state. Clearing IsClientLogin
    /// and removing the update handle stop further echoes. m_Timer and m_WebFrom are used without
    /// null checks, so OnInit must have run first.
    /// </summary>
    protected override void OnDestroy()
    {
        Unregister(LSSPROTO.LSSPROTO_ECHO_FUNC);
        m_CodeTimes = null;
        if (m_Coroutine != null)
        {
            GameManager.Launcher.StopCoroutine(m_Coroutine);
            m_Coroutine = null;
        }
        m_Timer.Destroy();
        m_Timer = null;
        if (m_Client != null)
        {
            m_Client.OnConnected -= OnConnected;
            m_Client.OnError -= OnError;
        }
        m_Client = null;
        NetworkManager.Client.Close();


        //web相关信息清除
        foreach (var pair in m_WebFrom)
        {
            pair.Value.Clear();
        }
        m_WebFrom.Clear();
        m_WebFrom = null;
        m_WebCallback = null;
        if (m_WebCoroutine != null)
        {
            GameManager.Launcher.StopCoroutine(m_WebCoroutine);
            m_WebCoroutine = null;
        }

        mDicMsgSubscriber.Clear();
        SingletonExt<EventCenter>.Instance.UpdateBeat.Remove(updateHandle);
        updateHandle = null;
        IsClientLogin = false;
    }

    private void OnError(string error)
    {
        // A failure dispatches OnDisconnect before it shows the error text. ReConnect removes this
        // handler, so reconnection attempts stay silent until a success adds it back.
        SingletonExt<EventCenter>.Instance.OnDisconnect.Dispatch();
        Manager<NotifyManager>.Instance.Tip(error);
    }

    private void OnConnected()
    {
        // Login is sent as soon as any connection succeeds, including reconnects and route
        // switches; WaitSwitchRouteReconnect then waits for IsClientLogin.
        SingletonExt<EventCenter>.Instance.OnConnect.Dispatch();
        //网络连接好后发送登陆
        Manager<LoginManager>.Instance.SendLogin(PlayerDataHolder.accountId, PlayerDataHolder.accountPwd, GameManager.curAssetVersion.assetVersion);
    }

    #region Game服务器自动重连相关

    /// <summary>
    /// Game服务器网络连接失败
    /// </summary>
    private void onGameNetConnectFail()
    {
        // Does nothing unless a reconnection round is active. Once m_ReConnectTimeOut seconds have
        // passed since m_GameDisConnectTime, the round stops and a message box opens. Its first
        // action resets the start time, sets m_ReConnectType to 0 and restarts the timer for a new
        // round; its cancel action reports false and closes loading. Example: after ReConnect at
        // realtime 100.0, attempts go on until a check at 105.0 or later.
        if (m_IsGameReConnecting)    // 如果两次网络连接失败在ReConnectTimeOut秒内
        {
            if (Time.realtimeSinceStartup - m_GameDisConnectTime >= m_ReConnectTimeOut)   // 超过5秒钟还是连不上网络
            {
                m_IsGameReConnecting = false;
                Manager<NotifyManager>.Instance.ShowMessageBox("重连失败，请重新登陆。", null, new Action(() =>
                {
                    m_GameDisConnectTime = Time.realtimeSinceStartup;
                    m_ReConnectType = 0;
                    m_Timer.ReStart();
                }), "重 试", "返 回", MessageBoxType.Confirm, () =>
                {
                    //关闭战斗
                    m_ReConnectCallback?.Invoke(false);
                    Manager<LoginManager>.Instance.CloseLoading();
                });
            }
            else
            {
                // Each attempt connects with type 1 and opens no loading view of its own. A
                // failure sets m_ReConnectType back to 0 and restarts the timer, so the next
                // OnTimeCall opens loading again and retries.
                m_CurGameReConnectCount++;
                Log.Debug($"Game网络断线重连中，第 {m_CurGameReConnectCount} 次偿试...", false);
                Connect((result) =>
                {
                    if (result != NetOperationResult.Success)
                    {
                        m_ReConnectType = 0;
                        m_Timer.ReStart();
                    }
                    else
                    {
                        // On success the OnError handler that ReConnect removed is added back,
                        // m_IsGameReConnecting is cleared so a later ReConnect is accepted, and
                        // true is reported.
                        m_Client.OnError += OnError;
                        BattleDataHolder.ReConnectFlag = true;
                        Manager<LoginManager>.Instance.CloseLoading();

                        m_IsGameReConnecting = false;
                        m_ReConnectCallback?.Invoke(true);
                    }
                }, 1, false);
            }
        }
    }

    private void OnTimeCall()
    {
        m_Timer.Stop();
        // Type 0 starts a round: it switches to type 1, sets m_IsGameReConnecting so that
        // onGameNetConnectFail acts, and opens loading with -1 before the attempt. Type 1 attempts
        // directly.
        if (m_ReConnectType == 0)
        {
            m_ReConnectType = 1;
            m_IsGameReConnecting = true;
            Manager<LoginManager>.Instance.OpenLoading(-1);
            onGameNetConnectFail();
        }
        else if (m_ReConnectType == 1)
        {
            onGameNetConnectFail();
        }
    }

    /// <summary>
    /// False between ReConnect and the first OnTimeCall of the round; true from then until success
    /// or timeout.
    /// </summary>
    public bool GetReConnectStatus()
    {
        return m_IsGameReConnecting;
    }

    /// <summary>
    /// 直接重连，关闭战斗
    /// </summary>
    public void ReConnect(Action<bool> _callback)
    {
        // Ignored while a round is running. Otherwise it resets the attempt count and removes
        // OnError, so failed attempts neither dispatch OnDisconnect nor show tips. It also records
        // the start time for the timeout and schedules the first attempt through the timer.
        if (!m_IsGameReConnecting)
        {
            m_CurGameReConnectCount = 0;
            m_Client.OnError -= OnError;
            m_GameDisConnectTime = Time.realtimeSinceStartup;
            m_ReConnectType = 0;
            m_Timer.ReStart();
            Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.RECONNECT);
            m_ReConnectCallback = _callback;
            BattleDataHolder.IsReConnectFlag = true;
        }
    }
    #endregion

    /// <summary>
    /// 注册服务器发来的消息处理
    /// </summary>
    /// <param name="type"></param>
    /// <param name="listener"></param>
    public void Register(LSSPROTO type, Action<byte[]> listener)
    {
        // Assignment replaces any earlier listener for the same id, so a second Register for that
        // id drops the first one without notice.
        mDicMsgSubscriber[type] = listener;
    }

    /// <summary>
    /// 解除注册服务器发来的消息处理
    /// </summary>
    /// <param name="type"></param>
    public void Unregister(LSSPROTO type)
    {
        if (mDicMsgSubscriber.ContainsKey(type))
        {
            mDicMsgSubscriber.Remove(type);
        }
    }

    /// <summary>
    /// 当收到服务器发来的消息触发
    /// </summary>
    private void receiveMsg(short msgId, byte[] msgData)
    {
        // Ids with no listener are dropped without notice; the short id from the client is cast
        // straight to LSSPROTO, the same way SendMessage casts the other way.
        LSSPROTO protoMessage = (LSSPROTO)msgId;
        if (mDicMsgSubscriber.TryGetValue(protoMessage, out var listener))
        {
            MsgType = protoMessage;
            listener?.Invoke(msgData);
        }
    }

    /// <summary>
    /// Merges into the given msg, or into a new T when msg is null. Under protobuf merge rules a
    /// reused instance keeps its values and has its repeated fields appended. The log line uses
    /// MsgType, which names the right message only when this is called inside a receiveMsg
    /// listener.
    /// </summary>
    public static T ReadMsg<T>(byte[] protoBytes, T msg = null) where T : class, IMessage, new()
    {
        if (msg == null)
        {
            msg = new T();
        }
        msg.MergeFrom(protoBytes);
        if (GameManager.IsMsgLog)
        {
            var messageText = msg == null ? "" : "\n" + Log.JsonPrettyFormat(msg.ToString());
            Log.Debug($"<color=#fc00ff>MSG>>>>>>接收消息：{MsgType.ToString()}</color> 消息体=={messageText} {Time.time}");
        }
        return msg;
    }

    /// <summary>
    /// 发送消息到服务器
    /// </summary>
    /// <param name="msgType"></param>
    /// <param name="msg"></param>
    public void SendMessage(LSSPROTO msgType, IMessage msg)
    {
        if (GameManager.IsMsgLog)
        {
            var messageText = msg == null ? "" : "\n" + Log.JsonPrettyFormat(msg.ToString());
            Log.Debug($"<color=#00FF18>MSG>>>>>>发送消息：{msgType.ToString()}</color> 消息体=={messageText} {Time.time}");
        }
        m_Client.SendMessageData((short)msgType, msg);
    }

    #region 切换線路

    public void SwitchRoute()
    {
        // Stopping the previous coroutine keeps only one route switch running.
        if (m_Coroutine != null)
            GameManager.Launcher.StopCoroutine(m_Coroutine);
        m_Coroutine = GameManager.Launcher.StartCoroutine(WaitSwitchRouteReconnect());
    }

    IEnumerator WaitSwitchRouteReconnect()
    {
        if(NetworkManager.Client.isConnected)//Connected 表示还在尝试连接，isConnected才是成功
        {
            yield break;
        }
        MapManager.LastMapID = -1;
        int reconnectCounter = 0;
        // A battle in progress is forced to exit, and the coroutine waits until IsInBattle is
        // false before any attempt.
        if (BattleDataHolder.IsInBattle)
        {
            Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.FORCE_EXIT);
        }
        yield return new WaitUntil(() => { return BattleDataHolder.IsInBattle == false; });
        int isconnectstatus = 0;//0-连接未回调，1-连接失败，2-连接成功
        // Up to three attempts: the counter is tested at 0, 1 and 2, and the loop stops at 3. A
        // success ends the loop before the counter moves. Each attempt waits for Connect's
        // callback; a DNS failure reports Failed at once.
        while (isconnectstatus != 2 && reconnectCounter++ < 3)
        {
            isconnectstatus = 0;
            Connect((result) =>
            {
                if (result != NetOperationResult.Success)
                {
                    isconnectstatus = 1;
                }
                else
                {
                    isconnectstatus = 2;
                }
            }, 2, true);
            yield return new WaitUntil(() => { return isconnectstatus > 0; });
        }
        // After a success it waits for login to finish; after three failures it closes loading and
        // dispatches CLEAN.
        if (isconnectstatus == 2)
        {
            yield return new WaitUntil(() => { return IsClientLogin == true; });
        }
        else
        {
            Manager<LoginManager>.Instance.CloseLoading();
            Manager<LoginManager>.Instance.OnEvent.Dispatch(LOGIN_TYPE_EVENT.CLEAN);
        }
    }

    #endregion

    #region netmanager connect

    private bool IsIPAddress(string input)
    {
        // True for any text IPAddress.TryParse accepts, IPv4 or IPv6; anything else is treated as
        // a domain name.
        return IPAddress.TryParse(input, out _);
    }

    private string GetIPAddressFromDomain(string domain)
    {
        // Dns.GetHostAddresses is synchronous, so the lookup blocks the calling thread. The first
        // address is used, and null stands for any exception or empty result.
        try
        {
            // 解析域名
            IPAddress[] addresses = Dns.GetHostAddresses(domain);

            if (addresses.Length > 0)
            {
                // 返回首个解析出的 IP 地址
                return addresses[0].ToString();
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("域名解析出错: " + ex.Message);
        }

        return null;
    }

    //0-登陆；1--重连；2-切换线路
    public void Connect(Action<NetOperationResult> callbacl = null, int type = 0, bool showLoading = true)
    {
        // Every call records its type, even when DNS fails.
        ConnectType = type;
        GameServerInfo game = PlayerDataHolder.currentServerInfo;
        string ip = game.host;
        int port = game.port;
        if (!IsIPAddress(ip))
        {
            ip = GetIPAddressFromDomain(ip);
            // A failed lookup reports Failed through callbacl and returns before any loading view
            // opens or the client is touched.
            if (ip == null)
            {
                Manager<NotifyManager>.Instance.Tip("域名解析失败,请重新尝试");
                callbacl?.Invoke(NetOperationResult.Failed);
                return;
            }
        }
        // Before connecting, auth is cleared, the next echo is pushed a full interval ahead, and
        // receiveMsg becomes the client's message sink.
        Hotfix.Foundation.EncryptionManager.IsAuth = false;
        m_KeepAliveTimer = Time.time + keepAliveInterval;
        m_Client.receiveMsg = receiveMsg;
        m_Client.Connect(ip, port, (result) =>
         {
             // callbacl runs before StartSend. On failure, loading is closed only when this call
             // was asked to show it.
             callbacl?.Invoke(result);
             if (result == NetOperationResult.Success)
             {
                 NetSend.instance.StartSend();//优化加载速度，异步线程加载
             }
             else
             {
                 if (showLoading)
                 {
                     Manager<LoginManager>.Instance.CloseLoading();
                 }
             }
         });
        if (showLoading)
        {
            Manager<LoginManager>.Instance.OpenLoading();
        }
    }
    #endregion

    #region web请求相关
    private Dictionary<string, Dictionary<string, string>> m_WebFrom;
    private Action<bool, string> m_WebCallback;
    /// <summary>
    /// Last part of every request signature; see SendWeb.
    /// </summary>
    readonly string m_SignalKey = "YOUR_SIGNATURE_KEY";

    /// <summary>
    /// 获取web请求数据头部
    /// </summary>
    /// <param name="method">请求方法</param>
    /// <returns></returns>
    public Dictionary<string, Dictionary<string, string>> GetWWWFrom(string method)
    {
        // Returns the shared m_WebFrom itself, not a copy. Each call overwrites the previous
        // request's method, timestamp (UTC seconds) and randomCode and empties data, so a request
        // must be built and passed to SendWeb before the next GetWWWFrom.
        m_WebFrom["context"]["method"] = method;
        m_WebFrom["context"]["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        m_WebFrom["context"]["randomCode"] = SystemUtils.GenerateCheckCode(32);
        if (string.IsNullOrEmpty(m_WebFrom["context"]["clientIP"]))
        {
            m_WebFrom["context"]["clientIP"] = AppManager.Ip;
        }
        m_WebFrom["data"].Clear();
        return m_WebFrom;
    }
    /// <summary>
    /// Set from SendWeb's isload; when false, a successful response leaves the loading view open.
    /// </summary>
    bool m_IsCloseLoad = true;//默认关闭菊花
    private void OnWebCallback(bool flg, byte[] bytes)
    {
        if (flg)
        {
            // An empty body or empty text ends here with a tip and closed loading, and
            // m_WebCallback is not called.
            if (bytes == null || bytes.Length == 0)
            {
                Manager<NotifyManager>.Instance.Tip("请联系客服(空数据)");
                Manager<LoginManager>.Instance.CloseLoading();
                return;
            }
            var text = Encoding.UTF8.GetString(bytes);
            if (string.IsNullOrEmpty(text))
            {
                Manager<NotifyManager>.Instance.Tip("请联系客服(解析失败)");
                Manager<LoginManager>.Instance.CloseLoading();
                return;
            }

            if (GameManager.IsMsgLog)
            {
                Log.Debug($"<color=#fc00ff>Web登陆>>>>>>接收消息：{m_Method}</color> 消息体=={Log.JsonPrettyFormat(text)} {Time.time}");
            }
            // The callback gets the raw response text; loading is closed after it runs only when
            // m_IsCloseLoad is set.
            m_WebCallback?.Invoke(flg, text);
            if (m_IsCloseLoad)
            {
                Manager<LoginManager>.Instance.CloseLoading();
            }
        }
        else
        {
            // A failed request always reports (false, "") and always closes loading, whatever
            // m_IsCloseLoad says.
            m_WebCallback?.Invoke(false, "");
            Manager<LoginManager>.Instance.CloseLoading();
        }
    }

    /// <summary>
    /// 获取手机号验证码
    /// </summary>
    /// <param name="type">消息类型</param>
    /// <param name="tel">手机号</param>
    /// <param name="completeCallBack">回调</param>
    public void SendCode(MessageCode type, string tel, string uid, System.Action<bool, string> completeCallBack = null)
    {
        var from = GetWWWFrom("telCode");
        // GetCodeType turns type into the request's type string; codes it does not map send an
        // empty string.
        from["data"].Add("type", GetCodeType(type));
        from["data"].Add("phone", tel);
        from["data"].Add("uid", uid);
        Manager<LoginManager>.Instance.OpenLoading(5, "服务器连接超时");
        SendWeb(completeCallBack);
    }

    /// <summary>
    /// 跨服，存储角色删除
    /// </summary>
    /// <param name="code">验证码</param>
    /// <param name="cdkey">账号</param>
    /// <param name="pass">密码</param>
    /// <param name="completeCallBack">回调</param>
    public void SendDelRole(string code, string cdkey, string pass, System.Action<bool, string> completeCallBack)
    {
        var from = GetWWWFrom("DelRole");
        // The phone sent is PlayerDataHolder.account, not a parameter.
        from["data"].Add("phone", PlayerDataHolder.account);
        from["data"].Add("cdkey", cdkey);
        from["data"].Add("pass", pass);
        from["data"].Add("code", code);
        Manager<LoginManager>.Instance.OpenLoading(5, "服务器连接超时");
        SendWeb(completeCallBack);
    }

    /// <summary>
    /// 恢复数据，角色密码
    /// </summary>
    /// <param name="cdkey"></param>
    /// <param name="pass"></param>
    /// <param name="completeCallBack"></param>
    public void SendResRole(string cdkey, string pass, System.Action<bool, string> completeCallBack)
    {
        var from = GetWWWFrom("Restore");
        from["data"].Add("cdkey", cdkey);
        from["data"].Add("pass", pass);
        Manager<LoginManager>.Instance.OpenLoading(5, "服务器连接超时");
        SendWeb(completeCallBack);
    }

    /// <summary>
    /// 消息类型参数转换字符串
    /// </summary>
    /// <param name="rType">消息类型</param>
    private string GetCodeType(MessageCode rType)
    {
        // NONE, SecureTel, OldTel and NewTel match no case and return the empty string.
        var type = "";
        switch (rType)
        {
            case MessageCode.JSGH:
                //拒绝过户验证
                type = "jsgh";
                break;
            case MessageCode.ZYGH:
                //转移过户验证
                type = "zygh";
                break;
            case MessageCode.EJMJ:
                //二级密码验证
                type = "ejmj";
                break;
            case MessageCode.SCRW:
                //跨服验证
                type = "scrw";
                break;
            case MessageCode.FKYZ:
                //防沉迷验证
                type = "fkyz";
                break;
            case MessageCode.YZDL:
                //验证登陆
                type = "messageCodeLogin";
                break;
            case MessageCode.XGMM:
                //修改密码
                type = "changePasswd";
                break;
            case MessageCode.CJZH:
                //创建账户
                type = "createAccount";
                break;
        }
        return type;
    }

    /// <summary>
    /// 登录获取token
    /// </summary>
    /// <param name="type">请求方法</param>接口传过来
    /// <param name="phone">平台账号</param>
    /// <param name="pass">密码</param>
    /// <param name="completeCallBack">回调</param>
    public void LoginGetToken(string type, string phone, string pass, System.Action<bool, string> completeCallBack)
    {
        var from = GetWWWFrom(type);
        from["data"].Add("cdkey", phone);
        from["data"].Add("pass", pass);
        Manager<LoginManager>.Instance.OpenLoading(5, "服务器连接超时");
        SendWeb(completeCallBack);
    }

    /// <summary>
    /// 判断字符串是否是 Base64 编码
    /// </summary>
    private bool IsBase64String(string base64)
    {
        if (string.IsNullOrEmpty(base64))
        {
            return false;
        }
        // Base64 编码的字符串长度应该是 4 的倍数
        if (base64.Length % 4 != 0)
        {
            return false;
        }
        // Example: "abc" fails the length test, "ab!=" passes it but fails decoding, and "abcd"
        // passes both.
        try
        {
            // 尝试将字符串解码为字节数组
            Convert.FromBase64String(base64);
            return true;
        }
        catch (FormatException)
        {
            return false;
        }
    }

    /// <summary>
    /// 注册账户
    /// </summary>
    /// <param name="cdkey">平台账号</param>
    /// <param name="pass">密码</param>
    /// <param name="phone">手机</param>
    /// <param name="qq">qq</param>
    /// <param name="code">验证码(校验码)</param>
    /// <param name="inviteCdkey">邀请码(剪切板带过来的一定是士兵通行证)</param> 
    /// <param name="completeCallBack">回调</param>
    public void RegisterAccount(string cdkey, string pass, string phone, string qq, string code, string inviteCdkey, System.Action<bool, string> completeCallBack)
    {
        // channel_id comes from SubChannelFlag, while the context channel came from CurChanelId in
        // OnInit.
        var channelid = SDKManager.SubChannelFlag;
        var from = GetWWWFrom("reg");
        from["data"].Add("cdkey", cdkey);
        from["data"].Add("pass", pass);
        from["data"].Add("phone", phone);
        from["data"].Add("QQ", qq);
        from["data"].Add("code", code);
        from["data"].Add("inviteCdkey", inviteCdkey);
        from["data"].Add("channel_id", channelid);

        string copy = GUIUtility.systemCopyBuffer;
        // When no invite code is given and the clipboard holds Base64 text, that text replaces
        // inviteCdkey; the indexer is used because the key was already added above.
        if (string.IsNullOrEmpty(inviteCdkey) && IsBase64String(copy))
        {
            from["data"]["inviteCdkey"] = copy;
        }
        Manager<LoginManager>.Instance.OpenLoading(5, "服务器连接超时");
        SendWeb(completeCallBack);
    }

    public void ChangePassword(string cdkey, string pass, string phone, string code, System.Action<bool, string> completeCallBack)
    {
        var from = Manager<NetManager>.Instance.GetWWWFrom("changepass");
        from["data"].Add("cdkey", cdkey);
        from["data"].Add("pass", pass);
        from["data"].Add("phone", phone);
        from["data"].Add("code", code);
        Manager<LoginManager>.Instance.OpenLoading(5, "服务器连接超时");
        Manager<NetManager>.Instance.SendWeb(completeCallBack);

    }

    /// <summary>
    /// 发送web数据到服务器
    /// <param name="completeCallBack">回调</param>
    /// </summary>
    public void SendWeb(System.Action<bool, string> completeCallBack = null, bool isload = true)
    {
        // Only one web request is tracked: the callback and the loading flag are replaced here.
        m_IsCloseLoad = isload;
        m_WebCallback = completeCallBack;
        var data = "";
        // An empty data section is signed as an empty string rather than as serialized empty JSON.
        if (m_WebFrom["data"].Count > 0)
        {
            data = JsonConvert.SerializeObject(m_WebFrom["data"]);
        }
        // The signature is the MD5 of the data JSON, randomCode, timestamp and m_SignalKey joined
        // in that order. It is stored in context before the whole dictionary is serialized, so the
        // body carries it.
        var signalText = data + m_WebFrom["context"]["randomCode"] + m_WebFrom["context"]["timestamp"] + m_SignalKey;
        m_WebFrom["context"]["signature"] = ConvertUtils.Md5(signalText);
        var str = JsonConvert.SerializeObject(m_WebFrom);
        if (GameManager.IsMsgLog)
        {
            m_Method = m_WebFrom["context"]["method"];
            // The log uses a copy of data with any pass value masked, so the sent body is
            // unchanged. m_Method is only updated here, so response logs name the last method that
            // was logged.
            var logData = new Dictionary<string, string>(m_WebFrom["data"]);
            if (logData.ContainsKey("pass"))
                logData["pass"] = "******";
            var logStr = JsonConvert.SerializeObject(new Dictionary<string, Dictionary<string, string>> { { "context", m_WebFrom["context"] }, { "data", logData } });
            Log.Debug($"<color=#00FF18>Web登陆>>>>>>发送消息：{m_Method}</color> 消息体=={Log.JsonPrettyFormat(logStr)} {Time.time}");
        }
        // Any running request coroutine is stopped, so an earlier request's response is never
        // delivered.
        if (m_WebCoroutine != null)
        {
            GameManager.Launcher.StopCoroutine(m_WebCoroutine);
            m_WebCoroutine = null;
        }
        m_WebCoroutine = GameManager.Launcher.StartCoroutine(_WebRequest(GameSetting.Instance.ServerUrl, null, GlobalDefine.UTF8.GetBytes(str), OnWebCallback));
    }

    IEnumerator _WebRequest(string url, WWWForm wwwParam = null, byte[] upData = null, Action<bool, byte[]> completeCallBack = null, Action<ulong, float> progressCallBack = null)
    {
        // Requests wait here while m_PingFlag is set; then FileUtil.WebRequestBytesEx performs the
        // request and reports to OnWebCallback.
        while (m_PingFlag)
        {
            yield return null;
        }
        yield return FileUtil.WebRequestBytesEx(url, wwwParam, upData, completeCallBack, progressCallBack);
        // Clearing the field after completion lets SendWeb and OnDestroy tell whether a request is
        // still running.
        m_WebCoroutine = null;

    }
    #endregion

    #region 多手机号请求验证码相关
    /// <summary>
    /// 缓存方法+手机号对上次请求验证码的时间
    /// </summary>
    private Dictionary<string, Dictionary<MessageCode, long>> m_CodeTimes;
    private string m_Method = "";
    private Dictionary<MessageCode, string> m_Tels;
    /// <summary>
    /// 是否启用ping操作
    /// </summary>
    private bool m_PingFlag = false;
    private Coroutine m_WebCoroutine;

    /// <summary>
    /// 获取上次倒计时
    /// </summary>
    /// <param name="tel">手机</param>
    /// <param name="type">类型</param>
    public long GetTelCodeTime(string tel, MessageCode type)
    {
        // The first lookup for a phone and type stores the current UTC seconds and returns them;
        // later lookups return the stored value until SetTelCodeTime changes it.
        if (!m_CodeTimes.ContainsKey(tel))
        {
            var dic = new Dictionary<MessageCode, long>();
            var cdiff = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            dic.Add(type, cdiff);
            m_CodeTimes.Add(tel, dic);
        }
        if (!m_CodeTimes[tel].ContainsKey(type))
        {
            var cdiff = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            m_CodeTimes[tel].Add(type, cdiff);
        }
        return m_CodeTimes[tel][type];
    }

    /// <summary>
    /// 设置上次倒计时
    /// </summary>
    /// <param name="tel">手机</param>
    /// <param name="type">类型</param>
    /// <param name="time">时间</param>
    public void SetTelCodeTime(string tel, MessageCode type, long time)
    {

        if (!m_CodeTimes.ContainsKey(tel))
        {
            var dic = new Dictionary<MessageCode, long>();
            dic.Add(type, time);
            m_CodeTimes.Add(tel, dic);
        }
        else
        {
            // Indexer assignment adds or overwrites the type for a known phone; a new phone gets
            // its own inner dictionary.
            m_CodeTimes[tel][type] = time;
        }
    }
    #endregion


    #region 验证码手机号
    /// <summary>
    /// 获取手机号
    /// </summary>
    /// <param name="type">类型</param>
    public string GetTel(MessageCode type)
    {
        // An unknown type is added with an empty phone, so this never throws and returns "" until
        // SetTel stores a number.
        if (!m_Tels.ContainsKey(type))
        {
            m_Tels.Add(type, "");
        }
        return m_Tels[type];
    }

    /// <summary>
    /// 设置手机号
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="tel">手机</param> 
    public void SetTel(MessageCode type, string tel)
    {
        if (!m_Tels.ContainsKey(type))
        {
            m_Tels.Add(type, "");
        }
        m_Tels[type] = tel;
    }
    #endregion

}

/// <summary>
/// 消息类型
/// </summary>
public enum MessageCode
{
    /// <summary>
    /// 无
    /// </summary>
    NONE = 0,

    /// <summary>
    /// 安全手机号
    /// </summary>
    SecureTel,

    /// <summary>
    /// 旧手机号码
    /// </summary>
    OldTel,

    /// <summary>
    /// 新手机号码
    /// </summary>
    NewTel,

    /// <summary>
    /// 拒绝过户
    /// </summary>
    JSGH,

    /// <summary>
    /// 转移过户
    /// </summary>
    ZYGH,


    /// <summary>
    /// 二级密码
    /// </summary>
    EJMJ,

    /// <summary>
    /// 删除人物
    /// </summary>
    SCRW,

    /// <summary>
    /// 防沉迷
    /// </summary>
    FKYZ,

    /// <summary>
    /// 验证登陆
    /// </summary>
    YZDL,
    /// <summary>
    /// 修改密码
    /// </summary>
    XGMM,
    /// <summary>
    /// 创建账号
    /// </summary>
    CJZH
}


/// <summary>
/// Plain holder for message box text, button labels, confirm and cancel actions and MessageBoxType;
/// it has no behavior.
/// </summary>
public class MessageBoxData
{
    //内容标题
    public string title;
    //内容区域
    public string msg;
    //确认按钮
    public string submitname;
    //取消按钮
    public string cancelname;
    //点击确认回调
    public Action _callback;
    //点击取消回调
    public Action _cancelcallback;
    //按钮类型
    public MessageBoxType type;
}

/// <summary>
/// Plain holder for a verification prompt; type uses the same MessageCode values that GetCodeType
/// maps to request strings.
/// </summary>
public class VerificationMessageData
{
    //文案内容
    public string msgContent;
    //窗口标题
    public string winTitle;
    //确认按钮文案
    public string txtBtnSubmit;
    //取消按钮文案
    public string txtBtnCancel;
    //回调
    public Action<string> _callback;
    //验证码类型
    public MessageCode type;
    //uid
    public string m_Uid;
}
