/*
 * Holds the component references of a first-use dialog prefab: a subtitle, a message, cancel,
 * submit and close buttons with their labels, an item container object and two nested item
 * widgets. Binding reads the prefab's ReferenceCollector in a fixed order. Clearing releases every
 * reference and clears the item widgets first. The class has no display logic of its own.
 */
using System; using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoliCore;
using TMPro;
using DG.Tweening;
using Hotfix.Battle;
public class FirstUsePanel : IUIGeneral
{
        public const string RESPATH = "assets/res/prefabs/ui/panels/firstusepanel.prefab";

    public ReferenceCollector collector;



    public TMPro.TextMeshProUGUI m_Txt_SubTitle;

    public TMPro.TextMeshProUGUI m_Txt_Message;

    public CustomButton m_Btn_Cancel;

    public TMPro.TextMeshProUGUI m_Txt_Cancel;

    public CustomButton m_Btn_Submit;

    public TMPro.TextMeshProUGUI m_Txt_Submit;

    public CustomButton m_Btn_Close;

    public GameObject m_Obj_Item;

    public Com_Item m_Com_Item1;

    public Com_Item m_Com_Item2;

    public string GetResPath() { return RESPATH; }

    // IUIGeneral
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        // Binding happens only when the object carries a ReferenceCollector.
        if (rc != null) InitGeneralObjects(rc);
    }

    /// <summary>
    /// 绑定组件，在类初始化的时候执行
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        
        // Each field takes the next ReferenceMap slot, so the ten entries must stay in exactly
        // this order; reordering the prefab's list shifts every later binding.
        var index = 0;

        m_Txt_SubTitle = collector.ReferenceMap[index++] as TMPro.TextMeshProUGUI;
        m_Txt_Message = collector.ReferenceMap[index++] as TMPro.TextMeshProUGUI;
        m_Btn_Cancel = collector.ReferenceMap[index++] as CustomButton;
        m_Txt_Cancel = collector.ReferenceMap[index++] as TMPro.TextMeshProUGUI;
        m_Btn_Submit = collector.ReferenceMap[index++] as CustomButton;
        m_Txt_Submit = collector.ReferenceMap[index++] as TMPro.TextMeshProUGUI;
        m_Btn_Close = collector.ReferenceMap[index++] as CustomButton;
        m_Obj_Item = collector.ReferenceMap[index++] as GameObject;
        m_Com_Item1 = new Com_Item();
        // Slots 8 and 9 are ExportUI roots, and each Com_Item binds its own children from its
        // root.
        m_Com_Item1.InitGeneralObjects(collector.ReferenceMap[index++] as ExportUI);
        m_Com_Item2 = new Com_Item();
        m_Com_Item2.InitGeneralObjects(collector.ReferenceMap[index++] as ExportUI);
    }

    /// <summary>
    /// 解绑组件，清理组件引用，在类销毁时调用
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;


        m_Txt_SubTitle = null;

        m_Txt_Message = null;

        m_Btn_Cancel = null;

        m_Txt_Cancel = null;

        m_Btn_Submit = null;

        m_Txt_Submit = null;

        m_Btn_Close = null;

        m_Obj_Item = null;
        // Clearing calls into the item widgets, so this must only run after InitGeneralObjects has
        // created them.
        m_Com_Item1.ClearGeneralObjects(); m_Com_Item1 = null;
        m_Com_Item2.ClearGeneralObjects(); m_Com_Item2 = null;
    }
}
