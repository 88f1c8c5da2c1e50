using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A selectable list row (the row's Toggle sits on the collector's GameObject): a name, and for the
/// HP/MP pool rows the potion item, its amount per bottle and the owned count, on alternating
/// backgrounds.
/// </summary>
public class Com_HpMpChose : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/hpmppanel/com_hpmpchose.prefab";

    public ReferenceCollector collector;
    public Toggle toggle;
    public TextMeshProUGUI m_Txt_name;
    public TextMeshProUGUI m_Txt_Num;
    public Com_Item m_Com_Item;
    public GameObject m_Img_bgSingle;
    public GameObject m_Img_bgDouble;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        toggle = collector.GetComponent<Toggle>();
        Object[] refs = collector.ReferenceMap;
        m_Txt_name = refs[0] as TextMeshProUGUI;
        m_Txt_Num = refs[1] as TextMeshProUGUI;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(refs[2] as ExportUI);
        m_Img_bgSingle = refs[3] as GameObject;
        m_Img_bgDouble = refs[4] as GameObject;
    }

    public void ClearGeneralObjects()
    {
        m_Com_Item?.ClearGeneralObjects();
        m_Com_Item = null;
        collector = null;
        toggle = null;
        m_Txt_name = null;
        m_Txt_Num = null;
        m_Img_bgSingle = null;
        m_Img_bgDouble = null;
    }

    /// <summary>
    /// key 0/1 picks the even/odd row background.
    /// </summary>
    public void SetData(int key, Proto_HpFpInfo data)
    {
        m_Img_bgSingle.SetActive(key == 0);
        m_Img_bgDouble.SetActive(key == 1);
        var config = Manager<cfg.ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(data.ItemId);
        m_Txt_name.text = config != null ? config.Name : data.ItemId.ToString();
        m_Txt_Num.text = "+" + data.Num;
        m_Com_Item.SetDataById(data.ItemId, data.Pile);
    }
}
