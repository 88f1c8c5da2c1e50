/*
 * Runs a customer-support chat client that uses a WebSocket for chat traffic and a one-at-a-time
 * HTTP queue for uploads. ParseEventFromJson reads the "event" name from each raw socket message
 * and deserializes the message into a typed response. HandleMessage then acts on that event: it
 * updates the agent list, the per-agent chat buffers and the red dots, and raises OnEvent so the
 * UI refreshes. Login is sent when the socket opens in game mode, or on a BACK game entry while
 * not logged in, and login_success opens the HTTP queue. Image messages are downloaded in turn
 * into a cache folder and turned into sprites held in SpriteCache.
 */
using System;
using System.IO;
using UnityEngine;
using SQLite;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Hotfix.Core;
using Newtonsoft.Json;
using Customer;
using System.Collections.Concurrent;

public class SupportManager : Manager<SupportManager>
{
    /// <summary>
    /// Pending HTTP requests. SendHttpMsg takes one at a time and only while m_IsSendFlag is true.
    /// </summary>
    private ConcurrentQueue<HttpMsg> messageHttpQueue;
    /// <summary>
    /// Gate for the HTTP queue. It is true when login has succeeded and no request is in flight,
    /// and it is set false when a request starts. Without it, several requests could run at once
    /// and MsgType would no longer match the response being handled.
    /// </summary>
    private bool m_IsSendFlag = false;
    /// <summary>
    /// URI path of the HTTP request in flight. OnCompleteCallBack routes the response by it, which
    /// is why requests are sent strictly one after another.
    /// </summary>
    private string MsgType;
    /// <summary>
    /// Default base for HTTP requests. OnInit replaces it with the "supportUrl" config value when
    /// that value is not null.
    /// </summary>
    private string m_HomeUrl = "https://work.support.example/";
    private string m_WsUrl = "wss://work.support.example:2084";
    private WebSocketClient m_WebClient;
    public int SelectIndex = 2;
    /// <summary>
    /// Agent list from the latest kbs_list event. Its positions are the indexes stored in
    /// m_SelectIndexByServerId and used as keys of m_RedDotDict.
    /// </summary>
    public List<KbsData> CustomerServiceList;
    /// <summary>
    /// Agent id of the conversation the UI has open. It decides between a red dot and a read
    /// receipt, which buffer GetChatDatas returns, and which buffer history is cleared and merged
    /// into.
    /// </summary>
    public string m_NowChatCustomId = "";
    /// <summary>
    /// Maps an agent id string to its index in CustomerServiceList. It is rebuilt from scratch on
    /// every kbs_list event.
    /// </summary>
    private Dictionary<string, int> m_SelectIndexByServerId;
    public uint MessageId;
    /// <summary>
    /// Keyed by agent index. An entry is set true when a message arrives from an agent whose
    /// conversation is not open.
    /// </summary>
    public Dictionary<int, bool> m_RedDotDict;
    public bool IsSend { get { return CustomerServiceList != null && CustomerServiceList.Count > 0; } }
    public MEvent<GMCHAT_EVENT, object> OnEvent;
    private MEventHandle m_MeventGame;
    private SQLiteConnection m_CustomConnection;
    /// <summary>
    /// One CircularBuffer per agent id, each created with capacity m_ChatMaxCount by SaveChat or
    /// replaced by MixNowAndOld.
    /// </summary>
    private Dictionary<string, CircularBuffer<CustomChat>> m_ChatList;
    /// <summary>
    /// Outgoing chats keyed by generated message id, kept until the server's send_message echo or
    /// the upload response matches them. The same object also sits in the chat buffer, so edits
    /// made through the pool show up in the UI.
    /// </summary>
    private Dictionary<string, CustomChat> m_SendPool;
    /// <summary>
    /// Buffer capacity, and also the limit at which CheckRecord stops history loading for the open
    /// conversation.
    /// </summary>
    private readonly int m_ChatMaxCount = 500;
    private readonly string m_DBPath = FileUtil.TempPath + "/CustomChat3.db";

    /// <summary>
    /// Folder for downloaded images. IsInImageFolder checks that every local path built from a URL
    /// still resolves inside it.
    /// </summary>
    public readonly string m_ImagePath = FileUtil.TempPath + "DownloadIamge/";
    private Queue<string> m_DownloadImageQueue;
    /// <summary>
    /// File name of the image download in progress. An empty value means the download chain is
    /// idle, and TryDownloadImg starts it only in that case.
    /// </summary>
    private string m_DownloadImgName = "";
    /// <summary>
    /// Chats waiting for their image, keyed by the Content string given to TryDownloadImg. The key
    /// also keeps the same content from being queued twice.
    /// </summary>
    private Dictionary<string, CustomChat> m_DownLoadingChat;
    /// <summary>
    /// Last typing state sent for each session id. SendInputStatus uses it to skip sending the same
    /// state twice in a row.
    /// </summary>
    private Dictionary<string, bool> m_InputStatus;
    /// <summary>
    /// Current session id, set by open_session. While it is empty, SendReadMessage and
    /// SendInputStatus send nothing.
    /// </summary>
    private string m_SessionId = "";
    /// <summary>
    /// Paging state. Index 0 holds the last history page loaded, and index 1 is 1 when the server
    /// reported another page after it.
    /// </summary>
    private int[] m_HistoryIsEnd = new int[2];
    /// <summary>
    /// Handle of the pending 0.05 second HTTP retry timer, or 0 when there is none.
    /// </summary>
    private int m_TimeId = 0;
    /// <summary>
    /// User id taken from login_success. It is sent as the chat token and stored as PlayerAcount on
    /// chats the user sends.
    /// </summary>
    private int m_Id;

    /// <summary>
    /// One queued HTTP request. The param value is appended directly after uriPath when the URL is
    /// built.
    /// </summary>
    public struct HttpMsg
    {
        public string uriPath;
        public WWWForm msg;
        public Dictionary<string, string> header;
        public byte[] updata;
        public string param;
    }

