/*
 * Shows one holiday notice. Open takes the first entry of the given NoticeList, and OnShow
 * subscribes to LoginManager events and fills the title and content. A REFRESH_HolidayNOTICE event
 * replaces them with the first entry of the new list. Both buttons close the panel, and OnDestroy
 * removes the subscription.
 */
using Cysharp.Text;
using DG.Tweening;
using Hotfix;
using Hotfix.Core;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ConfigDataManager;

public class NewYearNotice : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/newyearnotice.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_BG;
    public CustomButton m_Btn_Close;
    public TextMeshProUGUI m_Txt_Title;
    public TextMeshProUGUI m_Txt_Content;
    
    private NoticeInfomation m_Info;
    private MEventHandle mEvent;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector refCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (refCollector != null)
        {
            InitGeneralObjects(refCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] refs = collector.ReferenceMap;
        m_Btn_BG = refs[0] as Button;
        m_Btn_Close = refs[1] as CustomButton;
        m_Txt_Title = refs[2] as TextMeshProUGUI;
        m_Txt_Content = refs[3] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_BG = null;
        m_Btn_Close = null;
        m_Txt_Title = null;
        m_Txt_Content = null;
    }

    public NewYearNotice() : base(EUILayer.Popup, EUIRepelType.Ignore, EUIRepelType.Ignore)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Expects noticeVOList to hold at least one entry; only index 0 is kept. It must be set before
    /// Open, since OnShow reads m_Info.
    /// </summary>
    public void Open(NoticeList info)
    {
        m_Info = info.noticeVOList[0];
        Open();
    }

    protected override void OnShow()
    {
        mEvent = Manager<LoginManager>.Instance.OnEvent.Add(OnNoticeEvent);
        m_Btn_BG.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Txt_Title.text = m_Info.title;
        m_Txt_Content.text = m_Info.content;
    }
    protected override void OnDestroy()
    {
        Manager<LoginManager>.Instance.OnEvent.Remove(mEvent);
    }

    private void OnNoticeEvent(LOGIN_TYPE_EVENT type, object obj)
    {
        switch (type)
        {
            case LOGIN_TYPE_EVENT.REFRESH_HolidayNOTICE:
                // The event object is cast with as, so it must be a NoticeList with at least one
                // entry; the new text overwrites what is shown without changing m_Info.
                var notice = (obj as NoticeList).noticeVOList[0];
                m_Txt_Title.text = notice.title;
                m_Txt_Content.text = notice.content;
                break;
        }
    }
}
