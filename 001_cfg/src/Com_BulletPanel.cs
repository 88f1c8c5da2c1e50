/*
 * Spreads queued watch-battle bullet messages across eight Com_BulletRoad lanes.
 * InitGeneralObjects builds the lanes from ReferenceMap 0–7 and then calls OnInit. OnInit gathers
 * the lanes into an array, subscribes to ChatManager events and reads the "BulletSwitch"
 * preference, which defaults to on (1). Each SpawnBullet call takes one message from
 * BattleWatchManager's queue and, while the switch is 1, sends it down a randomly drawn lane.
 * Upper lanes are drawn before lower ones, with no lane reused until all eight are used. A
 * SHOW_BATTLEBULLET event turns the switch on or off, and turning it off clears every lane.
 */
using System.Collections.Generic;
using Hotfix.Core;
using UnityEngine;

public class Com_BulletPanel : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_bulletpanel.prefab";

    #region 控件声明
    public ReferenceCollector collector;
    public Com_BulletRoad m_Com_BulletRoad1;
    public Com_BulletRoad m_Com_BulletRoad2;
    public Com_BulletRoad m_Com_BulletRoad3;
    public Com_BulletRoad m_Com_BulletRoad4;
    public Com_BulletRoad m_Com_BulletRoad5;
    public Com_BulletRoad m_Com_BulletRoad6;
    public Com_BulletRoad m_Com_BulletRoad7;
    public Com_BulletRoad m_Com_BulletRoad8;
    #endregion

    /// <summary>
    /// Handle returned by OnEvent.Add. OnClear needs it to unsubscribe.
    /// </summary>
    private MEventHandle m_Event;
    private Com_BulletRoad[] m_BulletRoad;
    /// <summary>
    /// Only the value 1 allows spawning. A value of 0 received through the event also clears the
    /// lanes on screen.
    /// </summary>
    private int m_Switch;
    /// <summary>
    /// The numbers are indices into m_BulletRoad. High holds roads 3–6 and low holds roads 1, 2, 7
    /// and 8, so each lane belongs to exactly one group.
    /// </summary>
    int[] highGroup = new int[] { 2, 3, 4, 5 };
    int[] lowGroup = new int[] { 0, 1, 6, 7 };
    /// <summary>
    /// Working pools that are drawn from without replacement and refilled from highGroup and
    /// lowGroup once both are empty.
    /// </summary>
    List<int> m_RoadGroupHigh;
    List<int> m_RoadGroupLow;

    #region 系统函数
    private void OnInit()
    {
        m_BulletRoad = new Com_BulletRoad[]{ m_Com_BulletRoad1 , m_Com_BulletRoad2, m_Com_BulletRoad3, m_Com_BulletRoad4, m_Com_BulletRoad5, m_Com_BulletRoad6,m_Com_BulletRoad7,m_Com_BulletRoad8 };
        m_Event = Manager<ChatManager>.Instance.OnEvent.Add(OnBulletEvent);
        // This class only reads the key and never writes it. When the key is missing, bullets
        // start switched on.
        if (PlayerPrefs.HasKey("BulletSwitch"))
        {
            m_Switch = PlayerPrefs.GetInt("BulletSwitch");
        }
        else
        {
            m_Switch = 1;
        }

        m_RoadGroupHigh = new List<int>();
        m_RoadGroupLow = new List<int>();
    }

    private void OnClear()
    {
        Manager<ChatManager>.Instance.OnEvent.Remove(m_Event);
        m_RoadGroupLow.Clear();
        m_RoadGroupHigh.Clear();
    }
    #endregion

    #region 虚拟函数
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
        {
            InitGeneralObjects(refer);
        }
    }

    /// <summary>
    /// ReferenceMap entries 0–7 must be ExportUI lane objects in order. OnInit runs last because it
    /// copies the eight fields into m_BulletRoad.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        //Init Obj
        this.m_Com_BulletRoad1 = new Com_BulletRoad();
        this.m_Com_BulletRoad1.InitGeneralObjects(collector.ReferenceMap[0] as ExportUI);
        this.m_Com_BulletRoad2 = new Com_BulletRoad();
        this.m_Com_BulletRoad2.InitGeneralObjects(collector.ReferenceMap[1] as ExportUI);
        this.m_Com_BulletRoad3 = new Com_BulletRoad();
        this.m_Com_BulletRoad3.InitGeneralObjects(collector.ReferenceMap[2] as ExportUI);
        this.m_Com_BulletRoad4 = new Com_BulletRoad();
        this.m_Com_BulletRoad4.InitGeneralObjects(collector.ReferenceMap[3] as ExportUI);
        this.m_Com_BulletRoad5 = new Com_BulletRoad();
        this.m_Com_BulletRoad5.InitGeneralObjects(collector.ReferenceMap[4] as ExportUI);
        this.m_Com_BulletRoad6 = new Com_BulletRoad();
        this.m_Com_BulletRoad6.InitGeneralObjects(collector.ReferenceMap[5] as ExportUI);
        this.m_Com_BulletRoad7 = new Com_BulletRoad();
        this.m_Com_BulletRoad7.InitGeneralObjects(collector.ReferenceMap[6] as ExportUI);
        this.m_Com_BulletRoad8 = new Com_BulletRoad();
        this.m_Com_BulletRoad8.InitGeneralObjects(collector.ReferenceMap[7] as ExportUI);
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        //Clear obj
        this.m_Com_BulletRoad1.ClearGeneralObjects();
        this.m_Com_BulletRoad1 = null;
        this.m_Com_BulletRoad2.ClearGeneralObjects();
        this.m_Com_BulletRoad2 = null;
        this.m_Com_BulletRoad3.ClearGeneralObjects();
        this.m_Com_BulletRoad3 = null;
        this.m_Com_BulletRoad4.ClearGeneralObjects();
        this.m_Com_BulletRoad4 = null;
        this.m_Com_BulletRoad5.ClearGeneralObjects();
        this.m_Com_BulletRoad5 = null;
        this.m_Com_BulletRoad6.ClearGeneralObjects();
        this.m_Com_BulletRoad6 = null;
        this.m_Com_BulletRoad7.ClearGeneralObjects();
        this.m_Com_BulletRoad7 = null;
        this.m_Com_BulletRoad8.ClearGeneralObjects();
        this.m_Com_BulletRoad8 = null;
    }
    #endregion

    public void SpawnBullet()
    {
        // The message is dequeued before the switch check. While bullets are off, each call throws
        // one queued message away rather than letting the queue grow.
        Queue<Proto_SC_WatchBattle> bulletQue = Manager<BattleWatchManager>.Instance.m_BulletQue;
        if (bulletQue.Count <= 0)
            return;

        var msg = bulletQue.Dequeue();
        if (m_Switch != 1)
            return;

        // Trace of a cycle: the first call fills low with [0,1,6,7] and high with [2,3,4,5]. Calls
        // 1–4 use the high lanes in random order, calls 5–8 use the low lanes, and call 9 refills
        // both.
        if (m_RoadGroupLow.Count <= 0 && m_RoadGroupHigh.Count <= 0)
        {
            m_RoadGroupLow.AddRange(lowGroup);
            m_RoadGroupHigh.AddRange(highGroup);
        }

        int roadIndex = -1;
        //优先高位通道
        if (m_RoadGroupHigh.Count > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so index is always a
            // valid position in the list.
            var index = Random.Range(0, m_RoadGroupHigh.Count);
            roadIndex = m_RoadGroupHigh[index];
            m_RoadGroupHigh.RemoveAt(index);
        }
        else if (m_RoadGroupLow.Count > 0)
        {
            var index = Random.Range(0, m_RoadGroupLow.Count);
            roadIndex = m_RoadGroupLow[index];
            m_RoadGroupLow.RemoveAt(index);
        }

        if (roadIndex == -1)
            return;

        m_BulletRoad[roadIndex].Spawn(msg);
    }

    private void OnBulletEvent(CHAT_TYPE_EVENT type, object obj)
    {
        if(type == CHAT_TYPE_EVENT.SHOW_BATTLEBULLET)
        {
            // obj must be a boxed int, or this cast throws. The new value replaces m_Switch
            // whatever it is, but only 0 triggers a clean.
            m_Switch = (int)obj;
            if(m_Switch == 0)
            {
                CleanBullet();
                Manager<NotifyManager>.Instance.Tip("已关闭弹幕");
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("已开启弹幕");
            }
        }
    }

    /// <summary>
    /// Each lane hides its in-flight bullets and kills their tweens, while keeping its pooled
    /// objects.
    /// </summary>
    public void CleanBullet()
    {
        for (int i = 0; i < m_BulletRoad.Length; i++)
        {
            m_BulletRoad[i].CleanBullet();
        }
    }
}
