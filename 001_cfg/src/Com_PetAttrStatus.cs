/*
 * Shows a pet's tier number on one of four badge objects and, on a button click, opens
 * PetRarePanel with damage and defence rates looked up from config. InitGeneralObjects binds the
 * widgets from a ReferenceCollector and wires the button. SetData then fills the texts, picks the
 * badge and stores the tier and rarity that the click handler reads, so it must run before a click
 * can show anything.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using cfg;

public class Com_PetAttrStatus : IUIGeneral
{
    #region Template method

    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_petattrstatus.prefab";
    /// <summary>
    /// 引用的控件集合
    /// </summary>
    public ReferenceCollector collector;

    /// <summary>
    /// 组件对象
    /// </summary>
    // {FieldDetailContent}
    public GameObject m_Obj_Full;
    public GameObject m_Obj_Zise;
    public TextMeshProUGUI m_Txt_Status1;
    public GameObject m_Obj_Lanse;
    public TextMeshProUGUI m_Txt_Status2;
    public GameObject m_Obj_Huise;
    public TextMeshProUGUI m_Txt_Status3;
    public Button m_Btn_ShowPetRareTips;
    /// <summary>
    /// Starts at -20, below the -4 cutoff in the click handler, so a click before SetData opens
    /// nothing.
    /// </summary>
    private int m_gears = -20;
    private int m_rare;

    /// <summary>
    /// 初始化
    /// </summary>
    private void OnInit()
    {
        m_Btn_ShowPetRareTips.onClick.AddListener(OnPetRateClickCallback);
    }

    /// <summary>
    /// 清理
    /// </summary>
    private void OnClear()
    {
    }

    /// <summary>
    /// 获得资源相对路径
    /// </summary>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 初始化组件对象 By Object
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 初始化组件对象 By ReferenceCollector
    /// </summary>
    /// <param name="collector"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Slot order in the collector's ReferenceMap must match these indices; a slot of the wrong
        // type casts to null through as.
        Object[] objects = collector.ReferenceMap;
        // {FieldCollectorAssign}
        m_Obj_Full = objects[0] as GameObject;
        m_Obj_Zise = objects[1] as GameObject;
        m_Txt_Status1 = objects[2] as TextMeshProUGUI;
        m_Obj_Lanse = objects[3] as GameObject;
        m_Txt_Status2 = objects[4] as TextMeshProUGUI;
        m_Obj_Huise = objects[5] as GameObject;
        m_Txt_Status3 = objects[6] as TextMeshProUGUI;
        m_Btn_ShowPetRareTips = objects[7] as Button;
        OnInit();
    }

    /// <summary>
    /// 清理组件对象
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        // {FieldCollectorNull}
        m_Obj_Full = null;
        m_Obj_Zise = null;
        m_Txt_Status1 = null;
        m_Obj_Lanse = null;
        m_Txt_Status2 = null;
        m_Obj_Huise = null;
        m_Txt_Status3 = null;
        m_Btn_ShowPetRareTips = null;
    }

    public void SetData(int num, int rare)
    {
        m_Txt_Status1.text = string.Format("{0}档", num);
        m_Txt_Status2.text = string.Format("{0}档", num);
        m_Txt_Status3.text = string.Format("{0}档", num);

        // The ranges don't overlap, so exactly one badge is active: 0 and up is m_Obj_Full, -1 to
        // -5 m_Obj_Zise, -6 to -10 m_Obj_Lanse, below -10 m_Obj_Huise; e.g. -7 shows m_Obj_Lanse.
        m_Obj_Full.SetActive(num >= 0);
        m_Obj_Zise.SetActive(num >= -5 && num < 0);
        m_Obj_Lanse.SetActive(num >= -10 && num < -5);
        m_Obj_Huise.SetActive(num < -10);

        m_rare = rare;
        m_gears = num;
    }

    #endregion

    private void OnPetRateClickCallback()
    {
        cfg.Pet.PetDamageConfig config;
        // Tiers below -4 never show tips.
        if (m_gears >= -4)
        {
            if (Manager<ConfigManager>.Instance.GetTbPetDamageConfig().DataMap.TryGetValue(m_rare, out config))
            {
                // Counts back from the last rate entry by the tier: with 6 rates and tier -2 the
                // index is 6 - 1 - 2 = 3, and tier 0 picks the last entry. DefenceRate is read at
                // the same index.
                int iAry = config.DamageRate.Count - 1 + m_gears;
                int iDamage = config.DamageRate[iAry];
                int iDefence = config.DefenceRate[iAry];
                // The panel opens only when at least one rate is positive, and it is placed at
                // this component's world position.
                if (iDamage > 0 || iDefence > 0)
                {
                    UIManager.GetUIPanel<PetRarePanel>().Open(iDamage, iDefence, collector.transform.position);
                }
            }
        }
    }
}
