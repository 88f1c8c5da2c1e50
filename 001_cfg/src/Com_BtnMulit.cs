/*
 * Binds one row of the multi-character panel. InitGeneralObjects pulls the widgets out of the
 * ReferenceCollector by fixed index, builds the nested Com_PlayerMulit, and then lets OnInit wire
 * the row's own button. SetData either fills the row from a Proto_PlayerInfo or hides it, and
 * marks the row offline when both Online and Offline are zero. Row clicks pass a one-second
 * throttle before they invoke m_Action, which the owning panel assigns. ClearGeneralObjects runs
 * OnClear first and then drops every reference, including the nested component.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class Com_BtnMulit : IUIGeneral
{
    #region 模板代码
    public const string RESPATH = "assets/res/prefabs/ui/panels/mulitpanel/com_btnmulit.prefab";
    public ReferenceCollector collector = null;
    public GameObject m_Obj_HighLightImg;
    public Com_PlayerMulit m_Com_PlayerMulit;
    public TextMeshProUGUI m_Txt_PlayerName;
    public TextMeshProUGUI m_Txt_JobTable;
    public TextMeshProUGUI m_Txt_Job;
    public Image m_Img_healthyflag;
    public GameObject m_Obj_Offline;
    public CustomButton Btn_Head;
    public CustomButton Btn_Mulit;
    /// <summary>
    /// Invoked by OnClickMulit once the throttle passes. The owner sets it after initialisation,
    /// and OnClear resets it to null.
    /// </summary>
    public Action m_Action;
    /// <summary>
    /// Time.time of the last accepted row click. It is zero after OnClear, so a click right after a
    /// clear is throttled only during the first second of play time.
    /// </summary>
    private float m_ClickTime;

    /// <summary>
    /// 控件初始化
    /// </summary>
    void OnInit()
    {
        // The head button belongs to the nested component, so m_Com_PlayerMulit must already
        // exist. InitGeneralObjects builds it before it calls OnInit.
        Btn_Head = m_Com_PlayerMulit.Button;
        // The row button is a component on the collector's own GameObject, not an entry in its
        // ReferenceMap.
        Btn_Mulit = collector.GetComponent<CustomButton>();
        Btn_Mulit.onClick.AddListener(OnClickMulit);
        // The highlight starts hidden and changes only through SetSelectStatus.
        m_Obj_HighLightImg.SetActive(false);
    }

    /// <summary>
    /// 清理控件和数据
    /// </summary>
    void OnClear()
    {
        Btn_Head = null;
        Btn_Mulit = null;
        m_Action = null;
        m_ClickTime = 0;
    }

    /// <summary>
    /// 预设路径
    /// </summary>
    /// <returns></returns>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 获取组件
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 获取组件
    /// </summary>
    /// <param name="collector"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Indices 0 to 6 must follow the order of the prefab's ReferenceMap. A slot of the wrong
        // type yields null through the as casts rather than an exception.
        var UnityEngineObjects = collector.ReferenceMap;
        m_Obj_HighLightImg = UnityEngineObjects[0] as GameObject;
        m_Com_PlayerMulit = new Com_PlayerMulit();
        m_Com_PlayerMulit.InitGeneralObjects(UnityEngineObjects[1] as ExportUI);
        m_Txt_PlayerName = UnityEngineObjects[2] as TextMeshProUGUI;
        m_Txt_JobTable = UnityEngineObjects[3] as TextMeshProUGUI;
        m_Txt_Job = UnityEngineObjects[4] as TextMeshProUGUI;
        m_Img_healthyflag = UnityEngineObjects[5] as Image;
        m_Obj_Offline = UnityEngineObjects[6] as GameObject;
        OnInit();
    }

    /// <summary>
    /// 清理
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Obj_HighLightImg = null;
        m_Com_PlayerMulit.ClearGeneralObjects();
        m_Com_PlayerMulit = null;
        m_Txt_PlayerName = null;
        m_Txt_JobTable = null;
        m_Txt_Job = null;
        m_Img_healthyflag = null;
        m_Obj_Offline = null;
    }
    #endregion

    public void SetData(Proto_PlayerInfo info)
    {
        // The row is shown only for a non-null info with a non-empty Uid. Anything else falls
        // through to the line that hides the whole row.
        if (info != null && !string.IsNullOrEmpty(info.Uid))
        {
            collector.gameObject.SetActive(true);
            m_Com_PlayerMulit.SetData(info);
            m_Txt_PlayerName.text = info.Name;
            m_Txt_Job.text = info.Job;

            // Offline means both counters are zero. For example, Online 0 with Offline 1 is not
            // offline, so the indicator stays hidden and the head button stays clickable.
            bool isoffline = info.Online == 0 && info.Offline == 0;
            m_Obj_Offline.SetActive(isoffline);
            // The health flag sprite is chosen by PetManager from the Injury value.
            m_Img_healthyflag.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.Injury));
            Btn_Head.interactable = !isoffline;
            return;
        }
        collector.gameObject.SetActive(false);
    }

    public void SetSelectStatus(bool flg)
    {
        m_Obj_HighLightImg.SetActive(flg);
    }

    private void OnClickMulit()
    {
        // With m_ClickTime at 10.0, a click at 10.6 shows the tip and returns without moving the
        // reference time. A click at 11.0 passes and becomes the new reference.
        if (Time.time - m_ClickTime < 1)
        {
            Manager<NotifyManager>.Instance.Tip("你操作太频繁了，休息一下吧！");
            return;
        }
        m_ClickTime = Time.time;
        m_Action?.Invoke();
    }
}
