/*
 * Shows a list of notices as title toggles, with the selected entry's banner and text in a detail
 * area. Open stores the NoticeList, and OnShow wires the buttons, restores the not-show-today
 * toggle from PlayerPrefs and calls RefreshUI. A REFRESH_NOTICE event replaces the list and
 * refreshes again. Title toggles are cloned from a template once per index and kept in titleDict
 * across refreshes. On destroy, a set not-show-today flag records today's date under
 * ShowNoticeTime.
 */
using Hotfix.Core;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ConfigDataManager;

public class NoticePanel : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/noticepanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_BG;
    public ScrollRect m_URollv_TitleList;
    public Com_TitleToggle m_Com_TitleToggle;
    public Toggle m_UTog_NotShowToday;
    public GameObject m_Obj_Notice;
    public Image m_Img_Banner;
    public GameObject m_Obj_scrollview;
    public TextMeshProUGUI m_Txt_NoticeMsg;
    public GameObject m_Obj_Empty;
    public CustomButton m_Btn_Close;
    
    /// <summary>
    /// Current notice list; Open and REFRESH_NOTICE events replace it, and toggle listeners read it
    /// when they fire.
    /// </summary>
    private NoticeList m_Info;

    /// <summary>
    /// Title toggle wrappers keyed by list index, kept across refreshes so a shorter list only
    /// hides the extras.
    /// </summary>
    private Dictionary<int, Com_TitleToggle> titleDict;
    private MEventHandle mEvent;

    private RectTransform m_scrollRect;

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
        m_URollv_TitleList = refs[1] as ScrollRect;
        m_Com_TitleToggle = new Com_TitleToggle();
        m_Com_TitleToggle.InitGeneralObjects(refs[2] as ExportUI);
        m_UTog_NotShowToday = refs[3] as Toggle;
        m_Obj_Notice = refs[4] as GameObject;
        m_Img_Banner = refs[5] as Image;
        m_Obj_scrollview = refs[6] as GameObject;
        m_Txt_NoticeMsg = refs[7] as TextMeshProUGUI;
        m_Obj_Empty = refs[8] as GameObject;
        m_Btn_Close = refs[9] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_BG = null;
        m_URollv_TitleList = null;
        m_Com_TitleToggle.ClearGeneralObjects();
        m_Com_TitleToggle = null;
        m_UTog_NotShowToday = null;
        m_Obj_Notice = null;
        m_Img_Banner = null;
        m_Obj_scrollview = null;
        m_Txt_NoticeMsg = null;
        m_Obj_Empty = null;
        m_Btn_Close = null;
    }

    public NoticePanel():base(EUILayer.Popup, EUIRepelType.Ignore, EUIRepelType.Ignore)
    {
        customRepelGroupId = 511;
    }

    public void Open(object obj)
    {
        m_Info = (NoticeList)obj;
        Open();
    }

    protected override void OnShow()
    {
        titleDict = new Dictionary<int, Com_TitleToggle>();
        mEvent = Manager<LoginManager>.Instance.OnEvent.Add(OnNoticeEvent);
        m_scrollRect = m_Obj_scrollview.GetComponent<RectTransform>();
        m_Btn_BG.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        // The choice is stored as the strings "true" or "false" under DontShowToday, and the
        // toggle is set from the same key below, with a missing key read as "false".
        m_UTog_NotShowToday.onValueChanged.AddListener((ison) =>
        {
            if(ison)
                PlayerPrefs.SetString("DontShowToday", "true");
            else
                PlayerPrefs.SetString("DontShowToday", "false");
        });
        if (PlayerPrefs.GetString("DontShowToday", "false") == "true")
        {
            m_UTog_NotShowToday.isOn = true;
        }
        else
        {
            m_UTog_NotShowToday.isOn = false;
        }
        RefreshUI();
    }
    protected override void OnDestroy()
    {
        foreach(var toggle in titleDict)
        {
            toggle.Value.ClearGeneralObjects();
        }
        titleDict.Clear();
        titleDict = null;
        Manager<LoginManager>.Instance.OnEvent.Remove(mEvent);
        // Today's date is saved under ShowNoticeTime only when the flag is set, formatted by
        // DateTime.ToString in the current culture.
        if (PlayerPrefs.GetString("DontShowToday", "false") == "true")
        {
            PlayerPrefs.SetString("ShowNoticeTime", System.DateTime.Today.ToString());
        }
    }

    /// <summary>
    /// A null list or null array closes the panel, and an empty array shows the empty view instead.
    /// Otherwise every existing toggle is hidden, then one per entry is reused or created, labelled
    /// with its title and shown with the icon for type 0 or 1. For example, going from 5 entries to
    /// 3 leaves toggles 3 and 4 hidden.
    /// </summary>
    private void RefreshUI()
    {
        if(m_Info == null || m_Info.noticeVOList == null)
        {
            Close();
            return;
        }
        if(m_Info.noticeVOList.Length < 1)
        {
            m_Obj_Empty.SetActive(true);
            m_Obj_Notice.SetActive(false);
            return;
        }
        else
        {
            m_Obj_Empty.SetActive(false);
            m_Obj_Notice.SetActive(true);
        }

        //hide all enter
        foreach(var toggle in titleDict)
        {
            toggle.Value.collector.gameObject.SetActive(false);
        }

        for(int i = 0; i < m_Info.noticeVOList.Length; i++)
        {
            var data = m_Info.noticeVOList[i];

            int index = i;
            // Toggles are created once per index and reused on later refreshes. The listener reads
            // the current list entry for that index when it runs.
            if (!titleDict.ContainsKey(index))
            {
                // Clones the template under the scroll content so the new toggle lines up with the
                // others.
                var go = GameObject.Instantiate(m_Com_TitleToggle.collector.gameObject, m_URollv_TitleList.content);
                Com_TitleToggle com = new Com_TitleToggle();
                com.InitGeneralObjects(go);
                var toggle = com.collector.gameObject.GetComponent<UnityEngine.UI.Toggle>();
                toggle.onValueChanged.AddListener((ison) =>
                {
                    if (ison)
                    {
                        var cur = m_Info.noticeVOList[index];
                        if(!string.IsNullOrEmpty(cur.bannerName))
                        {
                            // With a banner, the text area is 357 tall to leave room for the
                            // image; without one, it grows to 497 and the image is hidden. The
                            // banner sprite is loaded by name from the noticebanner art folder.
                            m_scrollRect.sizeDelta = new Vector2(m_scrollRect.sizeDelta.x, 357);
                            m_Img_Banner.gameObject.SetActive(true);
                            m_Img_Banner.LoadSpriteFromProject($"assets/res/art/ui/atlastex/noticebanner/{cur.bannerName}.png");
                        }
                        else
                        {
                            m_scrollRect.sizeDelta = new Vector2(m_scrollRect.sizeDelta.x, 497);
                            m_Img_Banner.gameObject.SetActive(false);
                        }
                        m_Txt_NoticeMsg.text = cur.information;
                    }
                    // Runs on both select and deselect, so the title colour switches between the
                    // lighter selected tint and the darker normal one.
                    titleDict[index].m_Txt_Name.color = ison ? new Color32((byte)253, (byte)229, (byte)190, (byte)255) : new Color32((byte)199, (byte)177, (byte)141, (byte)255);
                });
                titleDict.Add(index, com);
            }
            titleDict[index].m_Txt_Name.text = data.title;
            titleDict[index].m_Img_Notice.gameObject.SetActive(data.type == 0);
            titleDict[index].m_Img_Acitvity.gameObject.SetActive(data.type == 1);
            titleDict[index].collector.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces m_Info with the event's list, which is null if the object is not a NoticeList and
    /// then closes the panel in RefreshUI, and redraws.
    /// </summary>
    private void OnNoticeEvent(LOGIN_TYPE_EVENT type, object obj)
    {
        switch (type)
        {
            case LOGIN_TYPE_EVENT.REFRESH_NOTICE:
                m_Info = obj as NoticeList;
                RefreshUI();
                break;
        }
    }
}
