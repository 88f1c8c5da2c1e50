/*
 * Wraps one menu entry: a name, a level text, a dot object, and the Toggle found on the
 * collector's own GameObject. It recolors the two texts to show whether the entry is selected.
 */
using Hotfix.GUI;
using Moli;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Com_CollectionMenu : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/collectionpanel/com_collectionmenu.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Level;
    public GameObject m_Obj_Dot;
    /// <summary>
    /// Taken from the collector's GameObject rather than from ReferenceMap, so it is set only once
    /// OnInit runs.
    /// </summary>
    public Toggle Toggle;

    private void OnInit()
    {
        Toggle = collector.GetComponent<Toggle>();
    }

    private void OnClear()
    {
        Toggle = null;
    }


    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }
    
    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        m_Txt_Name = (TextMeshProUGUI)objs[0];
        m_Txt_Level = (TextMeshProUGUI)objs[1];
        m_Obj_Dot = (GameObject)objs[2];

        // Called last because it reads collector, which is assigned at the top of this method.
        OnInit();
    }

    /// <summary>
    /// 清理统一获取的组件方式
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_Txt_Name = null;
        m_Txt_Level = null;
        m_Obj_Dot = null;
    }

    public void SetOnClickTogge(bool ison)
    {
        // On picks one pair of text colors and off picks the other. Only the colors change; the
        // Toggle's state is left alone.
        if (ison)
        {
            m_Txt_Name.color = new Color32(255, 245, 235, 255);
            m_Txt_Level.color = new Color32(214, 192, 138, 255);
        }
        else
        {
            m_Txt_Name.color = new Color32(223, 200, 177, 255);
            m_Txt_Level.color = new Color32(185, 153, 125, 255);
        }
    }
}
