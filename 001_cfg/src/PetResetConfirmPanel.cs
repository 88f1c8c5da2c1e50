/*
 * Asks for confirmation before a pet refinement roll. Open stores the pet name, cost, cost type
 * and callback, then opens the panel. OnShow fills the title and question, sets the "don't ask
 * again" toggle from PlayerDataHolder.ResetPetTipFlag, and wires the buttons. Cancel and the
 * background only close. Confirm saves the toggle back to the flag, closes, and then runs the
 * callback, so the roll happens only after a confirm.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirmation before a pet refinement roll: names the pet and the cost (costType 1 = mystery
/// stones, 0 = magic crystals); "don't ask again" holds until the next login.
/// </summary>
public class PetResetConfirmPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/petresetconfirmpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public TMPro.TextMeshProUGUI m_Txt_Content;
    public Toggle m_Tog_NoTip;
    public CustomButton m_Btn_Cancel;
    public CustomButton m_Btn_Confirm;

    private string m_PetName;
    private int m_Cost;
    private int m_CostType;
    private Action m_Callback;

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
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Txt_Content = objs[2] as TMPro.TextMeshProUGUI;
        m_Tog_NoTip = objs[3] as Toggle;
        m_Btn_Cancel = objs[4] as CustomButton;
        m_Btn_Confirm = objs[5] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Txt_Content = null;
        m_Tog_NoTip = null;
        m_Btn_Cancel = null;
        m_Btn_Confirm = null;
    }

    public PetResetConfirmPanel() : base(EUILayer.PopUp, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    public void Open(string petName, int cost, Action callback, int costType)
    {
        m_PetName = petName;
        m_Cost = cost;
        m_Callback = callback;
        m_CostType = costType;
        Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "宠物洗练";
        // Only costType 1 names mystery stones; any other value, such as 0 or 2, names magic
        // crystals.
        string money = m_CostType == 1 ? "神秘石" : "魔晶";
        m_Txt_Content.text = $"是否消耗{m_Cost}{money}洗练宠物【{m_PetName}】？";
        // The toggle starts from the stored flag, so reopening the panel shows the player's last
        // choice.
        m_Tog_NoTip.isOn = PlayerDataHolder.ResetPetTipFlag;
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Cancel.onClick.AddListener(Close);
        m_Btn_Confirm.onClick.AddListener(OnClickConfirm);
    }

    protected override void OnDestroy()
    {
        m_Callback = null;
    }

    private void OnClickConfirm()
    {
        // The toggle is saved before closing, so the choice is kept whatever the callback does.
        PlayerDataHolder.ResetPetTipFlag = m_Tog_NoTip.isOn;
        // The callback is copied first, so it still runs if closing clears m_Callback through
        // OnDestroy.
        Action callback = m_Callback;
        Close();
        // With no callback given, Confirm only saves the flag and closes.
        callback?.Invoke();
    }
}
