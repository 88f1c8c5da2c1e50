/*
 * Shows one page of up to five nearby characters as head buttons, the page being a slice of a
 * shared CharacterData list. InitGeneralObjects builds the five Com_PlayerHead children and the
 * split marker from fixed ReferenceMap slots. OnInit then gathers them into an array and attaches
 * a click handler to each. SetData stores the list and the page index, and the handlers read both
 * at click time, so a click resolves against whatever SetData last stored. A click requests that
 * character's info, which showPlayerInfo opens in PlayerInfoPanel, and also walks the main player
 * toward the character's map position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Com_NearbyItem : IUIGeneral
{
    #region 模板代码
    public const string RESPATH = "assets/res/prefabs/ui/panels/nearby/com_nearbyitem.prefab";
    public ReferenceCollector collector = null;

    public Com_PlayerHead m_Com_PlayerHead1;
    public Com_PlayerHead m_Com_PlayerHead2;
    public Com_PlayerHead m_Com_PlayerHead3;
    public Com_PlayerHead m_Com_PlayerHead4;
    public Com_PlayerHead m_Com_PlayerHead5;
    public GameObject m_Obj_Split;

    /// <summary>
    /// Holds the caller's list by reference, not a copy. Later changes to it are seen by the click
    /// handlers.
    /// </summary>
    private List<CharacterData> m_Infos;
    private Com_PlayerHead[] m_Btn_Players;
    /// <summary>
    /// Page number. Page n covers list entries n*5 through n*5+4.
    /// </summary>
    private int m_Index;

    void OnInit()
    {
        m_Btn_Players = new Com_PlayerHead[5];
        m_Btn_Players[0] = m_Com_PlayerHead1;
        m_Btn_Players[1] = m_Com_PlayerHead2;
        m_Btn_Players[2] = m_Com_PlayerHead3;
        m_Btn_Players[3] = m_Com_PlayerHead4;
        m_Btn_Players[4] = m_Com_PlayerHead5;
        for (int i = 0; i < 5; i++)
        {
            // A per-iteration copy of the loop variable. Without it, every lambda would share the
            // single for-loop variable and read 5 after the loop ends.
            var index = i;
            m_Btn_Players[i].button.onClick.AddListener(() =>
            {
                // Maps a slot to a list position. For example, page 2 and slot 3 give 2*5+3 = 13.
                var indexBig = m_Index * 5 + index;
                // Requests the character's info by id, and showPlayerInfo receives the result.
                PlayerDataHolder.initQueryCharacterInfo(m_Infos[indexBig].id,null, showPlayerInfo);
                // Also starts walking the main player to the character's tile coordinates.
                Manager<PlayerManager>.Instance.walkSystem.MoveTo(new Vector2Int(m_Infos[indexBig].x, m_Infos[indexBig].y));
            });
        }
    }

    void OnClear()
    {
        m_Btn_Players = null;
        m_Infos = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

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
        var UnityEngineObjects = collector.ReferenceMap;
        // Slots 0 to 4 must hold the head prefabs as ExportUI, and slot 5 the split object,
        // matching the prefab's order.
        m_Com_PlayerHead1 = new Com_PlayerHead();
        m_Com_PlayerHead1.InitGeneralObjects(UnityEngineObjects[0] as ExportUI);
        m_Com_PlayerHead2 = new Com_PlayerHead();
        m_Com_PlayerHead2.InitGeneralObjects(UnityEngineObjects[1] as ExportUI);
        m_Com_PlayerHead3 = new Com_PlayerHead();
        m_Com_PlayerHead3.InitGeneralObjects(UnityEngineObjects[2] as ExportUI);
        m_Com_PlayerHead4 = new Com_PlayerHead();
        m_Com_PlayerHead4.InitGeneralObjects(UnityEngineObjects[3] as ExportUI);
        m_Com_PlayerHead5 = new Com_PlayerHead();
        m_Com_PlayerHead5.InitGeneralObjects(UnityEngineObjects[4] as ExportUI);
        m_Obj_Split = UnityEngineObjects[5] as GameObject;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Com_PlayerHead1.ClearGeneralObjects();
        m_Com_PlayerHead1 = null;
        m_Com_PlayerHead2.ClearGeneralObjects();
        m_Com_PlayerHead2 = null;
        m_Com_PlayerHead3.ClearGeneralObjects();
        m_Com_PlayerHead3 = null;
        m_Com_PlayerHead4.ClearGeneralObjects();
        m_Com_PlayerHead4 = null;
        m_Com_PlayerHead5.ClearGeneralObjects();
        m_Com_PlayerHead5 = null;
        m_Obj_Split = null;
    }
    #endregion

    void showPlayerInfo(Proto_PlayerInfo info)
    {
        PlayerInfoData data = new PlayerInfoData();
        // Wraps the received info with ismid set before opening the panel.
        data.info = info;
        data.ismid = true;
        UIManager.GetUIPanel<PlayerInfoPanel>().Open(data, "");
    }

    public void SetData(List<CharacterData> _infos, int index)
    {
        m_Index = index;
        m_Infos = _infos;
        // Computes the slice bounds. With 12 entries and index 2, start is 10 and end is clamped
        // from 15 to 12, so only slots 0 and 1 are filled.
        int start = index * 5, end = start + 5;
        if (end > _infos.Count)
            end = _infos.Count;

        // Hides every slot first, so heads from a previous, fuller page don't stay visible on a
        // shorter one.
        for (int i = 0; i < 5; i++)
        {
            m_Btn_Players[i].collector.gameObject.SetActive(false);
        }

        for (int i = start; i < end; i++)
        {
            // Converts the list position into a slot within this page.
            var idx = i - start;
            m_Btn_Players[idx].SetData(_infos[i]);
            m_Btn_Players[idx].collector.gameObject.SetActive(true);
        }
        // The split is shown only when entries remain after this page. With 12 entries, page 1
        // (end 10) shows it and page 2 (end 12) hides it.
        if (end < _infos.Count)
        {
            m_Obj_Split.SetActive(true);
        }
        else
        {
            m_Obj_Split.SetActive(false);
        }
    }
}
