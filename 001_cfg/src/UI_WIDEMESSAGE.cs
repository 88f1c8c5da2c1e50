/*
 * Shows an NPC message popup with a title, a body text and a submit button. Submit resets the
 * current NPC record and closes the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_WIDEMESSAGE : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/ui_widemessage.prefab";

    public ReferenceCollector collector;

    public Com_Currency m_currency;

    public TextMeshProUGUI m_Txt_Title;

    public TextMeshProUGUI m_Txt_Content;

    public CustomButton m_Btn_Submit;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
        {
            InitGeneralObjects(rc);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        this.m_currency = new Com_Currency();
        this.m_currency.InitGeneralObjects((ReferenceCollector)objs[0] as ExportUI);

        this.m_Txt_Title = objs[1] as TextMeshProUGUI;

        this.m_Txt_Content = objs[2] as TextMeshProUGUI;

        this.m_Btn_Submit = objs[3] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
            
        this.m_currency.ClearGeneralObjects();
        this.m_currency = null;

        this.m_Txt_Title = null;

        this.m_Txt_Content = null;

        this.m_Btn_Submit = null;
    }
    //上面代码勿动
    //-------------------------分割线-------------------
    //下面代码自由添加

    //打开界面

    private UI_WMDataBundle m_Info;

    /// <summary>
    /// Uses repel group 448, unlike the two other panels here, which use 511.
    /// </summary>
    public UI_WIDEMESSAGE() : base(EUILayer.PopUp, EUIRepelType.RepelBy, EUIRepelType.RepelTo, 0)
    {
        customRepelGroupId = 448;
    }

    /// <summary>
    /// The bundle must be set before Open, because OnShow reads its data and npcName.
    /// </summary>
    public void Open(UI_WMDataBundle info)
    {
        m_Info = info;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Submit.onClick.AddListener(OnClickSubmit);
        // The current NPC's name is preferred when that record is valid. Otherwise the name stored
        // in the bundle is used.
        m_Txt_Title.text = EntityDataHolder.currentNPCData.IsValid() ? EntityDataHolder.currentNPCData.name : m_Info.npcName;
        m_Txt_Content.text = m_Info.data;
    }

    protected override void OnDestroy()
    {
        m_Info = null;
    }

    private void OnClickSubmit()
    {
        // Replaces the current NPC with a fresh CharacterData whose objindex is -1 before closing.
        EntityDataHolder.currentNPCData = new CharacterData() { objindex = -1};
        Close();
    }
}
