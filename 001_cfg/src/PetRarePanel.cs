using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tip of a pet's rarity tier: its damage and defence bonus in percent, shown at the clicked
/// widget's position; any click on the background closes it.
/// </summary>
public class PetRarePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/petrarepanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public RectTransform m_Tran_Main;
    public TMPro.TextMeshProUGUI m_Txt_Damage;
    public TMPro.TextMeshProUGUI m_Txt_Defence;

    private int m_Damage;
    private int m_Defence;
    private Vector3 m_Position;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Tran_Main = objs[1] as RectTransform;
        m_Txt_Damage = objs[2] as TMPro.TextMeshProUGUI;
        m_Txt_Defence = objs[3] as TMPro.TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Tran_Main = null;
        m_Txt_Damage = null;
        m_Txt_Defence = null;
    }

    public PetRarePanel() : base(EUILayer.Tips)
    {
    }

    /// <summary>
    /// damage and defence are percentages; position is the world position of the clicked widget.
    /// </summary>
    public void Open(int damage, int defence, Vector3 position)
    {
        m_Damage = damage;
        m_Defence = defence;
        m_Position = position;
        Open();
    }

    protected override void OnShow()
    {
        m_Tran_Main.position = m_Position;
        m_Txt_Damage.text = $"伤害加成：{m_Damage}%";
        m_Txt_Defence.text = $"防御加成：{m_Defence}%";
        m_Btn_Background.onClick.AddListener(Close);
    }

    protected override void OnDestroy()
    {
    }
}
