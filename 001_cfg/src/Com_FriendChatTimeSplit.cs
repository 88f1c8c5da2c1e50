/*
 * Binds one TextMeshPro label from a prefab's ReferenceCollector so other code can set the
 * time-split text, and drops the references again on teardown.
 */
using System; using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoliCore;
using TMPro;
using DG.Tweening;
using Hotfix.Battle;
using Google.Protobuf;
using Hotfix.Lobby;
using Hotfix.PerformanceCenter;
public class Com_FriendChatTimeSplit : IUIGeneral
{
        public const string RESPATH = "assets/res/prefabs/ui/panels/friendpanel/com_friendchattimesplit.prefab";

    public ReferenceCollector collector;



    public TMPro.TextMeshProUGUI m_Txt_TimeSplit;

    public string GetResPath() { return RESPATH; }

    // IUIGeneral
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        // A GameObject without a ReferenceCollector is skipped silently, which leaves every field
        // unchanged.
        if (rc != null) InitGeneralObjects(rc);
    }

    /// <summary>
    /// 绑定组件，在类初始化的时候执行
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        
        var index = 0;

        // ReferenceMap is read by position, so entry 0 must be the label; the as cast yields null
        // instead of throwing if that entry has another type.
        m_Txt_TimeSplit = collector.ReferenceMap[index++] as TMPro.TextMeshProUGUI;
    }

    /// <summary>
    /// 解绑组件，清理组件引用，在类销毁时调用
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;


        m_Txt_TimeSplit = null;
    }
}
