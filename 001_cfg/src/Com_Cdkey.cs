/*
 * Binds a code-redemption prefab's submit button and text input, and sends the typed text to
 * ActivityManager as an activity request. InitGeneralObjects fills both widgets from the collector
 * by slot position and then wires the click handler. SetCDKeyView must run before a submit so the
 * request carries the right uid and activity id. ClearGeneralObjects removes the button listeners
 * and drops the references.
 */
using Hotfix.PB;
using Zalsabex.FSM;
using Moli;
using cfg.Item;
using UnityEngine;
using UnityEngine.UI;
using Zalsabex;
using PZLBase;
using TMPro;

public class Com_Cdkey : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_cdkey.prefab";
    public ReferenceCollector collector;

    public CustomButton m_Btn_Submit;
    public TMP_InputField m_ITxt_Input;

    /// <summary>
    /// Stays -1 until SetCDKeyView copies the activity id from the server message.
    /// </summary>
    int m_activityId = -1;
    string m_Uid;
    
    void OnInit()
    {
        m_Btn_Submit.onClick.AddListener(() => 
        {
            // Empty input sends nothing; any other text, including whitespace, is sent exactly as
            // typed.
            if(!string.IsNullOrEmpty(m_ITxt_Input.text))
            {
                Manager<ActivityManager>.Instance.SendActivity("CDKey兑换", m_Uid, 0, m_activityId, m_ITxt_Input.text, 0);
            }
        });
    }

    void OnClear()
    {
        m_Btn_Submit.onClick.RemoveAllListeners();
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if(referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var objs = collector.ReferenceMap;
        // ReferenceMap is read by position, so slot 0 must be the button and slot 1 the input
        // field; a slot of the wrong type makes the as-cast yield null.
        m_Btn_Submit = objs[0] as CustomButton;
        m_ITxt_Input = objs[1] as TMP_InputField;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Btn_Submit = null;
        m_ITxt_Input = null;

    }
    public void SetCDKeyView(Proto_SC_Activity rInfo, string rUid)
    {
        m_Uid = rUid;
        m_activityId = rInfo.ActivityId;
    }
}
