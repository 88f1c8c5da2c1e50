/*
 * Lets the player edit team settings received as Proto_SC_TeamConfig and send them back as
 * Proto_TeamConfig. Open stores the config and opens the panel. OnShow groups the four name slots
 * into parallel arrays, wires the listeners and copies the config values into the controls.
 * OnClickSubmit, reached from the background or the close button, reads the controls back, sends
 * them through TeamManager and closes the panel. The two sliders act as a pair that encodes Type,
 * and name slots are filled through the custom-name input and freed through each slot's button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TeamSettingPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/team/teamsettingpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public Slider m_USld_AutoJoinIn1;
    public Slider m_USld_ConditionAutoJoinIn;
    public CustomButton m_Btn_Close;
    public Toggle m_UTog_FamilyMember;
    public InputField m_UITxt_CustomName;
    public Toggle m_UTog_Friend;
    public Toggle m_UTog_Custom;
    public GameObject m_Obj_Name1;
    public TMPro.TextMeshProUGUI m_Txt_Name1;
    public Button m_Btn_Name1;
    public GameObject m_Obj_Name2;
    public TMPro.TextMeshProUGUI m_Txt_Name2;
    public Button m_Btn_Name2;
    public GameObject m_Obj_Name3;
    public TMPro.TextMeshProUGUI m_Txt_Name3;
    public Button m_Btn_Name3;
    public GameObject m_Obj_Name4;
    public TMPro.TextMeshProUGUI m_Txt_Name4;
    public Button m_Btn_Name4;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects( GameObject collectorObj )
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if ( collector != null )
            InitGeneralObjects( collector );
    }

    /// <summary>
    /// Indexes must match the prefab's ReferenceMap order. Unlike the other IUIGeneral classes
    /// here, this method attaches no listeners; OnShow does that.
    /// </summary>
    public void InitGeneralObjects( ReferenceCollector collector )
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[ 0 ] as Button;
        m_USld_AutoJoinIn1 = objs[ 1 ] as Slider;
        m_USld_ConditionAutoJoinIn = objs[ 2 ] as Slider;
        m_Btn_Close = objs[ 3 ] as CustomButton;
        m_UTog_FamilyMember = objs[ 4 ] as Toggle;
        m_UITxt_CustomName = objs[ 5 ] as InputField;
        m_UTog_Friend = objs[ 6 ] as Toggle;
        m_UTog_Custom = objs[ 7 ] as Toggle;
        m_Obj_Name1 = objs[ 8 ] as GameObject;
        m_Txt_Name1 = objs[ 9 ] as TMPro.TextMeshProUGUI;
        m_Btn_Name1 = objs[ 10 ] as Button;
        m_Obj_Name2 = objs[ 11 ] as GameObject;
        m_Txt_Name2 = objs[ 12 ] as TMPro.TextMeshProUGUI;
        m_Btn_Name2 = objs[ 13 ] as Button;
        m_Obj_Name3 = objs[ 14 ] as GameObject;
        m_Txt_Name3 = objs[ 15 ] as TMPro.TextMeshProUGUI;
        m_Btn_Name3 = objs[ 16 ] as Button;
        m_Obj_Name4 = objs[ 17 ] as GameObject;
        m_Txt_Name4 = objs[ 18 ] as TMPro.TextMeshProUGUI;
        m_Btn_Name4 = objs[ 19 ] as Button;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_USld_AutoJoinIn1 = null;
        m_USld_ConditionAutoJoinIn = null;
        m_Btn_Close = null;
        m_UTog_FamilyMember = null;
        m_UITxt_CustomName = null;
        m_UTog_Friend = null;
        m_UTog_Custom = null;
        m_Obj_Name1 = null;
        m_Txt_Name1 = null;
        m_Btn_Name1 = null;
        m_Obj_Name2 = null;
        m_Txt_Name2 = null;
        m_Btn_Name2 = null;
        m_Obj_Name3 = null;
        m_Txt_Name3 = null;
        m_Btn_Name3 = null;
        m_Obj_Name4 = null;
        m_Txt_Name4 = null;
        m_Btn_Name4 = null;
    }

    public TeamSettingPanel() : base( EUILayer.Back, EUIRepelType.None, EUIRepelType.None, 0 )
    {

    }

    Proto_SC_TeamConfig m_TeamConfig;

    public void Open( Proto_SC_TeamConfig config )
    {
        // OnShow reads this field, so it is set before base.Open.
        this.m_TeamConfig = config;

        base.Open();
    }

    /// <summary>
    /// m_NameObjs, m_Names and m_Btn_Names are parallel: entry i of each belongs to the same name
    /// slot, and a slot counts as free when its object is inactive.
    /// </summary>
    Slider[] m_Sli_Settings = null;
    private GameObject[] m_NameObjs;
    private TMPro.TextMeshProUGUI[] m_Names;
    private Button[] m_Btn_Names;
    protected override void OnShow()
    {
        m_Sli_Settings = new Slider[] { m_USld_AutoJoinIn1, m_USld_ConditionAutoJoinIn };
        m_NameObjs = new GameObject[] { m_Obj_Name1, m_Obj_Name2, m_Obj_Name3, m_Obj_Name4 };
        m_Names = new TMPro.TextMeshProUGUI[] { m_Txt_Name1, m_Txt_Name2, m_Txt_Name3, m_Txt_Name4 };
        m_Btn_Names = new Button[] { m_Btn_Name1, m_Btn_Name2, m_Btn_Name3, m_Btn_Name4 };

        for ( int index = 0; index < m_Btn_Names.Length; index++ )
        {
            // Copies the loop variable so each lambda clears its own slot rather than the last
            // one.
            var i = index;
            m_Btn_Names[ i ].onClick.AddListener( () =>
            {
                m_Names[ i ].text = "";
                m_NameObjs[ i ].SetActive( false );
            } );
        }

        // The sliders mirror each other: a value of 1 on the first sets the second to 0, and any
        // other value sets it to 1. The second slider does the reverse for the first.
        m_USld_AutoJoinIn1.onValueChanged.AddListener( ( value ) =>
        {
            m_USld_ConditionAutoJoinIn.value = value == 1 ? 0 : 1;
        } );
        m_USld_ConditionAutoJoinIn.onValueChanged.AddListener( ( value ) =>
        {
            m_USld_AutoJoinIn1.value = value == 0 ? 1 : 0;
        } );


        m_UITxt_CustomName.onEndEdit.AddListener( ( value ) =>
        {
            // Empty input is ignored, which also keeps it from matching the empty text of free
            // slots in the duplicate check below.
            if ( string.IsNullOrEmpty( value ) )
                return;

            // A name equal to any shown name is rejected with a tip and is not stored.
            for ( int i = 0; i < m_Names.Length; i++ )
            {
                if ( value == m_Names[ i ].text )
                {
                    Manager<NotifyManager>.Instance.Tip( "已有相同的名字，请重新输入", false );
                    return;
                }
            }

            var index = -1;
            // The first inactive slot receives the name; with all four slots active, a list-full
            // tip is shown instead.
            for ( int i = 0; i < m_NameObjs.Length; i++ )
            {
                if ( !m_NameObjs[ i ].activeSelf )
                {
                    index = i;
                    break;
                }
            }

            if ( index == -1 )
            {
                Manager<NotifyManager>.Instance.Tip( "自定义名字已满，请先清理", false );
                return;
            }

            m_Names[ index ].text = value;
            m_NameObjs[ index ].SetActive( true );
        } );



        var config = m_TeamConfig;

        // Type 0 puts the first slider at 1 and the second at 0; any other Type does the reverse.
        RefreshSlider( config.Config.Type );

        m_UTog_FamilyMember.isOn = config.Config.FamilyFlag == 1;
        m_UTog_Friend.isOn = config.Config.FriendFlag == 1;
        m_UTog_Custom.isOn = config.Config.CustomizeFlag == 1;

        // Slots are reset before filling, so none from a previous showing remain. Names from the
        // config then occupy slots in order from the first.
        ClearName();
        for ( int i = 0; i < config.Config.NameList.Count; i++ )
        {
            m_Names[i].text = config.Config.NameList[i];
            m_NameObjs[ i ].SetActive( true );
        }

        m_Btn_Background.onClick.AddListener( OnClickSubmit );
        m_Btn_Close.onClick.AddListener( OnClickSubmit );
    }

    /// <summary>
    /// Drops only the arrays built in OnShow; control references are released by
    /// ClearGeneralObjects.
    /// </summary>
    protected override void OnDestroy()
    {
        m_Names = null;
        m_Btn_Names = null;
        m_Sli_Settings = null;
        m_NameObjs = null;
    }

    void RefreshSlider( int type )
    {
        m_Sli_Settings[ 0 ].value = type == 0 ? 1 : 0;
        m_Sli_Settings[ 1 ].value = type == 0 ? 0 : 1;
    }

    void ClearName()
    {
        for ( int i = 0; i < m_NameObjs.Length; i++ )
        {
            m_Names[i].text = "";
            m_NameObjs[i].SetActive( false );
        }
    }

    public void OnClickSubmit()
    {

        var config = new Proto_TeamConfig();
        // Inverse of RefreshSlider: a first slider at 0 gives Type 1, otherwise Type 0. A config
        // opened with Type 0 and left untouched is therefore sent back as 0.
        config.Type = m_USld_AutoJoinIn1.value == 0 ? 1 : 0;
        config.FamilyFlag = m_UTog_FamilyMember.isOn ? 1 : 0;
        config.FriendFlag = m_UTog_Friend.isOn ? 1 : 0;
        config.CustomizeFlag = m_UTog_Custom.isOn ? 1 : 0;
        for( int i = 0; i < m_Names.Length; i++ )
        {
            // Free slots have empty text and are left out, so NameList carries only the names that
            // are shown.
            if ( m_Names[i].text != "" )
            {
                config.NameList.Add( m_Names[ i ].text );
            }
        }
        Manager<TeamManager>.Instance.SendConfig( "组队设置", config );
        Close();
    }
}