    /// <summary>
    /// Set true when login is sent, before any reply, so repeated BACK events do not send it again.
    /// OnDisconnection clears it.
    /// </summary>
    private bool m_IsLogin = false;
    /// <summary>
    /// True while a loadSession request is pending. ProcessHistroyChat ignores load_session replies
    /// when it is false.
    /// </summary>
    public bool m_LoadIngHistory = false;
    /// <summary>
    /// Sprites keyed by local file path. Their textures are destroyed explicitly when an entry is
    /// replaced or when the manager is destroyed.
    /// </summary>
    public Dictionary<string, Sprite> SpriteCache;

    /// <summary>
    /// Sets up all collections and state, then connects at once. Config values override the default
    /// URLs only when they are not null.
    /// </summary>
    protected override void OnInit()
    {
        // Cleared so the first socket message is never dropped as a duplicate of an earlier one.
        m_JsonBack = "";
        m_InputStatus = new Dictionary<string, bool>();
        messageHttpQueue = new ConcurrentQueue<HttpMsg>();
        m_HomeUrl = CustomGameConfig.Instance.getConfig("supportUrl") ?? m_HomeUrl;
        m_WsUrl = CustomGameConfig.Instance.getConfig("supportWsUrl") ?? m_WsUrl;
        m_WebClient = new WebSocketClient();
        // ParseEventFromJson returns an (event, object) pair that matches the parameter list of
        // HandleMessage.
        m_WebClient.Init(new Uri(m_WsUrl), HandleMessage, OnDisconnection, ParseEventFromJson);
        m_WebClient.Connect();

        m_SelectIndexByServerId = new Dictionary<string, int>();
        m_ChatList = new Dictionary<string, CircularBuffer<CustomChat>>();
        m_SendPool = new Dictionary<string, CustomChat>();
        m_RedDotDict = new Dictionary<int, bool>();
        m_DownloadImageQueue = new Queue<string>();
        m_DownLoadingChat = new Dictionary<string, CustomChat>();
        OnEvent = MEvent<GMCHAT_EVENT, object>.Create();

        // Created ahead of time so that FileUtil.SaveFile in OnGetIamgeComplete writes into an
        // existing folder.
        if (!Directory.Exists(m_ImagePath))
        {
            Directory.CreateDirectory(m_ImagePath);
        }
        // The returned handle is kept because OnDestroy needs it to unsubscribe.
        m_MeventGame = SingletonExt<EventCenter>.Instance.EnrerGame.Add(OnEventCallback);
        SpriteCache = new Dictionary<string, Sprite>();

    }

    protected override void OnDisConnect()
    {
        
    }

