/*
 * Lets the player spend free points on one of five raw stats, chosen by an index from 0 to 4,
 * using plus and minus buttons that can be clicked or long-pressed. Each accepted change edits the
 * allocation array in place, redraws this row and dispatches BP_REFRESH through PetManager, so
 * listeners such as Com_PetAttributeBase recompute. The handlers read m_Info and m_Value, so
 * SetData must run before any button press.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 普通属性栏
/// </summary>
public class Com_PetAttributeBase1 : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_petattributebase1.prefab";

    public ReferenceCollector collector;
    public Com_PanelBar m_Com_PanelBar;

    private PetData m_Info = null;
    private int[] m_Value = null;
    private int m_Index = 0;
    
    private void OnInit()
    {
        m_Com_PanelBar.m_Btn_Add.onClick.AddListener(OnClickAdd);
        m_Com_PanelBar.m_Btn_Reduce.onClick.AddListener(OnClickReduce);
        // The long-press callbacks go through OnClickAdd and OnClickReduce, so they obey the same
        // limits as single clicks.
        m_Com_PanelBar.m_Btn_Add.SetLongPressListener(OnLongPressAdd, 999999u, 0.02f);
        m_Com_PanelBar.m_Btn_Reduce.SetLongPressListener(OnLongPressReduce, 999999u, 0.02f);
    }

    private void OnClear()
    {
        m_Info = null;
        m_Value = null;
    }
    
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
        m_Com_PanelBar = new Com_PanelBar();
        m_Com_PanelBar.InitGeneralObjects(objs[0] as ExportUI);
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Com_PanelBar.ClearGeneralObjects();
        m_Com_PanelBar = null;

    }
    
    /// <summary>
    /// 长按+号按钮
    /// </summary>
    /// <param name="btn"></param>
    private void OnLongPressAdd(CustomButton btn)
    {
        OnClickAdd();
    }
    /// <summary>
    /// 长按--号按钮
    /// </summary>
    /// <param name="btn"></param>
    private void OnLongPressReduce(CustomButton btn)
    {
        OnClickReduce();
    }

    private void OnClickAdd()
    {
        // First limit: the points already spent across all five stats, plus this one, may not
        // exceed Pointvalue.
        var total = m_Value[0] + m_Value[1] + m_Value[2] + m_Value[3] + m_Value[4] + 1;
        if (total <= m_Info.data.Pointvalue)
        {
            int max = this.GetMax();
            // Second limit: the raw stat after the change, at 100 per point, may not exceed
            // GetMax. With vital, def, quick and magic at 1000, atk at 3000 and Pointvalue 20,
            // GetMax is (7000 + 2000) / 2 = 4500, so atk accepts at most 15 points even though 20
            // are free.
            int num = (m_Value[m_Index] + 1) * 100 + this.GetValue();
            if (num <= max)
            {
                m_Value[m_Index] += 1;
                this.Refresh();
                Manager<PetManager>.Instance.OnEvent.Dispatch(PET_TYPE_EVENT.BP_REFRESH);
            }
        }
    }

    private void OnClickReduce()
    {
        // Reducing only needs the lower bound, which keeps this stat's point count from dropping
        // below 0.
        if (m_Value[m_Index] - 1 >= 0)
        {
            m_Value[m_Index] -= 1;
            this.Refresh();
            Manager<PetManager>.Instance.OnEvent.Dispatch(PET_TYPE_EVENT.BP_REFRESH);
        }
    }

    public void SetData(PetData pet, int[] values, int index)
    {
        m_Info = pet;
        m_Value = values;
        m_Index = index;
        this.Refresh();
    }
    
    private void Refresh()
    {
        int value = this.GetValue();
        // The raw value is stored at 100 per shown unit, and integer division drops the remainder,
        // so 1250 shows as 12. Allocated points appear separately as +n and do not change this
        // number.
        m_Com_PanelBar.m_Txt_DefaultValueIncrease.text = (value / 100).ToString();
        if (m_Value[m_Index] > 0)
        {
            m_Com_PanelBar.m_Txt_AddValue.text = "+" + m_Value[m_Index];
            return;
        }
        m_Com_PanelBar.m_Txt_AddValue.text = "";
    }

    private int GetMax()
    {
        // Half of the five raw stats plus every free point at 100 each, with integer division
        // rounding down.
        return (m_Info.data.Vital + m_Info.data.Atk + m_Info.data.Def +
                m_Info.data.Quick + m_Info.data.Magic + (m_Info.data.Pointvalue * 100)) / 2;
    }

    /// <summary>
    /// 根据不同的属性获取属性数值
    /// </summary>
    /// <returns></returns>
    private int GetValue()
    {
        // The index 0 to 4 maps to vital, atk, def, quick and magic, matching the order of
        // m_Value. Any other index returns 0.
        int value = 0;
        switch (m_Index)
        {
            case 0:
                value = m_Info.data.Vital;
                break;
            case 1:
                value = m_Info.data.Atk;
                break;
            case 2:
                value = m_Info.data.Def;
                break;
            case 3:
                value = m_Info.data.Quick;
                break;
            case 4:
                value = m_Info.data.Magic;
                break;
        }

        return value;
    }
}
