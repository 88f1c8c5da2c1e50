using Hotfix;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using Hotfix.Core;

public class Com_BattleCountDown : IUIGeneral
{
	// 预设相对路径
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_battlecountdown.prefab";

    // 控制器
    public ReferenceCollector collector;

    ///<summary> 
    ///操作倒计时；文本显示
    ///</summary>
    public CustomText m_UTxt_Time;

	MEventHandle m_Event;
    #region 基础

    void OnInit()
    {
        m_Event = Manager<BattleManager>.Instance.OnEvent.Add(OnEvent);
    }

    void OnClear()
    {
        Manager<BattleManager>.Instance.OnEvent.Remove(m_Event);
        m_Event = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 界面初始化时执行一次
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector com = collectorObj.GetComponent<ReferenceCollector>();
        if (com != null)
        {
            InitGeneralObjects(com);
        }
    }

    /// <summary>
    /// 界面初始化时执行一次
    /// </summary>
    /// <param name="collector"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_UTxt_Time = objs[0] as CustomText;
        OnInit();
    }

    /// <summary>
    /// 界面销毁时执行一次
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_UTxt_Time= null;
    }

    #endregion

    #region 事件

    void OnEvent(BATTLE_TYPE_EVENT type, object _obj)
    {
        if (type == BATTLE_TYPE_EVENT.COUNTDOWN) 
        {
            int time = (int)_obj;
            m_UTxt_Time.text = time.ToString();
            SetVisible(time > 0);
        }
    }

    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }


    #endregion

}
