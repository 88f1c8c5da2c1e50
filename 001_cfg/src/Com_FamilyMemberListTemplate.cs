/*
 * Fills one row of the family member list from a member record. InitGeneralObjects must run first:
 * it stores the ReferenceCollector and takes six text fields from it by fixed slot position.
 * SetTempInfo then writes the member's values into those fields and gives the row an alternating
 * background. ClearGeneralObjects drops every reference, so the row must be initialised again
 * before reuse.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家族成员列表模板
/// </summary>
public class Com_FamilyMemberListTemplate : IUIGeneral
{
    //打开界面的资源路径
    public const string RESPATH = "assets/res/prefabs/ui/panels/familypanel/com_familymemberlisttemplate.prefab";
    public string GetResPath()
    {
        return RESPATH;
    }

    public ReferenceCollector collector = null;

    //成员名字
    public TMPro.TextMeshProUGUI m_Txt_Name = null;
    //成员等级
    public TMPro.TextMeshProUGUI m_Txt_Level = null;
    //成员职业
    public TMPro.TextMeshProUGUI m_Txt_Job = null;
    //成员活跃
    public TMPro.TextMeshProUGUI m_Txt_Active = null;
    //成员状态
    public TMPro.TextMeshProUGUI m_Txt_State = null;
    //成员职位
    public TMPro.TextMeshProUGUI m_Txt_Position = null; 

    /// <summary>
    /// If the object has no ReferenceCollector, nothing is set and the fields stay null.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj) {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objects = collector.ReferenceMap;
        // Slots 0 to 5 must follow this order in the prefab; a wrong component type becomes null
        // through the cast.
        m_Txt_Name = objects[0] as TMPro.TextMeshProUGUI;
        m_Txt_Level = objects[1] as TMPro.TextMeshProUGUI;
        m_Txt_Job = objects[2] as TMPro.TextMeshProUGUI;
        m_Txt_Active = objects[3] as TMPro.TextMeshProUGUI;
        m_Txt_State = objects[4] as TMPro.TextMeshProUGUI;
        m_Txt_Position = objects[5] as TMPro.TextMeshProUGUI;
    }

    public void ClearGeneralObjects(){
        // After clearing, SetTempInfo would fail on the null references until the row is
        // initialised again.
        collector = null;
        m_Txt_Name = null;
        m_Txt_Level = null;
        m_Txt_Job = null;
        m_Txt_Active = null;
        m_Txt_State = null;
        m_Txt_Position = null;
    }

    /// <summary>
    ///  设置信息
    /// </summary>
    /// <param name="rIndex">列表中的索引</param>
    public void SetTempInfo(Proto_FamilyMemberInfo rInfo, int rIndex)
    {
        // The member's Identity indexes this array, so only 0 to 4 are valid; any other value
        // throws.
        string[] rPosition = new string[] { "待审核", "成员", "骨干", "副会长", "会长" };
        m_Txt_Name.text = rInfo.Name;
        m_Txt_Level.text = rInfo.Level.ToString();
        m_Txt_Job.text = rInfo.Job;
        m_Txt_Active.text = rInfo.Active.ToString();
        // Only Online equal to 1 counts as online; every other value shows as offline.
        m_Txt_State.text = rInfo.Online == 1 ? "在线" : "离线";
        m_Txt_Position.text = rPosition[rInfo.Identity];

        Image bgImage = collector.GetComponent<Image>();
        if (bgImage != null)
        {
            // Even indices such as 0 and 2 load sprite 01, while odd ones load sprite 02, so
            // neighbouring rows alternate.
            if (rIndex % 2 == 0)
            {
                bgImage.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png", null, false, true);
            }
            else
            {
                bgImage.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png", null, false, true);
            }
        }
    }
}
