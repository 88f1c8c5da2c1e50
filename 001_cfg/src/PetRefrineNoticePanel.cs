/*
 * Shows a pet's refinement notice. Open(info) stores the pet and opens the panel, and OnShow then
 * reads that stored pet, so Open(info) must come first: with m_Info null, OnShow throws on
 * m_Info.ResetInfo. OnShow wires both the background and the close button to Close. It builds the
 * text from PetManager's current, total and remaining grade values and from the pet's reset info.
 * OnDestroy drops the stored pet.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Refinement notice of a pet: its grades now and at most, the grades left, its luck, how many
/// stats may be locked, and the cost of one roll in magic crystals or mystery stones.
/// </summary>
public class PetRefrineNoticePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/petrefrinenoticepanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public TMPro.TextMeshProUGUI m_Txt_Content;
    public CustomButton m_Btn_Close;

    private Proto_PetInfo m_Info;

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
        // The ReferenceMap slots follow the prefab's order. Because of the `as` casts, a slot
        // holding another component type leaves its field null instead of throwing.
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Txt_Content = objs[2] as TMPro.TextMeshProUGUI;
        m_Btn_Close = objs[3] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Txt_Content = null;
        m_Btn_Close = null;
    }

    public PetRefrineNoticePanel() : base(EUILayer.PopUp, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    public void Open(Proto_PetInfo info)
    {
        m_Info = info;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Txt_Title.text = "洗练说明";
        PetManager pets = Manager<PetManager>.Instance;
        // A pet with no reset info gets an empty one, so the luck, lockable-stat and cost lines
        // show that object's default values instead of failing.
        Proto_PetInfo_ResetInfo reset = m_Info.ResetInfo ?? new Proto_PetInfo_ResetInfo();
        m_Txt_Content.text = $"【{m_Info.Name}】\n"
            + $"当前档位：{pets.GetPetNowBaseValue(m_Info)}/{pets.GetPetTotalBaseValue(m_Info)}\n"
            + $"剩余档位：{pets.GetPetFileValue(m_Info)}\n"
            + $"幸运值：{reset.Luck}\n"
            + $"可锁定属性：{reset.UnlockNum}\n"
            + $"洗练消耗：{reset.Crystal}魔晶 或 {reset.StoneItem}神秘石";
    }

    protected override void OnDestroy()
    {
        m_Info = null;
    }
}
