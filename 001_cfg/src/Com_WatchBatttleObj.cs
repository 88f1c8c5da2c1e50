/*
 * Fills one spectate entry from a prefab whose ReferenceCollector holds its widgets at fixed
 * indexes, showing the map name, a title built from the first team member's name and up to five
 * player heads. InitGeneralObjects must run before SetData: it binds the widgets, builds the five
 * child heads and, through OnInit, creates headList and wires the clicks. SetData stores the watch
 * data that the head and start handlers read when clicked, so clicks always reflect the latest
 * call. ClearGeneralObjects runs OnClear first and then releases the bound widgets and child
 * heads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//观战对战对象
//AUTO Genreate
public class Com_WatchBatttleObj : IUIGeneral
{     
	public const string RESPATH = "assets/res/prefabs/ui/panels/spectate/com_watchbatttleobj.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_RoleName;
    public TextMeshProUGUI m_Txt_MapName;
    public GameObject m_Obj_RoleHead;
    public Com_PlayerHead m_Com_PlayerHead1;
    public Com_PlayerHead m_Com_PlayerHead2;
    public Com_PlayerHead m_Com_PlayerHead3;
    public Com_PlayerHead m_Com_PlayerHead4;
    public Com_PlayerHead m_Com_PlayerHead5;
    public Button m_Btn_Like;
    public TextMeshProUGUI m_Txt_Like;
    public CustomButton m_Btn_Start;
    public Button m_Btn_List;

	//InitGeneralObjects	OnCreate
	#region 通用方法
	public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// If the object has no ReferenceCollector, nothing is bound and OnInit does not run, so
    /// headList stays null and SetData cannot be used.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tmpCollector != null)
        {
            InitGeneralObjects(tmpCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Widgets are read by position, so indexes 0 to 11 must match the prefab's collector
        // order; slots 3 to 7 are nested exports that each become a Com_PlayerHead with its own
        // collector.
        var objs = collector.ReferenceMap;
		m_Txt_RoleName = (objs[0]) as TextMeshProUGUI;
		m_Txt_MapName = (objs[1]) as TextMeshProUGUI;
		m_Obj_RoleHead = (objs[2]) as GameObject;
		m_Com_PlayerHead1 = new Com_PlayerHead();
		m_Com_PlayerHead1.InitGeneralObjects((ReferenceCollector)(objs[3] as ExportUI));
		m_Com_PlayerHead2 = new Com_PlayerHead();
		m_Com_PlayerHead2.InitGeneralObjects((ReferenceCollector)(objs[4] as ExportUI));
		m_Com_PlayerHead3 = new Com_PlayerHead();
		m_Com_PlayerHead3.InitGeneralObjects((ReferenceCollector)(objs[5] as ExportUI));
		m_Com_PlayerHead4 = new Com_PlayerHead();
		m_Com_PlayerHead4.InitGeneralObjects((ReferenceCollector)(objs[6] as ExportUI));
		m_Com_PlayerHead5 = new Com_PlayerHead();
		m_Com_PlayerHead5.InitGeneralObjects((ReferenceCollector)(objs[7] as ExportUI));
		m_Btn_Like = (objs[8]) as Button;
		m_Txt_Like = (objs[9]) as TextMeshProUGUI;
		m_Btn_Start = (objs[10]) as CustomButton;
		m_Btn_List = (objs[11]) as Button;
		// OnInit comes last because it reads the five heads created above.
		OnInit();
    }

    public void ClearGeneralObjects()
    {
		OnClear();
        collector = null;
		m_Txt_RoleName = null;
		m_Txt_MapName = null;
		m_Obj_RoleHead = null;
            m_Com_PlayerHead1.ClearGeneralObjects();
            m_Com_PlayerHead1 = null;
            m_Com_PlayerHead2.ClearGeneralObjects();
            m_Com_PlayerHead2 = null;
            m_Com_PlayerHead3.ClearGeneralObjects();
            m_Com_PlayerHead3 = null;
            m_Com_PlayerHead4.ClearGeneralObjects();
            m_Com_PlayerHead4 = null;
            m_Com_PlayerHead5.ClearGeneralObjects();
            m_Com_PlayerHead5 = null;
		m_Btn_Like = null;
		m_Txt_Like = null;
		m_Btn_Start = null;
		m_Btn_List = null;
    }
	#endregion	
	

        /// <summary>
        /// Callback from SetData; the start button passes it the current entry's Index.
        /// </summary>
        private System.Action<int> action;
        /// <summary>
        /// Latest watch data; head clicks index into its Team1 list at click time, not at wiring
        /// time.
        /// </summary>
        private Proto_PlayerWatchData info;
        private Com_PlayerHead[] headList;

        private void OnInit()
        {
            headList = new Com_PlayerHead[] { m_Com_PlayerHead1, m_Com_PlayerHead2, m_Com_PlayerHead3, m_Com_PlayerHead4, m_Com_PlayerHead5 };
            for (int i = 0; i < headList.Length; i++)
            {
                // Copy of i so each listener keeps its own slot; capturing the loop variable would
                // leave every listener with its final value of 5.
                int index = i;
                headList[index].button.onClick.AddListener(() =>
                {
                    PlayerInfoData playerInfo = new PlayerInfoData();
                    playerInfo.info = info.Team1[index];
                    playerInfo.ismid = true;
                    UIManager.GetUIPanel<PlayerInfoPanel>().Open(playerInfo, "");
                });
            }
            m_Btn_Start.onClick.AddListener(OnStartBtnClick);
        }

        private void OnClear()
        {
            headList = null;
        }

        public void SetData(Proto_PlayerWatchData watchData, string mapName, System.Action<int> callBack)
        {
            action = callBack;
            m_Txt_MapName.text = mapName;
            info = watchData;
            var team1 = watchData.Team1;
            // Team1 needs at least one entry, since the title uses the first member's name.
            m_Txt_RoleName.text = team1[0].Name + "的录像";
            // One head per member, up to five: with three members, heads 1 to 3 get data and heads
            // 4 and 5 are hidden; members past the fifth are not shown.
            for (int i = 0; i < headList.Length; i++)
            {
                if (i < team1.Count)
                {
                    headList[i].collector.gameObject.SetActive(true);
                    headList[i].SetData(team1[i]);
                }
                else
                {
                    headList[i].collector.gameObject.SetActive(false);
                }
            }
        }

        private void OnStartBtnClick()
        {
            // Does nothing when no callback was given.
            action?.Invoke(info.Index);
        }
}
