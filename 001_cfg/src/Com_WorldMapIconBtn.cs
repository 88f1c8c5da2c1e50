/*
 * Binds one world-map marker prefab's widgets and drives its label, icon and visibility from map
 * config. InitGeneralObjects must run first: it fills the widget fields from the reference
 * collector's positional slots, then takes the root RectTransform and Button. SetWorldMapInfo
 * writes the label and icon and stores the marker type, which CheckIconActive later reads to
 * toggle the collector's GameObject.
 */
using System;
using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using cfg.Map;

/// <summary>
/// 自动生成的地图数据
/// </summary>
public class Com_WorldMapIconBtn : IUIGeneral
{

    public const string RESPATH = "assets/res/prefabs/ui/panels/worldmappanel/com_worldmapiconbtn.prefab";

    public ReferenceCollector collector;

    public GameObject m_Obj_Main;

    public TextMeshProUGUI m_Txt_Name;

    public Image m_Img_Icon;

    public RectTransform m_selfRect; //自身transform

    public Button m_button;

    public bool isShow;//是否为显示状态

    private int m_x; //x坐标

    private int m_y; //y坐标

    private int m_type; //类型

    private void OnInit()
    {
        // Both components are read from the collector's own GameObject, so each stays null if the
        // prefab root lacks it.
        m_selfRect = collector.GetComponent<RectTransform>();

        m_button = collector.GetComponent<Button>();
    }


    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }

    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var globalName = collector.ReferenceMap;
		// Slots are read by position, and an `as` cast leaves a field null when a slot holds
		// another type, so the prefab's reference order must match these indexes.
		m_Obj_Main = globalName[0] as GameObject;
		m_Txt_Name = globalName[1] as TextMeshProUGUI;
		m_Img_Icon = globalName[2] as Image;

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
		m_Obj_Main = null;
		m_Txt_Name = null;
		m_Img_Icon = null;
		
    }

    /// <summary>
    /// 当前地图配置X
    /// </summary>
    public int X { get { return m_x; } }

    /// <summary>
    /// 当前地图配置Y
    /// </summary>
    public int Y { get { return m_y; } }

    /// <summary>
    /// 设置数据
    /// </summary> 
    public void SetWorldMapInfo(WorldMapInfoConfig rInfo)
    {
        m_x = rInfo.X;
        m_y = rInfo.Y;
        m_type = rInfo.Type;
        if (m_type == 0 || m_type == 1) //新手方式图标颜色
        {
            m_Txt_Name.text = "<color=#FF6362>" + rInfo.Name + "</color>";
        }
        else
        {
            m_Txt_Name.text = "<color=#FFF500>" + rInfo.Name + "</color>";
        }
        // The sprite path is built from the raw type, so type 3 loads .../worldmap/m3.png.
        m_Img_Icon.LoadSpriteFromProject($"assets/res/art/ui/atlastex/worldmap/m{rInfo.Type}.png");
        m_Txt_Name.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏或显示点
    /// </summary>
    public void CheckIconActive(float rZoom, int normalZoom, bool flg = true)
    {
        // Tiers are checked from largest zoom down. At 85 or more every marker shows, at
        // normalZoom or more only types 0 and 1 show, and below that only type 0 shows. With
        // normalZoom 60, a type 1 marker shows at zoom 70 and hides at zoom 50.
        if (rZoom >= 85f) //两级地图
        {
            collector.gameObject.SetActive(true);
            return;
        }
        if (rZoom >= normalZoom) //常规地图
        {
            if (m_type == 0 || m_type == 1) //仅仅显示新手村和常规神瞳点
            {
                collector.gameObject.SetActive(true);
                return;
            }
            collector.gameObject.SetActive(false);
            return;
        }
        if (m_type == 0) //仅仅显示新手村
        {
            collector.gameObject.SetActive(true);
            return;
        }
        collector.gameObject.SetActive(false);
    }

}
