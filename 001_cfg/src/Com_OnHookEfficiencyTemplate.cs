/*
 * Fills one row of the auto-battle efficiency list. InitGeneralObjects binds six prefab references
 * by fixed index, SetData writes a row's icon, name, percentage and remaining time, and
 * ClearGeneralObjects drops the references. OnHookEfficiencyPanel creates one of these for each
 * recycled scroll cell and calls SetData every time that cell is reused.
 */
using System;
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_OnHookEfficiencyTemplate : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/onhookpanel/com_onhookefficiencytemplate.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Bg;
    public Image m_Img_Icon;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Efficiency;
    public TextMeshProUGUI m_Txt_Time;
    public Button m_Btn_Action;
    void OnInit()
    {
    }

    void OnClear()
    {
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector coll = collectorObj.GetComponent<ReferenceCollector>();
        if (coll != null)
        {
            InitGeneralObjects(coll);
        }
    }

    /// <summary>
    /// The ReferenceMap indices must match the order of entries in the prefab's collector; an `as`
    /// cast on an entry of the wrong type gives null, and SetData then fails when it touches that
    /// field.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        m_Img_Bg = collector.ReferenceMap[0] as Image;
        m_Img_Icon = collector.ReferenceMap[1] as Image;
        m_Txt_Name = collector.ReferenceMap[2] as TextMeshProUGUI;
        m_Txt_Efficiency = collector.ReferenceMap[3] as TextMeshProUGUI;
        m_Txt_Time = collector.ReferenceMap[4] as TextMeshProUGUI;
        m_Btn_Action = collector.ReferenceMap[5] as Button;

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();

        collector = null;
        m_Img_Bg = null;
        m_Img_Icon = null;
        m_Txt_Name = null;
        m_Txt_Efficiency = null;
        m_Txt_Time = null;
        m_Btn_Action = null;
    }

    public void SetData(OnHookEfficiencyStruct data, int index)
    {
        // Backgrounds alternate by row: rows 0, 2, 4 use the first sprite, and rows 1, 3, 5 use
        // the second.
        if (index % 2 == 0)
        {
            m_Img_Bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        }
        else
        {
            m_Img_Bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
        }

        m_Img_Icon.LoadSpriteFromProject(data.iconPath);
        
        m_Txt_Name.text = data.name;
        m_Txt_Efficiency.text = string.Format("{0}%", data.value);

        // countDownTime is an absolute server time in seconds, and a positive value shows the time
        // left. For example, 95400 at server time 5000 leaves 90400 s, which shows as 01天01时06分.
        // Zero or less takes the other branch and shows no expiry.
        if (data.countDownTime > 0)
        {
            TimeSpan _time2 = TimeSpan.FromSeconds(data.countDownTime - TimeManager.GetServerTime());
            m_Txt_Time.text = string.Format("{0:D2}天{1:D2}时{2:D2}分", _time2.Days, _time2.Hours, _time2.Minutes);
        }
        else
        {
            m_Txt_Time.text = "永久";
        }
    }
}
