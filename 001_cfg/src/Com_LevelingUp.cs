/*
 * Shows a leveling reward list. SetLevelingList writes the player's level, reorders the server's
 * entries so those with status 2 come last, and fills one row per entry. Rows are pooled in
 * m_activityLists, cloned on demand from the template row under the scroll view's content and
 * reused on later calls. Each row's button sends a claim for its entry id and the activity id, and
 * its item opens an item tooltip. OnInit creates the lists that OnClear releases.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using cfg.Item;

public class Com_LevelingUp : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_levelingup.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Level;
    public ScrollRect m_URollv_Infos;
    /// <summary>
    /// Template row that new rows are cloned from; this class does not fill the template's own
    /// fields.
    /// </summary>
    public Com_ActivityListInfo m_Com_ActivityListInfo;

    /// <summary>
    /// Pool of row wrappers, index-aligned with m_DataList; SetLevelingList grows it as needed and
    /// never shrinks it.
    /// </summary>
    List<Com_ActivityListInfo> m_activityLists;
    /// <summary>
    /// Entries in display order, rebuilt by SortList on each call.
    /// </summary>
    List<Proto_ActivityData> m_DataList;
    string m_Uid;
    void OnInit()
    {
        m_activityLists = new List<Com_ActivityListInfo>();
        m_DataList = new List<Proto_ActivityData>();
    }

    void OnClear()
    {
        // Releases each pooled row's references before the pool itself is dropped.
        if(m_activityLists!=null)
        {
            foreach (var activityInfo in m_activityLists)
            {
                activityInfo.ClearGeneralObjects();
            }
            m_activityLists.Clear();
            m_activityLists = null;
        }   
    
        m_DataList.Clear();
        m_DataList = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
            InitGeneralObjects(refer);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Txt_Level = objs[0] as TextMeshProUGUI;
        m_URollv_Infos = objs[1] as ScrollRect;
        m_Com_ActivityListInfo = new Com_ActivityListInfo();
        m_Com_ActivityListInfo.InitGeneralObjects(objs[2] as ExportUI);
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Txt_Level = null;
        m_URollv_Infos = null;
        m_Com_ActivityListInfo.ClearGeneralObjects();
        m_Com_ActivityListInfo = null;
    }

    public void SetLevelingList(Proto_SC_Activity rInfo, string rUid)
    {
        m_Uid = rUid;
        // The level comes from the player data for rUid, not from rInfo.
        m_Txt_Level.text = PlayerDataHolder.GetPlayerFromUid(rUid).level.ToString();
        SortList(rInfo);
        Com_ActivityListInfo tCom_ActivityListInfo;
        for (int i = 0; i < m_DataList.Count; i++)
        {
            var info = m_DataList[i];
            // Reuses the row at this index if one exists; otherwise it clones the template under
            // the scroll content and adds the clone to the pool.
            if (m_activityLists.Count > i)
            {
                tCom_ActivityListInfo = m_activityLists[i];
            }
            else
            {
                tCom_ActivityListInfo = new Com_ActivityListInfo();
                var obj = GameObject.Instantiate(m_Com_ActivityListInfo.collector, m_URollv_Infos.content);
                tCom_ActivityListInfo.InitGeneralObjects(obj);
                m_activityLists.Add(tCom_ActivityListInfo);
            }
            // Rows are reused across calls, so old listeners are removed first; otherwise one
            // click would send a claim for every earlier binding.
            tCom_ActivityListInfo.m_Btn_Submit.onClick.RemoveAllListeners();
            // info and rInfo are captured per iteration, so each button claims its own entry id.
            tCom_ActivityListInfo.m_Btn_Submit.onClick.AddListener(delegate()
            {
                Manager<ActivityManager>.Instance.SendActivity("练级达人奖励领取", m_Uid, info.Id, rInfo.ActivityId);
            });
            tCom_ActivityListInfo.collector.gameObject.SetActive(true);
            tCom_ActivityListInfo.m_Com_Item.SetData(info.Item, true, false, false);
            // Only piles above one get a count label; for example, Pile 5 shows "X5".
            if (info.Item.Pile > 1)
            {
                tCom_ActivityListInfo.m_Com_Item.m_Txt_Num.text = string.Format("X{0}", info.Item.Pile);
            } 
            tCom_ActivityListInfo.m_Txt_Msg.text = info.Memo;
            // Status 1 enables the button and shows the dot, status 0 greys the button out, and
            // any other status hides the button and shows the received image.
            if (info.Status == 1)//已完成 可领取
            {
                tCom_ActivityListInfo.m_Btn_Submit.Title.text = "领 取";
                tCom_ActivityListInfo.m_Btn_Submit.SetGray(false);
                tCom_ActivityListInfo.m_Com_Item.m_Obj_Dot.SetActive(true);
                tCom_ActivityListInfo.m_Img_Receive.gameObject.SetActive(false);
                tCom_ActivityListInfo.m_Btn_Submit.gameObject.SetActive(true);
            }
            else
            {
                tCom_ActivityListInfo.m_Com_Item.m_Obj_Dot.SetActive(false);
                if (info.Status == 0)//未达成
                {
                    tCom_ActivityListInfo.m_Btn_Submit.Title.text = "未达成";
                    tCom_ActivityListInfo.m_Btn_Submit.SetGray(true);
                    tCom_ActivityListInfo.m_Img_Receive.gameObject.SetActive(false);
                    tCom_ActivityListInfo.m_Btn_Submit.gameObject.SetActive(true);
                }
                else//已领取
                {
                    tCom_ActivityListInfo.m_Btn_Submit.Title.text = "已领取";
                    tCom_ActivityListInfo.m_Img_Receive.gameObject.SetActive(true);
                    tCom_ActivityListInfo.m_Btn_Submit.gameObject.SetActive(false);
                }
            }
            // Assigned rather than added, so a reused row's item opens only the current entry's
            // tooltip.
            tCom_ActivityListInfo.m_Com_Item.Button.onClick = delegate (GameObject go)
            {
				Manager<ItemManager>.Instance.ShowItemTemplate(info.Item.Id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            };
        }
    }

    private void SortList(Proto_SC_Activity rInfo)
    {
        // Stable partition: entries with status 2 move to the end and all others keep their order,
        // so statuses [2,1,0,2,1] become [1,0,1,2,2].
        List<Proto_ActivityData> tEndData = new List<Proto_ActivityData>();
        // Cleared first so the fill loop sees only this call's entries.
        m_DataList.Clear();
        for (int i = 0; i < rInfo.ListInfo.Count; i++)
        {
            if (rInfo.ListInfo[i].Status == 2)
            {
                tEndData.Add(rInfo.ListInfo[i]);
            }
            else
            {
                m_DataList.Add(rInfo.ListInfo[i]);
            }
        }
        if (tEndData.Count > 0)
        {
            for (int i = 0; i < tEndData.Count; i++)
            {
                m_DataList.Add(tEndData[i]);
            }
        }
    }
}
