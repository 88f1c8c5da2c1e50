/*
 * Drives a shared attribute bar prefab made of a row of five star toggles and a nested green
 * progress bar with a value text and a marker image. InitGeneralObjects binds the prefab's
 * references by index and then builds the toggle array. SetData pushes values into those widgets,
 * and ClearGeneralObjects drops every reference. SetData needs InitGeneralObjects to have run
 * first, since it reads the toggle array and the nested bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Com_AttributeBar : IUIGeneral
{
    private Toggle[] m_StatsToggle;

    public const string RESPATH = "assets/res/prefabs/ui/common/com_attributebar.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Stat;
    public CustomToggle m_UTog_Stat1;
    public CustomToggle m_UTog_Stat2;
    public CustomToggle m_UTog_Stat3;
    public CustomToggle m_UTog_Stat4;
    public CustomToggle m_UTog_Stat5;
    public Com_GreenBatAttribute m_Com_GreenBatAttribute;


    /// <summary>
    /// 赋值进度条和进度值
    /// </summary>
    /// <param name="now"></param>
    /// <param name="total"></param>
    /// <param name="nowstat"></param>
    public void SetData(int now, int total, int nowstat, int maxbase, int initStar, bool isShowStar = false)
    {
        // Both values are shifted by the same amount, nowstat - initStar, so the displayed pair
        // changes but the gap total - now stays the same. Example: now 3, total 5, nowstat 2,
        // initStar 1 gives 4/6.
        int _now = now + nowstat - initStar;
        int _total = total + nowstat - initStar;

        //判断星级
        int _stat = 5 - (_total - _now);
        // Lit stars are five minus the remaining gap, floored at zero. With the 4/6 example the
        // gap is 2, so three stars are on; a gap of five or more lights none.
        _stat = _stat < 0 ? 0 : _stat;
        for (int i = 0; i < m_StatsToggle.Length; i++)
        {
            // Toggle i lights when its index is below the star count, so stars fill from the first
            // toggle.
            var isOn = i < _stat;
            m_StatsToggle[i].isOn = isOn;
        }

        // The marker uses the raw now and total, so it shows exactly when the bar is full.
        m_Com_GreenBatAttribute.m_Img_Bao.gameObject.SetActive(total - now == 0);
        m_Com_GreenBatAttribute.collector.GetComponent<Slider>().value = _now * 1f / _total;
        m_Com_GreenBatAttribute.m_Txt_Value.text = _now + "/" + _total;

        // The star row is always shown when requested; otherwise it is hidden only in the advanced
        // version.
        if (isShowStar)
        {
            m_Obj_Stat.SetActive(true);
        }
        else
        {
            m_Obj_Stat.SetActive(!Manager<LoginManager>.Instance.IsAdvancedVerSion);
        }
    }

    private void OnInit()
    {
        m_StatsToggle = new Toggle[5];
        m_StatsToggle[0] = m_UTog_Stat1;
        m_StatsToggle[1] = m_UTog_Stat2;
        m_StatsToggle[2] = m_UTog_Stat3;
        m_StatsToggle[3] = m_UTog_Stat4;
        m_StatsToggle[4] = m_UTog_Stat5;
    }

    private void OnClear()
    {
        m_StatsToggle = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null) InitGeneralObjects(collector);
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var referenceMap = collector.ReferenceMap;
        // Indices 0 to 6 must match the order of the references stored in the prefab's collector.
        // OnInit runs last because it copies the toggles just read.
        m_Obj_Stat = referenceMap[0] as GameObject;
        m_UTog_Stat1 = referenceMap[1] as CustomToggle;
        m_UTog_Stat2 = referenceMap[2] as CustomToggle;
        m_UTog_Stat3 = referenceMap[3] as CustomToggle;
        m_UTog_Stat4 = referenceMap[4] as CustomToggle;
        m_UTog_Stat5 = referenceMap[5] as CustomToggle;
        m_Com_GreenBatAttribute = new Com_GreenBatAttribute();
        m_Com_GreenBatAttribute.InitGeneralObjects((referenceMap[6] as ExportUI));
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_Obj_Stat = null;
        m_UTog_Stat1 = null;
        m_UTog_Stat2 = null;
        m_UTog_Stat3 = null;
        m_UTog_Stat4 = null;
        m_UTog_Stat5 = null;
        m_Com_GreenBatAttribute.ClearGeneralObjects();
        m_Com_GreenBatAttribute = null;
    }
}
