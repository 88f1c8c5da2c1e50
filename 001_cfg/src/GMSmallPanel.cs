using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GM dialog opened from a player card: asks for the arguments of one command aimed at that player
/// (0 give item: item id and count, 1 give coins: amount, 2 warp: map id) and sends it on the GM
/// channel.
/// </summary>
public class GMSmallPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/gmsmallpanel.prefab";

    public ReferenceCollector collector;

    public Button m_Btn_Bg;

    public TextMeshProUGUI m_Txt_Title;

    public TMP_InputField m_ITxt_Arg1;

    public TMP_InputField m_ITxt_Arg2;

    public CustomButton m_Btn_Submit;

    public CustomButton m_Btn_Close;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var com = collectorObj.GetComponent<ReferenceCollector>();
        if (com != null)
        {
            InitGeneralObjects(com);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Bg = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        m_ITxt_Arg1 = objs[2] as TMP_InputField;
        m_ITxt_Arg2 = objs[3] as TMP_InputField;
        m_Btn_Submit = objs[4] as CustomButton;
        m_Btn_Close = objs[5] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Txt_Title = null;
        m_ITxt_Arg1 = null;
        m_ITxt_Arg2 = null;
        m_Btn_Submit = null;
        m_Btn_Close = null;
    }

    public GMSmallPanel() : base(EUILayer.PopUp2, EUIRepelType.DoNothing, EUIRepelType.DoNothing, 0)
    {
    }

    private string m_TargetUid;
    private int m_Index;

    /// <summary>
    /// uid is the player the command is for, index the GM button of PlayerInfoPanel (0 to 2).
    /// </summary>
    public void Open(string uid, int index)
    {
        m_TargetUid = uid;
        m_Index = index;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Bg.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Submit.onClick.AddListener(OnClickSubmit);
        m_ITxt_Arg1.text = string.Empty;
        m_ITxt_Arg2.text = string.Empty;
        m_ITxt_Arg2.gameObject.SetActive(m_Index == 0);
        switch (m_Index)
        {
            case 0:
                m_Txt_Title.text = "给予物品";
                break;
            case 1:
                m_Txt_Title.text = "给予魔币";
                break;
            default:
                m_Txt_Title.text = "传送玩家";
                break;
        }
    }

    protected override void OnDestroy()
    {
        m_TargetUid = null;
    }

    /// <summary>
    /// Numbers only; an empty or non-numeric argument is refused with a tip and the dialog stays.
    /// </summary>
    private void OnClickSubmit()
    {
        if (!int.TryParse(m_ITxt_Arg1.text, out int arg1) || (m_Index == 0 && !int.TryParse(m_ITxt_Arg2.text, out _)))
        {
            Manager<NotifyManager>.Instance.Tip("请输入数字");
            return;
        }
        string command;
        switch (m_Index)
        {
            case 0:
                command = $"giveItem {m_TargetUid} {arg1} {m_ITxt_Arg2.text}";
                break;
            case 1:
                command = $"giveGold {m_TargetUid} {arg1}";
                break;
            default:
                command = $"warpPlayer {m_TargetUid} {arg1}";
                break;
        }
        Manager<ChatManager>.Instance.SendChatMessage(command, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, PlayerDataHolder.MainPlayerUid);
        Close();
    }
}
