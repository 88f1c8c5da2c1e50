/*
 * Lists where skills can be learned, one category at a time. Each of seven menu toggles, when
 * turned on, filters the StudySkillConfig table to entries whose Type equals the toggle's position
 * and redraws the list. Rows are Com_SkillLearnView clones of a template, cached by position and
 * hidden rather than removed. Each row gets GoToLearn as its callback, which starts auto-pathing
 * to the given map point and closes this panel.
 */
using System.Collections.Generic;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using cfg.Skill;
using cfg.Map;

public class SkillLearnPanel : UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/skillpanel/skilllearnpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public CustomToggle m_Tog_Menu1;
    public CustomToggle m_Tog_Menu2;
    public CustomToggle m_Tog_Menu3;
    public CustomToggle m_Tog_Menu4;
    public CustomToggle m_Tog_Menu5;
    public CustomToggle m_Tog_Menu6;
    public CustomToggle m_Tog_Menu7;
    public Com_SkillLearnView m_Com_SkillLearnView;
    public ScrollRect m_URollv_scrollview;
    public Com_Currency m_Currency;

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
    /// <summary>
    /// Fields are bound by position in ReferenceMap, so the indices must follow the collector's
    /// stored order. Entries 9, 18 and 20 are ExportUI objects wrapped in nested components, and
    /// entry 18 becomes the template row that RefreshList clones.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects((objs[9] as ExportUI));
        m_Obj_Default = objs[10] as GameObject;
        m_Tog_Menu1 = objs[11] as CustomToggle;
        m_Tog_Menu2 = objs[12] as CustomToggle;
        m_Tog_Menu3 = objs[13] as CustomToggle;
        m_Tog_Menu4 = objs[14] as CustomToggle;
        m_Tog_Menu5 = objs[15] as CustomToggle;
        m_Tog_Menu6 = objs[16] as CustomToggle;
        m_Tog_Menu7 = objs[17] as CustomToggle;
        m_Com_SkillLearnView = new Com_SkillLearnView();
        m_Com_SkillLearnView.InitGeneralObjects((objs[18] as ExportUI));
        m_URollv_scrollview = objs[19] as ScrollRect;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects((objs[20] as ExportUI));
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Tog_Menu1 = null;
        m_Tog_Menu2 = null;
        m_Tog_Menu3 = null;
        m_Tog_Menu4 = null;
        m_Tog_Menu5 = null;
        m_Tog_Menu6 = null;
        m_Tog_Menu7 = null;
        m_Com_SkillLearnView.ClearGeneralObjects();
        m_Com_SkillLearnView = null;
        m_URollv_scrollview = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }
    /// <summary>
    /// Uses the same layer, repel types and group id 511 as PlayerLearnSkillPanel.
    /// </summary>
    public SkillLearnPanel() : base(EUILayer.MIDDLE, EUIRepelType.SATELLITE, EUIRepelType.HIDE_PLAYER_GUIDE)
    {
        customRepelGroupId = 511;
    }
    CustomToggle[] typeList;
    /// <summary>
    /// Row views keyed by position in config, kept across category switches.
    /// </summary>
    Dictionary<int, Com_SkillLearnView> describeDict;
    /// <summary>
    /// Entries of the current category, replaced by each toggle listener before RefreshList runs.
    /// </summary>
    List<StudySkillConfig> config;
    protected override void OnShow()
    {
        m_Txt_Title.text = "学习技能";
        m_Btn_Background.onClick.AddListener(Close);        //设置点击事件
        m_Btn_Close.onClick.AddListener(Close);
        typeList = new CustomToggle[] {m_Tog_Menu1,m_Tog_Menu2,m_Tog_Menu3,m_Tog_Menu4,m_Tog_Menu5,m_Tog_Menu6,m_Tog_Menu7 };
        describeDict = new Dictionary<int, Com_SkillLearnView>();
        config = new List<StudySkillConfig>();
        for (int i = 0; i < typeList.Length; i++)
        {
            var index = i;
            // Acts only when the toggle turns on; its index, 0 to 6, is compared with each entry's
            // Type.
            typeList[index].onValueChanged.AddListener((bool ison) =>
            {
                if (ison)
                {
                    var list = Manager<cfg.ConfigManager>.Instance.GetTbStudySkillConfig().DataList;
                    config = list.FindAll(p => p.Type == index);
                    RefreshList();
                }
            });
        }
        // Setting isOn to true raises onValueChanged only when the value changes, so an already-on
        // first toggle is invoked by hand to fill the list in either case.
        if (!typeList[0].isOn)
        {
            typeList[0].isOn = true;
        }
        else
        {
            typeList[0].onValueChanged.Invoke(true);
        }
    }
    /// <summary>
    /// Releases each cloned row's bindings and drops the cache created in OnShow.
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (var kvp in describeDict)
        {
            kvp.Value.ClearGeneralObjects();
        }
        describeDict.Clear();
        describeDict = null;
    }
    /// <summary>
    /// Hides every cached row, then shows and fills the first config.Count rows, cloning new ones
    /// as needed. For example, five cached rows and a category of three leaves rows 3 and 4 hidden.
    /// </summary>
    private void RefreshList() {
        foreach (var kvp in describeDict)
        {
            kvp.Value.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < config.Count; i++)
        {
            var index = i;
            if (!describeDict.ContainsKey(index))
            {
                GameObject go = UnityEngine.Object.Instantiate(m_Com_SkillLearnView.collector.gameObject, m_URollv_scrollview.content);
                Com_SkillLearnView skillLearnView = new Com_SkillLearnView();
                skillLearnView.InitGeneralObjects(go);
                describeDict.Add(index, skillLearnView);
            }
            describeDict[index].collector.gameObject.SetActive(true);
            describeDict[index].SetData(config[index], GoToLearn);
        }
    }

    /// <summary>
    /// Coordinates are cast to ushort, so values outside 0 to 65535 wrap. The task id from MoveTo
    /// ties the auto-path and navigation panels to the same movement. RoleInfoPanel is closed only
    /// when it has finished opening, and then this panel closes.
    /// </summary>
    private void GoToLearn(int floor, int x, int y)
    {
        var point = new MapPoint((ushort)floor, (ushort)x, (ushort)y);
        var taskId = Manager<PlayerManager>.Instance.playerEntity.MoveTo(point);
        Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(taskId);
        Manager<PlayerManager>.Instance.ShowMapNavgate(taskId);
        var panel = UIManager.GetUIPanel<RoleInfoPanel>();
        if (panel.eUIState == EUIState.open_finish)
        {            
            panel.Close();
        }
        Close();
    }
}
