/*
 * Shows a pet's reset count as a three-tier badge. InitGeneralObjects takes six widgets from a
 * ReferenceCollector by fixed index and hooks a click on the root Button. SetData activates
 * exactly one coloured image according to the count, writes the count into all three labels and
 * stores it. A click then shows a tip with the stored count. ClearGeneralObjects reverses the
 * initialisation by removing listeners and dropping references.
 */
using UnityEngine;
using UnityEngine.UI;

public class Com_RefinementNumIcon : IUIGeneral
{

    private int m_Count;
    public const string RESPATH = "assets/res/prefabs/ui/common/com_refinementnumicon.prefab";

    /// <summary>
    /// 自动生成脚本，请勿自行修改
    /// </summary>
    public ReferenceCollector collector;
    public Image m_Img_Orange;
    public TMPro.TextMeshProUGUI m_Txt_OrangeValue;
    public Image m_Img_Purple;
    public TMPro.TextMeshProUGUI m_Txt_PurpleValue;
    public Image m_Img_Blue;
    public TMPro.TextMeshProUGUI m_Txt_BlueValue;

    private void OnClick()
    {
        Manager<NotifyManager>.Instance.Tip(string.Format("当前洗档{0}次", m_Count), false);
    }


    public void SetData(Proto_PetInfo info)
    {
        m_Count = info.PetResetTime;
        int count = info.PetResetTime;
        // Tiers are 400 and above orange, 200 to 399 purple, and below 200 blue, negative values
        // included; a count of 250 shows only purple.
        m_Img_Orange.gameObject.SetActive(count >= 400);
        m_Img_Purple.gameObject.SetActive(count >= 200 && count < 400);
        m_Img_Blue.gameObject.SetActive(count < 200);
        // All three labels get the same text, so whichever image is active shows the count.
        m_Txt_OrangeValue.text = count.ToString();
        m_Txt_PurpleValue.text = count.ToString();
        m_Txt_BlueValue.text = count.ToString();
    }
    private void OnInit()
    {
        collector.gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
    }
    private void OnClear()
    {
        // RemoveAllListeners clears every runtime listener on that Button, not only OnClick.
        collector.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    

    #region IUIGeneral

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
        {
            InitGeneralObjects(rc);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var rc = collector.ReferenceMap;
        // The indices must follow the collector's reference order in the prefab; `as` yields null
        // for a wrong type.
        m_Img_Orange = rc[0] as Image;
        m_Txt_OrangeValue = rc[1] as TMPro.TextMeshProUGUI;
        m_Img_Purple = rc[2] as Image;
        m_Txt_PurpleValue = rc[3] as TMPro.TextMeshProUGUI;
        m_Img_Blue = rc[4] as Image;
        m_Txt_BlueValue = rc[5] as TMPro.TextMeshProUGUI;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_Orange = null;
        m_Txt_OrangeValue = null;
        m_Img_Purple = null;
        m_Txt_PurpleValue = null;
        m_Img_Blue = null;
        m_Txt_BlueValue = null;
    }

    #endregion IUIGeneral
}
