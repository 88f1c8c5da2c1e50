/*
 * Shows one map entry (an icon and a name) and passes its config to a caller-supplied callback
 * when its button is clicked. InitGeneralObjects binds the icon and text from the collector's
 * reference map, then OnInit hooks the button. SetData must come after that, since it writes to
 * those bound fields. ClearGeneralObjects drops every held reference.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using cfg.Map;
using System;

/// <summary>
/// Com_MapName
/// </summary>
public class Com_MapName : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/mapsidebarpanel/com_mapname.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Icon;
    public TextMeshProUGUI m_Txt_Name;
    CustomButton m_Button;
    Action<WorldMapInfoConfig> m_Callback;
    WorldMapInfoConfig m_Config;

    void OnInit()
    {
        // The button is looked up on the collector's own GameObject, so InitGeneralObjects has to
        // assign collector before it calls OnInit.
        m_Button = collector.gameObject.GetComponent<CustomButton>();
        m_Button.onClick.AddListener(OnClickBtn);
    }

    void OnClear()
    {
        m_Button = null;
        m_Config = null;
        m_Callback = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 界面显示，自动调用
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 当界面显示时执行，Obj.AddComponent
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;

        // The reference map has a fixed order: slot 0 holds the icon and slot 1 the name text. If
        // the prefab's references are reordered, these `as` casts return null.
        m_Img_Icon = objs[0] as Image;
        m_Txt_Name = objs[1] as TextMeshProUGUI;

        OnInit();
    }

    /// <summary>
    /// 界面关闭时自动调用
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_Img_Icon = null;
        m_Txt_Name = null;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(WorldMapInfoConfig config, Action<WorldMapInfoConfig> _callback)
    {
        m_Config = config;
        m_Callback = _callback;
        // The sprite path comes from config.Type; for example, Type 3 loads ".../worldmap/m3.png".
        m_Img_Icon.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/worldmap/m{0}.png", config.Type));
        m_Txt_Name.text = config.Name;
    }

    void OnClickBtn()
    {
        // The null-conditional call means a click that comes before SetData does nothing.
        m_Callback?.Invoke(m_Config);
    }
}
