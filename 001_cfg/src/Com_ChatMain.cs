using DG.Tweening;
using Hotfix.Core;
using TMPro;
using UnityEngine;

/// <summary>
/// The main chat view beside the mini chat in ChatPanel; slides out with it when ChatPanel is
/// pushed aside and back when it returns. The mini chat's message button opens it: talk typed in
/// its input, with emoji, items and pets from its bottom bar, is sent on the channel of the chosen
/// tab.
/// </summary>
public class Com_ChatMain : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_chatmain.prefab";

    /// <summary>
    /// The channel of each tab, in the order of the tabs (the order of channelSetupPanel's filters).
    /// </summary>
    private static readonly PROTO_CHANNEL_TYPE[] s_Channels =
    {
        PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_SYSTEM,
        PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_WORLD,
        PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FAMILY,
        PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_NEARBY,
        PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_TEAM,
    };

    public ReferenceCollector collector;
    public GameObject m_Obj_Main;
    public CustomButton m_Btn_Close;
    public CustomToggle[] m_Tog_Channels;
    public TMP_InputField m_ITxt_Input;
    public CustomButton m_Btn_Emoji;
    public CustomButton m_Btn_Send;
    public Com_ChatBottom m_Com_ChatBottom;

    /// <summary>
    /// Paused and reusable like the mini chat's: backwards is the shown position, forwards slid out.
    /// </summary>
    public Tween PanelTween;

    private MEventHandle m_Mevent;
    private PROTO_CHANNEL_TYPE m_Channel = PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_WORLD;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var reference = collectorObj.GetComponent<ReferenceCollector>();
        if (reference != null)
        {
            InitGeneralObjects(reference);
        }
    }

    /// <summary>
    /// ReferenceMap order: the main object, close, the five channel tabs, input, emoji, send, bottom bar.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Obj_Main = objs[0] as GameObject;
        m_Btn_Close = objs[1] as CustomButton;
        m_Tog_Channels = new CustomToggle[s_Channels.Length];
        for (int i = 0; i < s_Channels.Length; i++)
        {
            m_Tog_Channels[i] = objs[2 + i] as CustomToggle;
        }
        m_ITxt_Input = objs[7] as TMP_InputField;
        m_Btn_Emoji = objs[8] as CustomButton;
        m_Btn_Send = objs[9] as CustomButton;
        m_Com_ChatBottom = new Com_ChatBottom();
        m_Com_ChatBottom.InitGeneralObjects((ReferenceCollector)(objs[10] as ExportUI));
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        Manager<ChatManager>.Instance.OnEvent.Remove(m_Mevent);
        m_Mevent = null;
        PanelTween?.Kill();
        PanelTween = null;
        m_Com_ChatBottom.ClearGeneralObjects();
        m_Com_ChatBottom = null;
        m_Tog_Channels = null;
        collector = null;
    }

    private void OnInit()
    {
        m_Mevent = Manager<ChatManager>.Instance.OnEvent.Add(OnEvent);
        m_Com_ChatBottom.Init(Vector2.zero, CHAT_PANEL_TYPE.NORMAL);
        for (int i = 0; i < m_Tog_Channels.Length; i++)
        {
            PROTO_CHANNEL_TYPE channel = s_Channels[i];
            m_Tog_Channels[i].onValueChanged.AddListener(ison =>
            {
                if (ison)
                {
                    m_Channel = channel;
                }
            });
        }
        m_Btn_Close.onClick.AddListener(OnClickClose);
        m_Btn_Emoji.onClick.AddListener(OnClickEmoji);
        m_Btn_Send.onClick.AddListener(OnClickSend);
    }

    private void OnEvent(CHAT_TYPE_EVENT type, object obj)
    {
        switch (type)
        {
            case CHAT_TYPE_EVENT.OPEN_MESSAGE:
                m_Obj_Main.SetActive(true);
                m_Com_ChatBottom.Uid = PlayerDataHolder.MainPlayerUid;
                m_Com_ChatBottom.RefreshEmoji();
                break;
            case CHAT_TYPE_EVENT.SWITCH_CHANNEL:
                m_Tog_Channels[System.Array.IndexOf(s_Channels, (PROTO_CHANNEL_TYPE)obj)].isOn = true;
                break;
            case CHAT_TYPE_EVENT.ATTACH:
                m_ITxt_Input.text += (string)obj;
                break;
        }
    }

    /// <summary>
    /// The bottom bar's items and pets are checked against this input (ChatManager.InputField), the
    /// friend chat's own while that is open.
    /// </summary>
    private void OnClickEmoji()
    {
        Manager<ChatManager>.Instance.InputField = m_ITxt_Input;
        m_Com_ChatBottom.ShowBottom();
    }

    private void OnClickClose()
    {
        m_Com_ChatBottom.HideMe();
        m_Obj_Main.SetActive(false);
    }

    /// <summary>
    /// Blank input is not sent, as in the friend chat: a notice, sound 218 and the field emptied.
    /// </summary>
    private void OnClickSend()
    {
        if (string.IsNullOrWhiteSpace(m_ITxt_Input.text))
        {
            Manager<ChatManager>.Instance.AddSystemMessage("发送内容不能为空");
            Singleton<AudioUtil>.Instance.PlaySE(218);
            m_ITxt_Input.text = string.Empty;
            return;
        }
        Manager<ChatManager>.Instance.SendChatMessage(m_ITxt_Input.text, m_Channel, PlayerDataHolder.MainPlayerUid);
        m_ITxt_Input.text = string.Empty;
        m_Com_ChatBottom.HideMe();
    }

    /// <summary>
    /// Builds the slide tween on first use, from the view's current (shown) position.
    /// </summary>
    public void initStartTween()
    {
        if (PanelTween != null)
        {
            return;
        }
        RectTransform rect = collector.GetComponent<RectTransform>();
        PanelTween = rect.DOAnchorPosX(-870, 0.05f).SetAutoKill(false).SetUpdate(true).SetEase(Ease.Linear).Pause();
        PanelTween.PlayBackwards();
    }
}
