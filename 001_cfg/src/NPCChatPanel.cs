/*
 * Shows a chat input for talking to one in-game object. Open(objindex) records the target index
 * before the base Open shows the panel, and OnShow wires the send and background buttons.
 * SendMessage passes the typed text with that index to ChatManager, empties the field and closes.
 * The stored index is reset to -1 when the panel is destroyed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NPCChatPanel : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/npcchatpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public GameObject m_Obj_Input;
    public CustomButton m_Btn_Send;
    public TMP_InputField m_ITxt_Message;
    
    private int m_ObjIndex;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector refCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (refCollector != null)
        {
            InitGeneralObjects(refCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] refs = collector.ReferenceMap;
        // Slots are read by position, so the ReferenceCollector's order must match these indices;
        // a slot of the wrong type becomes null through the as cast.
        m_Btn_Background = refs[0] as Button;
        m_Obj_Input = refs[1] as GameObject;
        m_Btn_Send = refs[2] as CustomButton;
        m_ITxt_Message = refs[3] as TMP_InputField;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Obj_Input = null;
        m_Btn_Send = null;
        m_ITxt_Message = null;
    }

    public NPCChatPanel(): base(EUILayer.System, EUIRepelType.Ignore, EUIRepelType.Ignore)
    {

    }

    public void Open(int objindex)
    {
        m_ObjIndex = objindex;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Send.onClick.AddListener(SendMessage);
        m_Btn_Background.onClick.AddListener(Close);
    }
    protected override void OnDestroy()
    {
        m_ObjIndex = -1;
    }

    public void SendMessage()
    {
        Manager<ChatManager>.Instance.SendTalk(m_ITxt_Message.text, m_ObjIndex);
        m_ITxt_Message.text = "";
        Close();
    }
}