    /// <summary>
    /// Releases everything OnInit created and resets the paging and loading state, so a later
    /// OnInit starts clean.
    /// </summary>
    protected override void OnDestroy()
    {
        SingletonExt<EventCenter>.Instance.EnrerGame.Remove(m_MeventGame);
        m_JsonBack = "";
        m_InputStatus.Clear();
        m_InputStatus = null;
        messageHttpQueue.Clear();
        messageHttpQueue = null;
        m_WebClient.Destroy();
        m_WebClient = null;
        m_IsSendFlag = false;
        m_SelectIndexByServerId.Clear();
        m_SelectIndexByServerId = null;
        OnEvent.Destroy();
        OnEvent = null;

        foreach (var item in m_ChatList)
        {
            item.Value.Clear();
        }
        m_ChatList.Clear();
        m_ChatList = null;
        m_CustomConnection?.Dispose();
        m_CustomConnection = null;
        m_SendPool.Clear();
        m_SendPool = null;
        m_RedDotDict.Clear();
        m_RedDotDict = null;
        m_DownloadImageQueue.Clear();
        m_DownloadImageQueue = null;
        m_DownLoadingChat.Clear();
        m_DownLoadingChat = null;
        // Kills the retry timer so DelayCallback does not run after the queue has been set to
        // null.
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
        }
        m_TimeId = 0;
        m_HistoryIsEnd = new int[2];
        m_LoadIngHistory = false;
        // Textures made in OnReadSprite are Unity objects, so clearing the dictionary alone would
        // not free them.
        foreach (var item in SpriteCache)
        {
            if (item.Value.texture != null)
            {
                UnityEngine.Object.Destroy(item.Value.texture);
            }
        }
        SpriteCache.Clear();
        SpriteCache = null;
    }
    /// <summary>
    /// Only a BACK entry triggers login, and only when no login has been sent since the last
    /// disconnect.
    /// </summary>
    private void OnEventCallback(ENRER_GAME_TYPE type)
    {
        if (type == ENRER_GAME_TYPE.BACK && !m_IsLogin)
        {
            SendLogin();
        }
    }

    /// <summary>
    /// Raw text of the last socket message. An identical message that follows it is parsed to ("",
    /// null).
    /// </summary>
    private string m_JsonBack;
    /// <summary>
    /// Finds the event name by plain text search, then deserializes the whole message into the
    /// response type for that event. An unknown event returns its name with a null object.
    /// </summary>
    private (string _event, object rootObject) ParseEventFromJson(string msg)//解析
    {
        if (m_JsonBack == msg)
        {
            return ("", null);
        }

        m_JsonBack = msg;

        object rootObject = null;
        string _event = "";

        int eventIndex = msg.IndexOf("\"event\":");
        if (eventIndex != -1)
        {
            // The offset 8 skips the eight characters of "event": and the next quote opens the
            // value. For example, {"event":"kbs_list",...} yields startIndex just after that quote
            // and endIndex at the closing quote, giving kbs_list.
            int startIndex = msg.IndexOf("\"", eventIndex + 8) + 1;
            int endIndex = msg.IndexOf("\"", startIndex);
            _event = msg.Substring(startIndex, endIndex - startIndex);//解析到事件的类型

            switch (_event)
            {
                case "open":
                    rootObject = JsonConvert.DeserializeObject<OpenResponse>(msg);
                    break;
                case "login_success":
                    rootObject = JsonConvert.DeserializeObject<LoginResponse>(msg);
                    break;
                case "kbs_list":
                    rootObject = JsonConvert.DeserializeObject<KbsListResponse>(msg);
                    break;
                case "show_msg":
                    rootObject = JsonConvert.DeserializeObject<ShowMessageResponse>(msg);
                    break;
                case "open_session":
                    rootObject = JsonConvert.DeserializeObject<OpenSessionResponse>(msg);
                    break;
                case "send_message":
                    rootObject = JsonConvert.DeserializeObject<SendMessageResponse>(msg);
                    break;
                case "new_message":
                    rootObject = JsonConvert.DeserializeObject<NewMessageResponse>(msg);
                    break;
                case "read_message":
                    rootObject = JsonConvert.DeserializeObject<ReadMessageResponse>(msg);
                    break;
                case "input_status":
                    rootObject = JsonConvert.DeserializeObject<InputStatusResponse>(msg);
                    break;
                case "load_session":
                    rootObject = JsonConvert.DeserializeObject<LoadSessionResponse>(msg);
                    break;
                case "update_status":
                    rootObject = JsonConvert.DeserializeObject<UpdateStatusRequest>(msg);
                    break;
                default:
                    break;
            }
        }
        return (_event, rootObject);
    }

    /// <summary>
    /// Clearing the flag lets the next socket open, or BACK event, send login again.
    /// </summary>
    private void OnDisconnection()
    {
        m_IsLogin = false;
    }

    #region HTTP消息处理
    /// <summary>
    /// Adds a request to the queue and tries to send it at once. If a request is in flight or login
    /// has not succeeded, it waits for the next send attempt. Requests with a null form, such as
    /// image uploads, are not logged.
    /// </summary>
    private void QueueHttpMessage(string uriPath, WWWForm msg, Dictionary<string, string> headers = null, byte[] updata = null, string param = "")
    {
        HttpMsg msgHttp = new HttpMsg();
        msgHttp.msg = msg;
        msgHttp.uriPath = uriPath;
        msgHttp.header = headers;
        msgHttp.updata = updata;
        msgHttp.param = param;
        messageHttpQueue.Enqueue(msgHttp);
        if (GameManager.IsMsgLog && msg != null)
        {
            Log.Debug($"<color=#00FF18>客服聊天>>>>>>发送消息：{uriPath}</color> 消息体=={Log.JsonPrettyFormat(ConvertUtils.WWWFormToJson(msg))} {Time.time}", false);
        }
        SendHttpMsg();
    }
    /// <summary>
    /// Sends only when the gate is open, the socket is active and the queue has an item. The URL is
    /// m_HomeUrl followed by uriPath and then param, for example the base plus
    /// addons/fastim/index/uploadimg with an empty param.
    /// </summary>
    private void SendHttpMsg()
    {
        if (m_IsSendFlag && m_WebClient.IsActive() && messageHttpQueue.TryDequeue(out HttpMsg sendMsgHttp))
        {
            // The gate is closed before the request starts, so calls made while it runs leave
            // their items queued.
            m_IsSendFlag = false;
            MsgType = sendMsgHttp.uriPath;
            FileUtil.WebRequestBytes(m_HomeUrl + sendMsgHttp.uriPath + sendMsgHttp.param, sendMsgHttp.msg, sendMsgHttp.updata, OnCompleteCallBack, null, sendMsgHttp.header);
        }
    }

    /// <summary>
    /// A failed request or an empty body skips parsing but still reopens the gate, so one failure
    /// does not stall the queue. The next queued request is sent after a 0.05 second delay.
    /// </summary>
    private void OnCompleteCallBack(bool status, byte[] bytes)
    {
        if (status && bytes != null && bytes.Length > 0)
        {
            var response = ConvertUtils.ParseJson(Encoding.UTF8.GetString(bytes));
            if (GameManager.IsMsgLog)
            {
                var settings = new Newtonsoft.Json.JsonSerializerSettings();
                settings.StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.Default;
                settings.Formatting = Newtonsoft.Json.Formatting.Indented;
                Log.Debug($"<color=#fc00ff>客服聊天>>>>>>接收消息：{MsgType}</color> 消息体=={Newtonsoft.Json.JsonConvert.SerializeObject(response, settings)} {Time.time}", false);
            }

            // Responses are routed by the path of the request that produced them, which MsgType
            // holds.
            switch (MsgType)
            {
                case "addons/fastim/index/uploadimg":
                    HandleUploadResponse(response as Dictionary<string, object>);
                    break;
                case "admin/event/uploadfile":
                    HandleUploadFileResponse(response as Dictionary<string, object>);
                    break;
            }
        }
        m_IsSendFlag = true;

        m_TimeId = Timer.AddTimeInvoke(0.05f, DelayCallback);
    }
    /// <summary>
    /// Runs once: it clears its own timer handle and then tries the next queued request.
    /// </summary>
    private void DelayCallback()
    {
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        SendHttpMsg();
    }
    #endregion

    #region 客服聊天消息处理
    /// <summary>
    /// Turns the server's emoji img tags into TextMeshPro sprite tags. For example, an img tag
    /// carrying data-code="[sprite=12]" becomes &lt;sprite=12&gt;. The lazy match stays inside the
    /// data-code value, and img tags without sprite= are left for ExtractSrc.
    /// </summary>
    public string ConvertToSprite(string input)
    {
        string pattern = @"<img[^>]*data-code="".*?sprite=(\d+).*?""[^>]*?>";
        return Regex.Replace(input, pattern, match =>
        {
            string value = match.Groups[1].Value; // 提取出的数字
            return $"<sprite={value}>";
        });
    }
    /// <summary>
    /// Inverse of ConvertToSprite. For example, &lt;sprite=12&gt; becomes an img tag for
    /// emoji/12.png with data-code="[sprite=12]", so ConvertToSprite maps it back when the message
    /// returns in history.
    /// </summary>
    private string ConvertToHtml(string input)
    {
        string pattern = @"<sprite=(\d+)>";
        return Regex.Replace(input, pattern, "<img src=\"/assets/addons/fastim/img/emoji/$1.png\" title=\"$1\" class=\"emoji\" draggable=\"false\" data-code=\"[sprite=$1]\">");
    }
    /// <summary>
    /// Applies each parsed socket event to local state and tells the UI through OnEvent. Events
    /// with no case here are ignored.
    /// </summary>
    private void HandleMessage(string _event, object rootObject)
    {
        if (GameManager.IsMsgLog)
        {
            var settings = new Newtonsoft.Json.JsonSerializerSettings();
            settings.StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.Default;
            settings.Formatting = Newtonsoft.Json.Formatting.Indented;
            Log.Debug($"<color=#fc00ff>客服聊天>>>>>>接收消息：{_event}</color> 消息体=={Newtonsoft.Json.JsonConvert.SerializeObject(rootObject, settings)} {Time.time}", false);
        }
        
        switch (_event)
        {
            case "open":
                // In other game types, login waits for the BACK entry event in OnEventCallback.
                if (PlayerDataHolder.GameType == GAME_TYPE.GAME)
                {
                    SendLogin();
                }
                break;
            case "login_success":
                var loginResponse =rootObject as LoginResponse;
                m_Id = loginResponse.Data.Id;
                m_IsLogin = true;
                // Login success opens the HTTP gate and asks the server for agent distribution.
                m_IsSendFlag = true;
                SendCustomer();
                break;
            case "kbs_list":
                var message = rootObject as KbsListResponse;
                HandleListResponse(message);
                break;
            case "show_msg":
                var smessage = rootObject as ShowMessageResponse;
                Manager<NotifyManager>.Instance.Tip(smessage.Data, false);
                break;
            case "open_session":
                var osMessage = rootObject as OpenSessionResponse;
                // m_NowChatCustomId must already name the agent being opened, because CleanRecord
                // and the history merge both key on it. Clearing the buffer before requesting page
                // 1 keeps older lines out of the merge, and paging restarts at 0.
                m_SessionId = osMessage.Data.SessionInfo.Id.ToString();
                SendReadMessage();
                CleanRecord();
                m_HistoryIsEnd[0] = 0;
                m_HistoryIsEnd[1] = 0;
                GetChatHistory(1);
                break;
            case "send_message":
                var selfResponse = rootObject as SendMessageResponse;
                HandleSelfChatResponse(selfResponse);
                break;
            case "new_message":
                var msgResponse = rootObject as NewMessageResponse;
                HandleChatResponse(msgResponse);
                break;
            case "read_message":
                var responseData = rootObject as ReadMessageResponse;
                // Every stored chat in the target's buffer is marked read, but the UI refreshes
                // only when that conversation is open.
                string target = responseData.Data.ToId.ToString();
                if (m_ChatList.ContainsKey(target))
                {
                    var list = m_ChatList[target];
                    for (int i = 0; i < list.Count; i++)
                    {
                        var temp = list.Get(i);
                        if (temp != null)
                            temp.isLook = 1;
                    }
                }
                if (m_NowChatCustomId == target)
                {
                    OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, null);
                }
                break;
            case "input_status":
                var inputResponse = rootObject as InputStatusResponse;
                if (m_NowChatCustomId == inputResponse.Data.FormId.ToString())
                {
                    // A status of "end" means typing stopped, and any other value means typing.
                    OnEvent.Dispatch(GMCHAT_EVENT.INPUT_MESSAGE, inputResponse.Data.Status.ToString() == "end" ? false : true);
                }
                break;
            case "load_session":
                var sessionResponse = rootObject as LoadSessionResponse;
                // The loading indicator is turned off even when ProcessHistroyChat ignores the
                // reply.
                ProcessHistroyChat(sessionResponse.Data);
                OnEvent.Dispatch(GMCHAT_EVENT.LOADING, false);
                break;
            case "update_status":
                var statusResponse = rootObject as UpdateStatusRequest;
                string uid = statusResponse.Data.UserId.ToString();
                // Status changes for agents missing from the current list are dropped.
                if (m_SelectIndexByServerId.ContainsKey(uid))
                {
                    CustomerServiceList[m_SelectIndexByServerId[uid]].Status = statusResponse.Data.Status;
                    OnEvent.Dispatch(GMCHAT_EVENT.STATUS, m_SelectIndexByServerId[uid]);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Replaces the agent list and rebuilds the id-to-index map. Ids must be unique, because
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    private void HandleListResponse(KbsListResponse info)
    {
        CustomerServiceList = info.Data;
        m_SelectIndexByServerId.Clear();
        for (int i = 0; i < CustomerServiceList.Count; i++)
        {
            var index = CustomerServiceList[i];
            m_SelectIndexByServerId.Add(index.Id.ToString(), i);
        }
        OnEvent.Dispatch(GMCHAT_EVENT.REFRESH_CUSTOM, null);
    }

    /// <summary>
    /// Handles the server's echo of a message this client sent. It finds the pooled chat by message
    /// id, stamps it with the server's creation time and removes it from the pool. Only text chats
    /// (MsgType 0) refresh the UI here, and unknown ids are ignored.
    /// </summary>
    private void HandleSelfChatResponse(SendMessageResponse response)
    {
        string messageid = response.Data.MessageId;
        if (m_SendPool.ContainsKey(messageid))
        {
            var pool = m_SendPool[messageid];
            pool.SendTime = response.Data.CreateTime.ToString();
            m_SendPool.Remove(messageid);
            if (pool.MsgType == 0)
            {
                OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, null);
            }
        }
    }
    /// <summary>
    /// Returns the src value of the first img tag, or an empty string when there is none. For
    /// example, &lt;img src="/a/b.png" class="x"&gt; gives /a/b.png.
    /// </summary>
    public string ExtractSrc(string input)
    {
        string pattern = @"<img[^>]*src=""([^""]+)""[^>]*>";
        Match match = Regex.Match(input, pattern);
        if (match.Success)
        {
            return match.Groups[1].Value; // 提取匹配的URL
        }
        return string.Empty;
    }

    /// <summary>
    /// Stores an incoming agent message. The sender id must be in m_SelectIndexByServerId, because
    /// the indexer throws for an unknown key.
    /// </summary>
    private void HandleChatResponse(NewMessageResponse response)
    {
        var data = response.Data.MessageData;
        int index = m_SelectIndexByServerId[data.SenderId.ToString()];
        string contentSrc = data.Message;
        int isImg = 0;
        // For "default", emoji tags are converted first, and any remaining img tag makes this an
        // image chat whose Content is the URL. For "image", the message itself is the URL. Any
        // other type is stored as text.
        switch (data.Type)
        {
            case "default":
                contentSrc = ConvertToSprite(contentSrc);//表情textmeshpro
                string resourcesSrc = ExtractSrc(contentSrc);
                if (!string.IsNullOrEmpty(resourcesSrc))
                {
                    isImg = 1;
                    contentSrc = resourcesSrc;
                    // The URL is only queued here, and it is downloaded when the chain next runs
                    // through TryDownloadImg or after a completed download.
                    m_DownloadImageQueue.Enqueue(resourcesSrc);
                }
                else
                {
                    isImg = 0;
                }
                break;
            case "image":
                isImg = 1;
                m_DownloadImageQueue.Enqueue(contentSrc);
                break;
        }
        // Sender is 0 for the agent, 1 for this user, and 2 for the date headers added by
        // ProcessHistroyChat.
        CustomChat chat = new CustomChat()
        {
            PlayerAcount = data.RecipientId.ToString(),
            CustomID = data.SenderId.ToString(),
            Sender = 0,
            Content = contentSrc, // ,显示的是富文本textmeshpro 简易网页浏览器htmlview
            SendTime = data.CreateTime.ToString(),
            MsgType = isImg//1表示图片消息
        };
        SaveChat(chat);
        // A message from a conversation that is not open sets a red dot. A message for the open
        // one is marked read and shown at once.
        if (m_NowChatCustomId != data.SenderId.ToString())
        {

            m_RedDotDict[index] = true;
            OnEvent.Dispatch(GMCHAT_EVENT.RED_DOT, null);
        }
        else
        {

            SendReadMessage();
            OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, null);
            
        }

        AudioUtil.Instance.PlaySE(472);
        // The text tip appears only when the chat panel is not open.
        if (UIManager.GetUIPanel<GMChatPanel>().eUIState != EUIState.OPEN)
        {
            Manager<NotifyManager>.Instance.Tip("您收到一条新的客服消息", true);
        }
    }

    /// <summary>
    /// A code of "1" means the upload succeeded. The data id is the message id SendImage put in the
    /// form, and it finds the placeholder chat. The chat becomes an image with the full URL, its
    /// download starts, and the image is then sent over the socket under the same id so the
    /// send_message echo matches.
    /// </summary>
    private void HandleUploadResponse(Dictionary<string, object> response)
    {
        if (response["code"].ToString() == "1")
        {
            var photoData = response["data"] as Dictionary<string, object>;
            string fullUrl = photoData["fullurl"].ToString();

            // A URL with no file name could not be cached locally, so the placeholder is left as
            // it is.
            if (string.IsNullOrEmpty(FileUtil.GetFileName(fullUrl)))
            {
                //文件全路径为空名字
                return;
            }
            string messageId = photoData["id"].ToString();
            if (m_SendPool.ContainsKey(messageId))
            {
                var pool = m_SendPool[messageId];
                pool.MsgType = 1;
                pool.Content = fullUrl;
                TryDownloadImg(pool);
                //缓存
                var msgData = new Dictionary<string, object>();
                msgData.Add("identity", "imuser"); // 人工客服
                msgData.Add("message", fullUrl); // 消息内容
                msgData.Add("message_id", messageId); // 消息ID
                msgData.Add("session_id", photoData["session_id"]); // 会话ID
                Dictionary<string, object> tokens = new Dictionary<string, object>();
                tokens.Add("im_tourists_token", m_Id.ToString());
                msgData.Add("tokens", tokens); // 聊天token
                msgData.Add("client", "1");
                msgData.Add("type", "image");

                m_WebClient.QueueMessage("Message", "sendMessage", msgData);
                OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, null);
                // Resets the local typing state to false, the same as SendMessage does.
                if (!m_InputStatus.ContainsKey(m_SessionId))
                {
                    m_InputStatus.Add(m_SessionId, false);
                }
                m_InputStatus[m_SessionId] = false;
            }
        }
    }
    /// <summary>
    /// Takes one URL from the queue and works out its local path. A path that resolves outside the
    /// image folder counts as a failed download. A file already on disk is loaded directly.
    /// Otherwise a web load starts and OnGetIamgeComplete continues the chain. Cases finished
    /// without waiting call DownloadImage again until the queue is empty.
    /// </summary>
    private void DownloadImage()
    {
        if (m_DownloadImageQueue.TryDequeue(out string dUrl))
        {
            string fileName = FileUtil.GetFileName(dUrl);
            string localFile = Path.Combine(m_ImagePath, fileName);
            // Reached when the file name taken from the URL, for example one with ".." segments,
            // points outside the cache folder.
            if (!IsInImageFolder(localFile))
            {
                m_DownloadImgName = fileName;
                DownloadImageSuccess(false);
                OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, null);
                m_DownloadImgName = "";
                if (m_DownloadImageQueue.Count > 0)
                {
                    DownloadImage();
                }
                return;
            }
            //已经有文件缓存了不需要再重复下载
            if (File.Exists(localFile))
            {
                byte[] bytes = File.ReadAllBytes(localFile);
                OnReadSprite(localFile,bytes);
                DownloadImageSuccess(true);
                OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, null);
                m_DownloadImgName = "";
                if (m_DownloadImageQueue.Count > 0)
                {
                    DownloadImage();
                }
            }
            else
            {
                m_DownloadImgName = FileUtil.GetFileName(dUrl);
                FileUtil.WebLoadFile(dUrl, OnGetIamgeComplete);
            }
        }
    }
    /// <summary>
    /// Compares resolved full paths. The base path gets a trailing separator so that a sibling
    /// folder whose name only starts with the same text does not pass. The comparison is ordinal,
    /// so letter case must match exactly.
    /// </summary>
    private bool IsInImageFolder(string path)
    {
        string baseDir = Path.GetFullPath(m_ImagePath);
        if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            baseDir += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.Ordinal);
    }
    /// <summary>
    /// LoadImage resizes the 1x1 placeholder texture to the decoded image's size. The sprite covers
    /// the whole texture with a centre pivot. When the path already has a sprite, the old texture
    /// is destroyed before the entry is replaced.
    /// </summary>
    private void OnReadSprite(string path, byte[] bytes)
    {
        Texture2D texture = new Texture2D(1, 1);
        ImageConversion.LoadImage(texture, bytes);
        texture.Apply();
        var sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        if (!SpriteCache.ContainsKey(path))
        {
            SpriteCache.Add(path, sp);
        }
        else
        {
            UnityEngine.Object.Destroy(SpriteCache[path].texture);
            SpriteCache[path] = sp;
        }
    }
    /// <summary>
    /// Null bytes mean the download failed. On success, the file is saved inside the cache folder
    /// and turned into a sprite. Either way the UI refreshes, the chain becomes idle, and the next
    /// queued URL starts.
    /// </summary>
    private void OnGetIamgeComplete(byte[] bytes)
    {
        //下载成功
        if (bytes != null)
        {
            string fileFullPath = Path.Combine(m_ImagePath, m_DownloadImgName);
            if (IsInImageFolder(fileFullPath))
            {
                FileUtil.SaveFile(fileFullPath, bytes);
                OnReadSprite(fileFullPath, bytes);
                DownloadImageSuccess(true);
            }
            else
            {
                DownloadImageSuccess(false);
            }
        }
        else
        {
            DownloadImageSuccess(false);
        }
        OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, null);
        m_DownloadImgName = "";
        if (m_DownloadImageQueue.Count > 0)
        {
            DownloadImage();
        }
    }

    /// <summary>
    /// On failure, the tracked chat whose key equals the current download name has its Content
    /// emptied. In every case, the tracking entry under that name is removed.
    /// </summary>
    private void DownloadImageSuccess(bool success)
    {
        if (!success && m_DownLoadingChat.TryGetValue(m_DownloadImgName, out var chat))
        {
            chat.Content = "";
        }
        m_DownLoadingChat.Remove(m_DownloadImgName);
    }
    /// <summary>
    /// Content doubles as the download URL. The same URL is queued only once while it is pending,
    /// and the chain starts only when no download is running.
    /// </summary>
    public void TryDownloadImg(CustomChat chat)
    {
        if (!m_DownLoadingChat.ContainsKey(chat.Content))
        {
            m_DownLoadingChat.Add(chat.Content, chat);
            m_DownloadImageQueue.Enqueue(chat.Content);
            if (string.IsNullOrEmpty(m_DownloadImgName))
            {
                DownloadImage();
            }
        }
    }

    private void HandleUploadFileResponse(Dictionary<string, object> response)
    {

    }


    /// <summary>
    /// Joins the millisecond timestamp, the session id and a random number from 0 to 9999 with no
    /// separator. For example, with session 42 and random 7, the digits 427 follow the timestamp.
    /// </summary>
    public string GenerateMessageId()
    {
        long timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); // 当前时间戳
        int randomNum = new System.Random().Next(0, 10000); // 生成一个随机数
        return $"{timestamp}{m_SessionId}{randomNum}";
    }

    /// <summary>
    /// Sends the text as HTML with emoji images, while the local chat keeps the sprite-tag form for
    /// TextMeshPro. The chat is pooled under its message id until the send_message echo supplies
    /// its SendTime.
    /// </summary>
    public void SendMessage(string content)
    {
        var msgData = new Dictionary<string, object>();
        string messageId = GenerateMessageId();
        msgData.Add("identity", "imuser"); // 人工客服
        msgData.Add("message", ConvertToHtml(content)); // 消息内容
        msgData.Add("message_id", messageId); // 消息ID
        msgData.Add("session_id", m_SessionId); // 会话ID
        Dictionary<string, object> tokens = new Dictionary<string, object>();
        tokens.Add("im_tourists_token", m_Id.ToString());
        msgData.Add("tokens", tokens); // 聊天token
        msgData.Add("client", "1");
        msgData.Add("type", "default");

        m_WebClient.QueueMessage("Message", "sendMessage", msgData);
        //本地对话框显示
        CustomChat chat = new CustomChat()
        {
            PlayerAcount = m_Id.ToString(),
            CustomID = m_NowChatCustomId,
            Sender = 1,
            Content = content, // ,显示的是富文本textmeshpro 简易网页浏览器htmlview
            MsgType = 0//1表示图片消息
        };
        m_SendPool[messageId] = chat;
        SaveChat(chat);
        OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, null);
        // The local typing state is set to false here, but no end-typing notice is sent.
        if (!m_InputStatus.ContainsKey(m_SessionId))
        {
            m_InputStatus.Add(m_SessionId, false);
        }
        m_InputStatus[m_SessionId] = false;
    }
    /// <summary>
    /// Sends a typing notice only when the state changes. true goes under the key session_id and
    /// false under end_input_session_id. For example, calls with true, true, false send two
    /// notices.
    /// </summary>
    public void SendInputStatus(bool status)
    {
        if (!string.IsNullOrEmpty(m_SessionId))
        {
            var msgData = new Dictionary<string, object>();
            var key = "session_id";
            if (status)
            {
                if (!m_InputStatus.ContainsKey(m_SessionId))
                {
                    m_InputStatus.Add(m_SessionId, false);
                }
                else
                {
                    if (m_InputStatus[m_SessionId] == true)
                    {
                        return;
                    }
                }
                m_InputStatus[m_SessionId] = true;
            }
            else
            {
                if (!m_InputStatus.ContainsKey(m_SessionId))
                {
                    m_InputStatus.Add(m_SessionId, false);
                }
                else
                {
                    if (m_InputStatus[m_SessionId] == false)
                    {
                        return;
                    }
                }
                m_InputStatus[m_SessionId] = false;
                key = "end_input_session_id";
            }
            msgData.Add(key, m_SessionId); // 会话ID
            m_WebClient.QueueMessage("Message", "inputStatusNotice", msgData);
        }
    }

    //发送图片
    public void SendUploadImgMessage(string imagePath)
    {
        // SendImage is handed over as the callback that receives the image bytes and path.
        SendImageFile sendmsg = new SendImageFile(imagePath, SendImage);
        sendmsg.Init();
    }
    /// <summary>
    /// Uploads an image over the HTTP queue and shows an empty placeholder chat with MsgType 2. The
    /// placeholder is pooled under the generated id so HandleUploadResponse can turn it into an
    /// image chat.
    /// </summary>
    public void SendImage(byte[] imageData, string imagePath)
    {
        string url = $"addons/fastim/index/uploadimg";
        string messageid = GenerateMessageId();
        // The boundary is built from the current tick count in hex, so it changes on each upload.
        string boundary = $"------------------------{DateTime.Now.Ticks.ToString("x")}";
        byte[] formData = CreateMultipartFormData(imageData, imagePath, m_SessionId, boundary, messageid);
        Dictionary<string, string> header = new Dictionary<string, string>
        {
            { "Content-Type", $"multipart/form-data; boundary={boundary}" }
        };

        QueueHttpMessage(url, null, header, formData, "");

        //本地对话框显示
        CustomChat chat = new CustomChat()
        {
            PlayerAcount = m_Id.ToString(),
            CustomID = m_NowChatCustomId,
            Sender = 1,
            Content = "", // ,显示的是富文本textmeshpro 简易网页浏览器htmlview
            MsgType = 2//1表示图片消息
        };
        m_SendPool[messageid.ToString()] = chat;
        SaveChat(chat);
        OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, null);
    }

    //将发送的数据输入输出流包装成HTML格式的字节流
    private byte[] CreateMultipartFormData(byte[] imageData, string imagePath, string session_id, string boundary, string id)
    {
        // Body layout: an id field, a session_id field, then the file part headers. The raw image
        // bytes follow, copied without any text encoding, and the closing boundary comes last.
        var sb = new StringBuilder();
        sb.AppendLine("--" + boundary);
        sb.AppendLine("Content-Disposition: form-data; name=\"id\"");
        sb.AppendLine();
        sb.AppendLine(id);
        sb.AppendLine("--" + boundary);
        sb.AppendLine("Content-Disposition: form-data; name=\"session_id\"");
        sb.AppendLine();
        sb.AppendLine(session_id);
        sb.AppendLine("--" + boundary);
        sb.AppendLine("Content-Disposition: form-data; name=\"file\"; filename=\"" + Path.GetFileName(imagePath) + "\"");
        sb.AppendLine("Content-Type: application/octet-stream");
        sb.AppendLine();

        var headerBytes = Encoding.UTF8.GetBytes(sb.ToString()); // 结束消息体
        // The leading line break ends the file data, and the trailing "--" marks the closing
        // boundary.
        var footerBytes = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
        var totalBytes = new byte[headerBytes.Length + imageData.Length + footerBytes.Length];//构建字节流
        Buffer.BlockCopy(headerBytes, 0, totalBytes, 0, headerBytes.Length);//字节流拷贝
        Buffer.BlockCopy(imageData, 0, totalBytes, headerBytes.Length, imageData.Length);
        Buffer.BlockCopy(footerBytes, 0, totalBytes, headerBytes.Length + imageData.Length, footerBytes.Length);
        return totalBytes;//返回包
    }


    /// <summary>
    /// Opens a session with the agent at this index in CustomerServiceList. The reply arrives as an
    /// open_session event.
    /// </summary>
    public void SendSwitchCustomer(int index)
    {
        var msgData = new Dictionary<string, object>();
        msgData.Add("id", CustomerServiceList[index].Id.ToString());
        msgData.Add("type", "user");
        m_WebClient.QueueMessage("Message", "openSession", msgData);
    }

    public void SendReadMessage()
    {
        if (!string.IsNullOrEmpty(m_SessionId))
        {
            var msgData = new Dictionary<string, object>();
            msgData.Add("session_id", m_SessionId); // 会话ID
            m_WebClient.QueueMessage("Message", "readMessage", msgData);
        }
    }

    private void SendCustomer()
    {
        m_WebClient.QueueMessage("Message", "clientdistributionCsr", null);
    }

    /// <summary>
    /// Marks login as sent before any reply arrives. The name field reads "&lt;version&gt;
    /// &lt;player name&gt; Lv.&lt;level&gt;", and the avatar path uses avatarID minus 2, so
    /// avatarID 5 gives header/3.png. Team members are listed when a team exists, and otherwise an
    /// empty list is sent.
    /// </summary>
    private void SendLogin()
    {
        m_IsLogin = true;
        var msgData = new Dictionary<string, object>();

        msgData.Add("phone", PlayerDataHolder.account);
        string gameVersion = Manager<LoginManager>.Instance.IsAdvancedVerSion ? "6.0" : "3.7";//屏蔽版本为3.7
        msgData.Add("name", $"{gameVersion} {PlayerDataHolder.playerData.name} Lv.{PlayerDataHolder.playerData.level}");
        msgData.Add("avatar", $"/assets/img/header/{PlayerDataHolder.playerData.avatarID - 2}.png");
        //手机的初始化时间
        msgData.Add("initialize_time", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
        List<Dictionary<string,string>> playerDetailList = new List<Dictionary<string, string>>();
        var multiInfo = Manager<TeamManager>.Instance.MultiInfo;
        if(multiInfo != null && multiInfo.Players != null)
        {
            for (int i = 0; i < multiInfo.Players.Count; i++)
            {
                var player = new Dictionary<string, string>
                {
                    {"name",multiInfo.Players[i].Name },
                    {"level",multiInfo.Players[i].Level.ToString() },
                    {"uid",multiInfo.Players[i].Uid }
                };
                playerDetailList.Add(player);
            }
        }
        
        msgData.Add("players", playerDetailList); // 队伍信息
        
        m_WebClient.QueueMessage("ImBase", "gameLogin", msgData);
    }

    /// <summary>
    /// Creates an agent's buffer on first use, keyed by the chat's CustomID.
    /// </summary>
    private void SaveChat(CustomChat chat)
    {
        if (!m_ChatList.ContainsKey(chat.CustomID))
        {
            CircularBuffer<CustomChat> list = new CircularBuffer<CustomChat>(m_ChatMaxCount);
            m_ChatList.Add(chat.CustomID, list);
        }
        m_ChatList[chat.CustomID].Add(chat);
    }
    /// <summary>
    /// Returns null when the open agent has no stored chats yet.
    /// </summary>
    public CircularBuffer<CustomChat> GetChatDatas()
    {
        if (m_ChatList.ContainsKey(m_NowChatCustomId))
        {
            return m_ChatList[m_NowChatCustomId];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// customId must be in the current agent list, or the lookup throws.
    /// </summary>
    public string GetCustomName(string customId)
    {
        return CustomerServiceList[m_SelectIndexByServerId[customId]].Nickname;
    }

    //历史消息加载
    private void GetChatHistory(int page)
    {
        // Set before the request goes out so the load_session reply is accepted.
        m_LoadIngHistory = true;
        var msgData = new Dictionary<string, object>();
        msgData.Add("session_id", m_SessionId); // 会话ID
        // Page 1 must always be sent, and later pages are optional for the server.
        msgData.Add("page", page.ToString()); // 页数,第一页必传，其他页可不传
        m_WebClient.QueueMessage("User", "loadSession", msgData);
    }

    /// <summary>
    /// Builds a new buffer from one history page, adding a date header (Sender 2) before each group
    /// on page 1 and after each group on later pages. It stops early once the open conversation's
    /// buffer holds 500 chats. The result is merged ahead of the existing chats, and the UI is told
    /// with payload 1.
    /// </summary>
    private void ProcessHistroyChat(SessionData rootObject)
    {
        if (!m_LoadIngHistory)
        {
            return;
        }
        int index = rootObject.Data.Page;
        int isNext = rootObject.NextPage ? 1 : 0;
        // Records the page just loaded and whether another exists, for GetNextHistroyPage.
        m_HistoryIsEnd[0] = index;
        m_HistoryIsEnd[1] = isNext;
        //处理历史记录
        CircularBuffer<CustomChat> historyChat = new CircularBuffer<CustomChat>(m_ChatMaxCount);
        List<MessageGroup> groupData = rootObject.Message;
        for (int i = 0; i < groupData.Count; i++)
        {
            var data = groupData[i];
            var list = data.Data;
            if (index == 1)
            {
                //增加时间标题
                if (CheckRecord())
                {
                    return;
                }
                CustomChat chatDateTime = new CustomChat();
                chatDateTime.Content = data.DateTime;
                chatDateTime.Sender = 2;
                chatDateTime.CustomID = m_NowChatCustomId;
                historyChat.Add(chatDateTime);
            }

            for (int j = 0; j < list.Count; j++)
            {
                if (CheckRecord())
                {
                    return;
                }
                var temp = list[j];
                CustomChat chat = new CustomChat();
                string src = temp.MessageContent.ToString();
                int isImg = 0;
                switch (temp.Type)
                {
                    case "default":
                        src = ConvertToSprite(src);//表情textmeshpro
                        string resourcesSrc = ExtractSrc(src);
                        if (!string.IsNullOrEmpty(resourcesSrc))
                        {
                            isImg = 1;
                            src = resourcesSrc;
                            m_DownloadImageQueue.Enqueue(resourcesSrc);
                        }
                        else
                        {
                            isImg = 0;
                        }
                        break;
                    case "image":
                        isImg = 1;
                        m_DownloadImageQueue.Enqueue(src);
                        break;
                }
                chat.Content = src;
                // For "me" messages the agent is the recipient, and otherwise the agent is the
                // sender.
                chat.Sender = temp.Sender == "me" ? 1 : 0;
                chat.CustomID = temp.Sender == "me" ? temp.RecipientId.ToString() : temp.SenderId.ToString();
                chat.SendTime = temp.CreateTime.ToString();
                chat.MsgType = isImg;
                // The read flag comes straight from the server's message status.
                chat.isLook = temp.Status;
                historyChat.Add(chat);
            }
            if (index > 1)
            {
                //增加时间标题
                if (CheckRecord())
                {
                    return;
                }
                CustomChat chatDateTime = new CustomChat();
                chatDateTime.Content = data.DateTime;
                chatDateTime.Sender = 2;
                chatDateTime.CustomID = m_NowChatCustomId;
                historyChat.Add(chatDateTime);
            }
        }

        if(index > 1)
        {
            var allitms = historyChat.GetAllItems();
            CircularBuffer<CustomChat> history = new CircularBuffer<CustomChat>(m_ChatMaxCount);
            foreach (var item in allitms)
            {
                history.Add(item);
            }
            MixNowAndOld(history);
        }
        else
        {
            MixNowAndOld(historyChat);
        }
        m_LoadIngHistory = false;
        OnEvent.Dispatch(GMCHAT_EVENT.NEW_MESSAGE, 1);
    }
    /// <summary>
    /// True when the open conversation's buffer already holds m_ChatMaxCount chats. When there is
    /// no buffer, it returns false.
    /// </summary>
    private bool CheckRecord()
    {
        if (!m_ChatList.TryGetValue(m_NowChatCustomId, out var datas))
        {
            return false;
        }
        if (datas.Count >= m_ChatMaxCount)
        {
            return true;
        }
        return false;
    }
    private void CleanRecord()
    {
        if (m_ChatList.TryGetValue(m_NowChatCustomId, out var datas))
        {
            datas.Clear();
        }
    }
    /// <summary>
    /// 请求下一页
    /// </summary>
    /// <returns></returns>
    public bool GetNextHistroyPage()
    {
        // Refuses when the buffer is full or the last page reported no next page. Otherwise it
        // asks for the page after the last one loaded, so with {2, 1} it requests page 3.
        if (CheckRecord())
        {
            return false;
        }
        if (m_HistoryIsEnd[1] == 0)
        {
            //说明缓存是最老的数据了，没有更多历史记录了
            return false;
        }
        else
        {
            GetChatHistory(m_HistoryIsEnd[0] + 1);
            return true;
        }

    }
    /// <summary>
    /// The history buffer becomes the conversation's buffer, and the existing chats, including any
    /// that arrived during loading, are appended oldest first. Both parts share the single capacity
    /// of m_ChatMaxCount.
    /// </summary>
    private void MixNowAndOld(CircularBuffer<CustomChat> newList)
    {
        if (m_ChatList.ContainsKey(m_NowChatCustomId))
        {
            var old = m_ChatList[m_NowChatCustomId];
            m_ChatList[m_NowChatCustomId] = newList;

            List<CustomChat> oldList = new List<CustomChat>(old.GetAllItemsFromOldToNew());

            foreach (var item in oldList)
            {
                m_ChatList[m_NowChatCustomId].Add(item);
            }
        }
        else
        {
            m_ChatList.Add(m_NowChatCustomId, newList);
        }
    }
    #endregion
}
