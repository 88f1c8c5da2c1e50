/*
 * Battle watch panel whose end button dispatches FORCE_EXIT on the BattleManager event and then
 * sends the battle command "U"; SetEnabled shows or hides the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Com_BattleWatch : IUIGeneral {
    #region general
    public const  string      RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_battlewatch.prefab";
    public ReferenceCollector collector;
    #endregion
    public GameObject m_Obj_End;
    public CustomButton m_Btn_End;

    private void OnInit()
    {
        m_Btn_End.onClick.AddListener(OnClickEnd);
    }
    private void OnClear()
    {
    }


    #region external
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector t_ReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (null != t_ReferenceCollector)
        {
            InitGeneralObjects(t_ReferenceCollector);
        }
    }

    /// <summary>
    /// ReferenceMap order is fixed: 0 is the end object and 1 the end button; OnInit needs the
    /// button, so it runs last.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] _rObjects = collector.ReferenceMap;
        m_Obj_End = _rObjects[0] as GameObject;
        m_Btn_End = _rObjects[1] as CustomButton;
         
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector                  = null;    
        m_Obj_End = null;
        m_Btn_End = null;
    }
    #endregion

    #region extra
    /// <summary>
    /// Toggles the collector's root GameObject, which holds every widget of this panel.
    /// </summary>
    public void SetEnabled(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }

    #endregion

    #region function
    private void OnClickEnd()
    {
        // The exit event is dispatched before the command is sent, so listeners react first.
        Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.FORCE_EXIT, null);
        Manager<BattleManager>.Instance.SendBattleCommond("U");
    }
    #endregion
}
