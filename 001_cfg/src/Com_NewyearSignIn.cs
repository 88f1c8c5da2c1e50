/*
 * Binds a sign-in panel's prefab references, then fills fourteen reward slots from an activity
 * message and highlights the slot after the last flagged day. SetSignInView reuses slot wrappers
 * cloned from a template item. It hides every slot, re-enables the first fourteen, and toggles
 * each slot's status child from the matching Month flag. The submit button reads the activity id
 * and uid that the latest SetSignInView stored. InitGeneralObjects must run first, because OnInit
 * creates the slot list that SetSignInView walks.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using cfg.Item;
using cfg.Active;
using T_Money = cfg.Award_s;
using cfg.Mobile;
using System.Collections.Generic;

public class Com_NewyearSignIn : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_newyearsignin.prefab";
    public ReferenceCollector collector;
    //---property define begin
    public TextMeshProUGUI m_Txt_Time; //总时长
    public GameObject m_Obj_Item; //签到道具
    public Com_Item m_Com_Item;
    public CustomButton m_Btn_Submit; //领取
    //---property define end

    List<Com_Item> m_signInItemList;
    /// <summary>
    /// Index of the last slot whose Month flag was true in the latest SetSignInView; it is -1 when
    /// none was, so the selection lands on slot 0.
    /// </summary>
    private int lightIndex = -1;
    /// <summary>
    /// Stays -1 until SetSignInView stores ActivityId, and the submit listener sends nothing while
    /// it is -1.
    /// </summary>
    private int m_activityId = -1;
    private string m_Uid;

    //---OnInit
    private void OnInit()
    {
        m_signInItemList = new List<Com_Item>();
        // Added once per init; it reads m_Uid and m_activityId at click time, so it always uses
        // the values from the latest SetSignInView.
        m_Btn_Submit.onClick.AddListener(delegate ()
        {
            if (m_activityId > -1)
            {
                Manager<ActivityManager>.Instance.SendActivity("新春签到", m_Uid, 0, m_activityId, "", 0);
            }
        });
    }
    //---clear
    private void OnClear()
    {
        if (m_signInItemList != null)
        {
            foreach (Com_Item item in m_signInItemList)
            {
                item.ClearGeneralObjects();
            }

            m_signInItemList.Clear();
            // With the list set to null, InitGeneralObjects has to run again before SetSignInView
            // can be used.
            m_signInItemList = null;
        }
    }

    //---debug mode
    public string GetResPath() //获得prefab路径
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)   //根据物体初始化此类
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
        // Entries are read by fixed position, so their order must match the prefab's collector.
        var objs = collector.ReferenceMap;
        //---property init...
        m_Txt_Time = objs[0] as TextMeshProUGUI;
        m_Obj_Item = objs[1] as GameObject;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[2] as ExportUI);
        m_Btn_Submit = objs[3] as CustomButton;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        //---property clear...
        m_Txt_Time = null;
        m_Obj_Item = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Btn_Submit = null;
    }

    public void SetSignInView(Proto_SC_Activity rInfo, string rUid)
    {
        lightIndex = -1;
        m_Uid = rUid;
        // Hides every existing slot first; the loop below re-enables only the fourteen it fills.
        foreach (var item in m_signInItemList)
        {
            item.collector.gameObject.SetActive(false);
        }

        m_Txt_Time.text = rInfo.Time + "分钟";


        // The slot count is fixed at fourteen, so rInfo.Item and rInfo.Month each need at least
        // fourteen entries.
        for (int i = 0; i < 14; i++)
        {
            Com_Item item;
            if (m_signInItemList.Count > i)
            {
                item = m_signInItemList[i];
            }
            else
            {
                item = new Com_Item();
                // Clones the template item's collector under m_Obj_Item, so new slots sit in that
                // container.
                var itemCollector = GameObject.Instantiate(m_Com_Item.collector, m_Obj_Item.transform);
                item.InitGeneralObjects(itemCollector);
                m_signInItemList.Add(item);

            }
            item.collector.gameObject.SetActive(true);
            var rItemInfo = rInfo.Item[i];
            item.SetData(rItemInfo);
            // A count shows only above one: Pile 1 leaves the text blank, and Pile 5 shows "5".
            if (rItemInfo.Pile > 1)
            {
                item.m_Txt_Num.text = rItemInfo.Pile.ToString();
            }
            else
            {
                item.m_Txt_Num.text = "";
            }
            item.collector.transform.Find("status").gameObject.SetActive(rInfo.Month[i]);
            // Ends as the highest flagged index; for example, flags true at 0 to 2 leave
            // lightIndex at 2.
            if (rInfo.Month[i])
            {
                lightIndex = i;
            }

            // Assigned rather than added, so a reused slot drops its previous handler; rItemInfo
            // is captured per iteration.
            item.Button.onClick = delegate (GameObject go)
            {
                Manager<ItemManager>.Instance.ShowItemTemplate(rItemInfo.Id);
            };

        }

        m_activityId = rInfo.ActivityId;

        for (int i = 0; i < m_signInItemList.Count; i++)
        {
            // Selects the slot after the last flagged one: lightIndex 2 selects slot 3. If all
            // fourteen flags are true, lightIndex is 13 and no slot matches 14.
            if (i == lightIndex + 1)
            {
                m_signInItemList[i].m_Obj_Select.SetActive(true);
            }
            else
            {
                m_signInItemList[i].m_Obj_Select.SetActive(false);
            }
        }



    }
}
