/*
 * Draws one row of the collection list and reports clicks on it. SetData fills the name, level,
 * description and coordinate from a CollectionConfig and loads the icon. It paints the texts red
 * when the given level is known and below the config's level. The button then either shows a tip
 * naming the missing category or passes the config to the callback supplied by the list.
 */
using Google.Protobuf.Collections;
using Hotfix.GUI;
using HTTPProto;
using Moli;
using cfg;
using cfg.Collection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Com_CollectionItem : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/collectionpanel/com_collectionitem.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_ItemName;
    public TextMeshProUGUI m_Txt_Level;
    public TextMeshProUGUI m_Txt_Description;
    public TextMeshProUGUI m_Txt_local;
    public Com_Item m_Com_Item;
    public CustomButton m_Btn_Go;

    System.Action<CollectionConfig> m_Callback;
    CollectionConfig m_Config;
    /// <summary>
    /// True when the row was drawn as locked; OnClickBtn reads it to refuse the callback.
    /// </summary>
    bool m_Flag;
    /// <summary>
    /// Category index; for a locked row it picks one of three names in the tip, so it must be 0 to
    /// 2.
    /// </summary>
    int m_Index;

    private void OnInit()
    {
        // Registered once per InitGeneralObjects, so rebinding rows through SetData adds no extra
        // listeners.
        m_Btn_Go.onClick.AddListener(OnClickBtn);
    }

    private void OnClear()
    {
        m_Config = null;
        m_Callback = null;
    }


    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }
    
    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        m_Txt_ItemName = (TextMeshProUGUI)objs[0];
        m_Txt_Level = (TextMeshProUGUI)objs[1];
        m_Txt_Description = (TextMeshProUGUI)objs[2];
        m_Txt_local = (TextMeshProUGUI)objs[3];
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects((ExportUI)objs[4]);
        m_Btn_Go = (CustomButton)objs[5];

        // Runs after the references are assigned because the listener needs m_Btn_Go.
        OnInit();
    }

    /// <summary>
    /// 清理统一获取的组件方式
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_Txt_ItemName = null;
        m_Txt_Level = null;
        m_Txt_Description = null;
        m_Txt_local = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Btn_Go = null;
    }

    public void SetData(CollectionConfig config, System.Action<CollectionConfig> _callback, int level, int index)
    {
        this.collector.gameObject.SetActive(true);
        m_Callback = _callback;
        m_Config = config;
        bool flag = false;
        m_Index = index;
        // A level of -1 skips the check. For example, level 2 with config.Level 5 locks the row,
        // while level 5 or -1 does not.
        if (level > -1 && level < config.Level)
        {
            flag = true;
        }
        m_Flag = flag;
        if (flag)
        {
            m_Txt_ItemName.text = "<color=#FF0000>" + config.Name + "</color>";
            // The level text goes into the nested item's count label, as "Lv" followed by the
            // number.
            m_Com_Item.m_Txt_Num.text = string.Format("<color=#FF0000>Lv{0}</color>", config.Level);
            m_Txt_Description.text = "<color=#FF0000>" + config.Memo + "</color>";
            m_Txt_local.text = "<color=#FF0000>" + config.Coordinate + "</color>";
        }
        else
        {
            m_Txt_ItemName.text = config.Name;
            m_Com_Item.m_Txt_Num.text = string.Format("Lv{0}", config.Level);
            m_Txt_Description.text = config.Memo;
            m_Txt_local.text = config.Coordinate;
        }
        // GraNo selects the sprite, which loads asynchronously into the nested item's image.
        ExternalAbManager.LoadSpriteAsync(m_Com_Item.m_Img_Icon, (uint)config.GraNo);
        m_Com_Item.collector.gameObject.SetActive(true);
    }

    void OnClickBtn()
    {
        if (m_Flag)
        {
            // collectionTipPanel passes level -1 with index 3, which never sets m_Flag, so only
            // indexes 0 to 2 reach this array.
            var str = new string[] { "采集", "伐木", "挖掘" };
            Manager<NotifyManager>.Instance.Tip("您当前的" + str[m_Index] + "等级不足哟！", false);
            return;
        }
        m_Callback?.Invoke(m_Config);
    }
}
