/*
 * Shows up to ten tech slots for one player's magic data and keeps a single highlighted selection
 * among them. InitGeneralObjects builds the ten Com_Tech children from fixed ReferenceMap slots,
 * and OnInit gathers them into an array that SetData indexes. SetData fills slot i from
 * magic.techs[i] and preselects the slot matching the given tech. A click moves the highlight to
 * the clicked slot and hands its data to the stored callback.
 */
using Hotfix;
using System;
using UnityEngine.UI;
using UnityEngine;

public class Com_BattlePlayerTech : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_battleplayertech.prefab";

    #region Main
    public ReferenceCollector collector;
    public Com_Tech m_Com_Tech1;
    public Com_Tech m_Com_Tech2;
    public Com_Tech m_Com_Tech3;
    public Com_Tech m_Com_Tech4;
    public Com_Tech m_Com_Tech5;
    public Com_Tech m_Com_Tech6;
    public Com_Tech m_Com_Tech7;
    public Com_Tech m_Com_Tech8;
    public Com_Tech m_Com_Tech9;
    public Com_Tech m_Com_Tech10;
    #endregion

    private Action<Proto_TechData> m_Callback;
    /// <summary>
    /// The ten slots in display order, so slot i shows magic.techs[i]. This array exists only
    /// between OnInit and OnClear.
    /// </summary>
    private Com_Tech[] m_Com_Techs;

    /// <summary>
    /// Selection mark of the one highlighted slot, or null. Every change turns the previous mark
    /// off before turning the new one on, so at most one stays lit.
    /// </summary>
    private GameObject m_Select;

    void OnInit()
    {
        m_Com_Techs = new Com_Tech[10];
        m_Com_Techs[0] = m_Com_Tech1;
        m_Com_Techs[1] = m_Com_Tech2;
        m_Com_Techs[2] = m_Com_Tech3;
        m_Com_Techs[3] = m_Com_Tech4;
        m_Com_Techs[4] = m_Com_Tech5;
        m_Com_Techs[5] = m_Com_Tech6;
        m_Com_Techs[6] = m_Com_Tech7;
        m_Com_Techs[7] = m_Com_Tech8;
        m_Com_Techs[8] = m_Com_Tech9;
        m_Com_Techs[9] = m_Com_Tech10;
    }
    void OnClear()
    {
        m_Callback = null;
        m_Com_Techs = null;
        m_Select = null;
    }
    #region ExtraUIBind
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// ReferenceMap slots 0 to 9 map in order to Tech1 through Tech10. OnInit must run after them
    /// because it copies these fields into the array.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var _arr = collector.ReferenceMap;

        m_Com_Tech1 = new Com_Tech();
        m_Com_Tech1.InitGeneralObjects(_arr[0] as ExportUI);

        m_Com_Tech2 = new Com_Tech();
        m_Com_Tech2.InitGeneralObjects(_arr[1] as ExportUI);

        m_Com_Tech3 = new Com_Tech();
        m_Com_Tech3.InitGeneralObjects(_arr[2] as ExportUI);

        m_Com_Tech4 = new Com_Tech();
        m_Com_Tech4.InitGeneralObjects(_arr[3] as ExportUI);

        m_Com_Tech5 = new Com_Tech();
        m_Com_Tech5.InitGeneralObjects(_arr[4] as ExportUI);

        m_Com_Tech6 = new Com_Tech();
        m_Com_Tech6.InitGeneralObjects(_arr[5] as ExportUI);

        m_Com_Tech7 = new Com_Tech();
        m_Com_Tech7.InitGeneralObjects(_arr[6] as ExportUI);

        m_Com_Tech8 = new Com_Tech();
        m_Com_Tech8.InitGeneralObjects(_arr[7] as ExportUI);

        m_Com_Tech9 = new Com_Tech();
        m_Com_Tech9.InitGeneralObjects(_arr[8] as ExportUI);

        m_Com_Tech10 = new Com_Tech();
        m_Com_Tech10.InitGeneralObjects(_arr[9] as ExportUI);

        OnInit();
    }

    /// <summary>
    /// OnClear drops the array first. The individual fields still hold the slots, so each one can
    /// still be cleared afterwards.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;

        m_Com_Tech1.ClearGeneralObjects();
        m_Com_Tech1 = null;

        m_Com_Tech2.ClearGeneralObjects();
        m_Com_Tech2 = null;

        m_Com_Tech3.ClearGeneralObjects();
        m_Com_Tech3 = null;

        m_Com_Tech4.ClearGeneralObjects();
        m_Com_Tech4 = null;

        m_Com_Tech5.ClearGeneralObjects();
        m_Com_Tech5 = null;

        m_Com_Tech6.ClearGeneralObjects();
        m_Com_Tech6 = null;

        m_Com_Tech7.ClearGeneralObjects();
        m_Com_Tech7 = null;

        m_Com_Tech8.ClearGeneralObjects();
        m_Com_Tech8 = null;

        m_Com_Tech9.ClearGeneralObjects();
        m_Com_Tech9 = null;

        m_Com_Tech10.ClearGeneralObjects();
        m_Com_Tech10 = null;

    }
    #endregion

    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }
    /// <summary>
    /// magic.techs must hold at least ten entries. Null entries are passed to the slot as they are
    /// and never match info. The old mark is turned off first so the previous selection does not
    /// linger into the new data.
    /// </summary>
    public void SetData(string uid, MagicData magic, Action<Proto_TechData> _callback, Proto_TechData info)
    {
        if (m_Select != null)
        {
            m_Select.SetActive(false);
        }
        m_Select = null;
        SetVisible(true);
        m_Callback = _callback;
        var arr = magic.techs;
        for (int i = 0; i < 10; i++)
        {
            var tech = arr[i];
            // Copy of i for the lambda. C# shares one for-loop variable across iterations, so
            // capturing i directly would give 10 to every handler and index past the array.
            int index = i;
            m_Com_Techs[i].SetData(uid, magic, tech, (c,data) =>
            {
                if (m_Select != null)
                {
                    m_Select.SetActive(false);
                }
                m_Select = m_Com_Techs[index].m_Img_Select.gameObject;
                m_Select.SetActive(true);
                // m_Callback is read at click time, so a later SetData also redirects clicks from
                // slots bound earlier.
                if (m_Callback != null)
                    m_Callback(data);
            });
            // Preselects the slot whose TechId equals info.TechId. For example, if it matches
            // magic.techs[3], the mark of m_Com_Tech4 lights up.
            if (info != null && tech != null)
            {
                if (info.TechId == tech.TechId)
                {
                    m_Select = m_Com_Techs[i].m_Img_Select.gameObject;
                    m_Select.SetActive(true);
                }
            }
        }
    }
}
