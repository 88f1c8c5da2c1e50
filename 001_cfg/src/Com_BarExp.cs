/*
 * Drives a status bar. A repeating one-second timer refreshes the clock and, while the battery
 * slider is visible, the battery level and charging icon. A PlayerDataHolder subscription updates
 * the experience bar and percentage for the main player outside battle. OnInit subscribes, paints
 * once and starts the timer, and OnClear destroys the timer and unsubscribes, so the two calls
 * must be paired.
 */
using cfg.Player;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_BarExp : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/toolbarpanel/com_barexp.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Time;
    public Slider m_USld_Batterey;
    public Image m_Img_Charging;
    public GameObject m_Obj_Wifi;
    public Image m_Img_Wifi;
    public TextMeshProUGUI m_Txt_Exp;
    public Slider m_USld_Exp;

    #region IMPLEMENT
    Timer m_Time;
    private void OnInit()
    {
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;
        // Called once directly so the bar is filled before the first change event arrives.
        this.OnPlayerDataChanged( PlayerDataHolder.MainPlayerUid );

        m_Time = Timer.Create( OnTimeCall, 1, -1, true, 1 );
        m_Time.Start();
    }

    private void OnClear()
    {
        m_Time.Destroy();
        m_Time = null;
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
    }
    #endregion

    #region PUBLIC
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
    /// Reference indexes must follow the prefab's ReferenceMap order: time, battery, charging, wifi
    /// object, wifi image, exp text, exp slider.
    /// </summary>
    public void InitGeneralObjects( ReferenceCollector collector )
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Txt_Time = objs[0] as TextMeshProUGUI;
        m_USld_Batterey = objs[1] as Slider;
        m_Img_Charging = objs[2] as Image;
        m_Obj_Wifi = objs[3] as GameObject;
        m_Img_Wifi = objs[4] as Image;
        m_Txt_Exp = objs[5] as TextMeshProUGUI;
        m_USld_Exp = objs[6] as Slider;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Txt_Time = null;
        m_USld_Batterey = null;
        m_Img_Charging = null;
        m_Obj_Wifi = null;
        m_Img_Wifi = null;
        m_Txt_Exp = null;
        m_USld_Exp = null;
    }

    void OnTimeCall()
    {
        // Battery values are read only while the slider is shown in the hierarchy; the clock
        // updates regardless.
        if ( m_USld_Batterey.gameObject.activeInHierarchy )
        {
            var value = SystemInfo.batteryLevel;
            m_USld_Batterey.value = value;
            m_Img_Charging.enabled = SystemInfo.batteryStatus == BatteryStatus.Charging;
        }
        // 24-hour clock, for example 14:05.
        m_Txt_Time.text = DateTime.Now.ToString( "HH:mm" );
    }

    void OnPlayerDataChanged( string uid )
    {
        // Changes for other players, and any change during battle, leave the bar untouched.
        if ( uid != PlayerDataHolder.MainPlayerUid || BattleDataHolder.IsInBattle )
            return;

        var data = PlayerDataHolder.playerData;
        if(data != null)
        {
            if ( data.maxExp > 0 )
            {
                var playerExp = Manager<cfg.ConfigManager>.Instance.GetTbExpConfig().GetOrDefault( data.level );
                // When the level's table row exists and its Exp is not 1, Exp is used as the
                // level's base, so the bar shows progress within the level. For example, base 100,
                // maxExp 300 and exp 200 give (200-100)/(300-100) = 0.5 and "50.0%".
                if ( playerExp != null && playerExp.Exp != 1 )
                {
                    if ( data.maxExp - playerExp.Exp > 0 )
                    {
                        float f = ( (float)( ( data.exp - playerExp.Exp ) ) / ( (float)( data.maxExp - playerExp.Exp ) ) );
                        m_USld_Exp.value = f;
                        m_Txt_Exp.text = string.Format( "{0:f1}%", ( ( data.exp - playerExp.Exp ) * 1d / ( data.maxExp - playerExp.Exp ) ) * 100f );
                    }
                }
                else if ( data.maxExp > 0 )
                {
                    // Without a usable table row, progress is plain exp/maxExp; for example
                    // 150/600 gives 0.25 and "25.0%".
                    var f = ( (float)data.exp / (float)data.maxExp );
                    m_USld_Exp.value = f;
                    m_Txt_Exp.text = string.Format( "{0:f1}%", ( (double)data.exp / (double)data.maxExp ) * 100f );
                }
            }
            else
            {
                // A maxExp of zero or less shows the bar full at 100%.
                m_USld_Exp.value = 1.0f;
                m_Txt_Exp.text = "100%";
            }
        }
    }
    #endregion
}
