/*
 * Drives one server entry in a route select list: binds prefab references by index, then SetData
 * shows the server name, one of four load status marks and an extra mark for servers whose
 * mobiFlag is not 1. Clicking the entry reports its index through the callback set by SetData. The
 * same item can be reused for another server, since the previously shown status mark is hidden
 * first.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_Server : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/routeselectpanel/com_server.prefab";

    public ReferenceCollector collector;
    public GameObject m_Obj_StatusGreen;
    public GameObject m_Obj_StatusOrange;
    public GameObject m_Obj_StatusRed;
    public GameObject m_Obj_StatusGrey;
    public GameObject m_Obj_Budiao;
    public TextMeshProUGUI m_Txt_Title;

    /// <summary>
    /// Taken from the collector's own GameObject, so the whole entry is the clickable area.
    /// </summary>
    private CustomButton m_Button;
    private Action<int> m_Callback;
    /// <summary>
    /// Status marks indexed by GameServerInfo.hot: 0 grey, 1 green, 2 orange, 3 red.
    /// </summary>
    private GameObject[] m_Hots;
    /// <summary>
    /// The status mark now shown; it is tracked so the next SetData can hide it.
    /// </summary>
    private GameObject m_SelectHot;
    private int m_Index;

    private void OnInit()
    {
        m_Button = collector.GetComponent<CustomButton>();
        m_Button.onClick.AddListener(OnClickBtn);

        m_Hots = new GameObject[4];
        m_Hots[0] = m_Obj_StatusGrey;
        m_Hots[1] = m_Obj_StatusGreen;
        m_Hots[2] = m_Obj_StatusOrange;
        m_Hots[3] = m_Obj_StatusRed;
        m_SelectHot = null;
    }

    private void OnClear()
    {
        m_Callback = null;
        m_Button = null;
        m_SelectHot = null;
        m_Hots = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] refs = collector.ReferenceMap;
        m_Obj_StatusGreen = refs[0] as GameObject;
        m_Obj_StatusOrange = refs[1] as GameObject;
        m_Obj_StatusRed = refs[2] as GameObject;
        m_Obj_StatusGrey = refs[3] as GameObject;
        m_Obj_Budiao = refs[4] as GameObject;
        m_Txt_Title = refs[5] as TextMeshProUGUI;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Obj_StatusGreen = null;
        m_Obj_StatusOrange = null;
        m_Obj_StatusRed = null;
        m_Obj_StatusGrey = null;
        m_Obj_Budiao = null;
        m_Txt_Title = null;
    }

    #region Click

    private void OnClickBtn()
    {
        m_Callback?.Invoke(m_Index);
    }


    #endregion

    #region 设置UI信息

    /// <summary>
    /// Expects info.hot between 0 and 3; for example, hot 2 shows the orange mark after hiding
    /// whichever mark was shown before.
    /// </summary>
    public void SetData(GameServerInfo info, int index, Action<int> _callback)
    {
        m_Index = index;
        m_Callback = _callback;
        if (m_SelectHot != null)
        {
            m_SelectHot.SetActive(false);
        }

        m_SelectHot = m_Hots[info.hot];
        m_SelectHot.SetActive(true);

        m_Txt_Title.text = info.name;
        // This mark is shown for every mobiFlag value except 1.
        m_Obj_Budiao.SetActive(info.mobiFlag == 1 ? false : true);
    }

    #endregion
}
