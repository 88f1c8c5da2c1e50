/*
 * Binds the panel's UI references from its ReferenceCollector by fixed slot position: slots 0 to 4
 * are the background button, scroll view, nested jackpot template, close button and title.
 * GetResPath supplies the prefab path, InitGeneralObjects fills the fields, and
 * ClearGeneralObjects releases them, clearing the nested template first.
 */
using Hotfix;
using Moli;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.CanvasScaler;
using TMPro;

public partial class ActivityJackpotPanel : UIPanel, IUIGeneral
{
    public ReferenceCollector collector;
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/activityjackpotpanel.prefab";
    public Button m_Btn_Background;
    public ScrollRect m_Rollv_JackpotScrollView;
    public Com_JackpotTemplate m_Com_JackpotTemplate;
    public CustomButton m_Btn_Close;
    public TextMeshProUGUI m_Txt_Title;
    public string GetResPath()
    {
        return RESPATH;
    }


    /// <summary>
    /// When the object has no ReferenceCollector nothing is assigned and earlier references stay as
    /// they were.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var referenceMap = collector.ReferenceMap;
        // Slot order must match the collector's list; a wrong type in a slot gives null through
        // the as cast instead of an exception.
        m_Btn_Background = referenceMap[0] as Button;
        m_Rollv_JackpotScrollView = referenceMap[1] as ScrollRect;
        m_Com_JackpotTemplate = new Com_JackpotTemplate();
        m_Com_JackpotTemplate.InitGeneralObjects(referenceMap[2] as ExportUI);
        m_Btn_Close = referenceMap[3] as CustomButton;
        m_Txt_Title = referenceMap[4] as TextMeshProUGUI;
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Rollv_JackpotScrollView = null;
        // Clearing the nested template needs it to be non-null, so this assumes InitGeneralObjects
        // ran before.
        m_Com_JackpotTemplate.ClearGeneralObjects();
        m_Com_JackpotTemplate = null;
        m_Btn_Close = null;
        m_Txt_Title = null;
    }
}
