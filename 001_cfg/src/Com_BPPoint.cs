/*
 * Binds a prefab's TextMeshPro labels and two custom buttons into a points readout.
 * InitGeneralObjects maps the ReferenceCollector entries by fixed position, and OnInit then
 * fetches click listeners from the buttons. SetValueText shows the stored value divided by 100,
 * plus an optional bonus. ClearGeneralObjects drops the listeners first and then every binding.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;


public class Com_BPPoint : IUIGeneral
{
    public PointerOnlyClickListener addBtn;
    public PointerOnlyClickListener cutBtn;
    public const string RESPATH = "assets/res/prefabs/ui/common/com_bppoint.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_TitleText;
    public TextMeshProUGUI m_Txt_Text;
    public TextMeshProUGUI m_Txt_AddText;
    public CustomButton m_Btn_add;
    public CustomButton m_Btn_cut;
    /// <summary>
    /// Shows value in hundreds, rounded down: 250 gives 2.5, which floors to "2", and -150 gives
    /// -1.5, which floors to "-2". A zero addValue blanks the bonus label. Any other value is shown
    /// with a plus sign inside a TextMeshPro color tag.
    /// </summary>
    public void SetValueText(int value, int addValue)
    {
        m_Txt_Text.text = Math.Floor(value / 100f).ToString();
        if (addValue == 0)
        {
            m_Txt_AddText.text = string.Empty;
        }
        else m_Txt_AddText.text = $"<color=#EC630E>+{addValue}</color>";
    }
    private void OnInit()
    {
        // Runs after the buttons are taken from ReferenceMap. Each button object needs a
        // PointerOnlyClickListener or the field stays null.
        addBtn = m_Btn_add.GetComponent<PointerOnlyClickListener>();
        cutBtn = m_Btn_cut.GetComponent<PointerOnlyClickListener>();
    }

    private void OnClear()
    {
        addBtn = null;
        cutBtn = null;
    }
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            this.InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // ReferenceMap order is fixed as 0 title, 1 value, 2 bonus, 3 add button and 4 cut button.
        // An entry of another type becomes null through the as cast.
        var objs = collector.ReferenceMap;
        m_Txt_TitleText = objs[0] as TextMeshProUGUI;
        m_Txt_Text = objs[1] as TextMeshProUGUI;
        m_Txt_AddText = objs[2] as TextMeshProUGUI;
        m_Btn_add = objs[3] as CustomButton;
        m_Btn_cut = objs[4] as CustomButton;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        this.m_Txt_TitleText = null;
        this.m_Txt_Text = null;
        this.m_Txt_AddText = null;
        this.m_Btn_add = null;
        this.m_Btn_cut = null;
    }
}
