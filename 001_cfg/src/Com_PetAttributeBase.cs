/*
 * Shows one derived combat value of a pet, picked by an index from 0 to 6, and how far that value
 * would move if the points in an allocation array were applied. SetData stores the pet, the array
 * and the index, then redraws. The class subscribes to PetManager events on init and redraws on
 * each BP_REFRESH, which Com_PetAttributeBase1 dispatches after editing its array in place.
 * Because the array is held by reference, handing both classes the same array gives a live
 * preview. Clearing unsubscribes and resets the stored state.
 */
using Hotfix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战力属性栏
/// </summary>
public class Com_PetAttributeBase : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_petattributebase.prefab";

    public ReferenceCollector collector;
    
    public TextMeshProUGUI m_Txt_DefaultValue;
    public TextMeshProUGUI m_Txt_DefaultValueIncrease;
    public TextMeshProUGUI m_Txt_AddValue;
    public Image m_Img_Up;
    public Image m_Img_Down;

    /// <summary>
    /// m_Value is read by position: 0 vital, 1 atk, 2 def, 3 quick, 4 magic. Each entry counts
    /// allocated points, and each point adds 100 raw units.
    /// </summary>
    private PetData m_Info = null;
    private int[] m_Value = null;
    private int m_Index = 0;
    private MEventHandle m_Mevent;
    
    private void OnInit()
    {
        // The handle is kept so OnClear can remove this exact subscription. From here on a
        // BP_REFRESH calls Refresh, which reads m_Info and m_Value, so SetData must have run
        // first.
        m_Mevent = Manager<PetManager>.Instance.OnEvent.Add(OnEvent);
    }

    private void OnClear()
    {
        m_Info = null;
        m_Value = null;
        m_Index = 0;
        Manager<PetManager>.Instance.OnEvent.Remove(m_Mevent);
        m_Mevent = null;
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
        m_Txt_DefaultValue = objs[0] as TextMeshProUGUI;
        m_Txt_DefaultValueIncrease = objs[1] as TextMeshProUGUI;
        m_Txt_AddValue = objs[2] as TextMeshProUGUI;
        m_Img_Up = objs[3] as Image;
        m_Img_Down = objs[4] as Image;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Txt_DefaultValue = null;
        m_Txt_DefaultValueIncrease = null;
        m_Txt_AddValue = null;
        m_Img_Up = null;
        m_Img_Down = null;

    }
    
    /// <summary>
    /// 监听事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="_obj"></param>
    private void OnEvent(PET_TYPE_EVENT type, object _obj)
    {
        if (type == PET_TYPE_EVENT.BP_REFRESH)
        {
            Refresh();
        }
    }

    public void SetData(PetData pet, int[] values, int index)
    {
        m_Info = pet;
        m_Value = values;
        m_Index = index;
        Refresh();
    }

    private void Refresh()
    {
        int add = this.GetAdd();
        int value = this.GetValue();
        // With no change, only the plain value text stays visible, and the increase text, the
        // delta text and both arrows are hidden.
        if (add == 0)
        {
            m_Txt_DefaultValueIncrease.gameObject.SetActive(false);
            m_Txt_AddValue.gameObject.SetActive(false);
            m_Img_Down.gameObject.SetActive(false);
            m_Img_Up.gameObject.SetActive(false);
            m_Txt_DefaultValue.gameObject.SetActive(true);
            m_Txt_DefaultValue.text = value.ToString();
            return;
        }
        m_Txt_DefaultValueIncrease.gameObject.SetActive(true);
        m_Txt_AddValue.gameObject.SetActive(true);
        m_Img_Down.gameObject.SetActive(add < 0);
        m_Img_Up.gameObject.SetActive(add > 0);
        m_Txt_DefaultValue.gameObject.SetActive(false);
        m_Txt_DefaultValueIncrease.text = value.ToString();
        if (add > 0)
        {
            m_Txt_AddValue.text = "+" + add;
            return;
        }
        // A negative delta already carries its minus sign from ToString, so only positive deltas
        // get an explicit plus.
        m_Txt_AddValue.text = add.ToString();
    }

    private int GetValue()
    {
        // An index outside 0 to 6 falls through the switch and returns 0. GetAdd then also yields
        // 0, so the plain text shows 0.
        int value = 0;
        float vital = m_Info.data.Vital;
        float atk = m_Info.data.Atk;
        float def = m_Info.data.Def;
        float quick = m_Info.data.Quick;
        float magic = m_Info.data.Magic;
        switch (m_Index)
        {
            case 0:
                // The 0.01 literal is a double, so the product is computed in double and then
                // truncated. For example, vital 2000 with the other four stats at 1000 gives
                // (16000 + 2000 + 3000 + 3000 + 1000) * 0.01 = 250, plus 20 = 270.
                value = (int)((vital * 8.0f + atk * 2.0f + def * 3.0f + quick * 3.0F + magic) * 0.01) + 20;
                break;
            case 1:
                value = (int)((vital + atk * 2.0f + def * 2.0f + quick * 2.0f + magic * 10.0f) * 0.01) + 20;
                break;
            case 2:
                value = (int)((vital * 0.2 + atk * 2.7 + def * 0.3 + quick * 0.3 + magic * 0.2) * 0.01) + 20;
                break;
            case 3:
                value = (int)((vital * 0.2 + atk * 0.3 + def * 3.0f + quick * 0.3 + magic * 0.2) * 0.01) + 20;
                break;
            case 4:
                value = (int)((vital * 0.1 + atk * 0.2 + def * 0.2 + quick * 2.0f + magic * 0.1) * 0.01) + 20;
                break;
            case 5:
                // Negative weights can make the sum negative, and the cast truncates toward zero.
                // A weighted sum of -150 becomes -1.5, then -1, then 99.
                value = (int)((vital * 0.8 + atk * -0.1 + def * -0.1 + quick * 0.2 + magic * -0.3) * 0.01) + 100;
                break;
            case 6:
                value = (int)((vital * -0.3 + atk * -0.1 + def * 0.2 + quick * -0.1 + magic * 0.8) * 0.01) + 100;
                break;
        }

        return value;
    }

    /// <summary>
    /// Uses the same formulas as GetValue with 100 per allocated point added to each stat, and
    /// returns the difference. Cases 5 and 6 truncate before adding the constant, as GetValue
    /// does, since their weighted sums can be negative.
    /// </summary>
    private int GetAdd()
    {
        // m_Value must hold at least five entries. With the pet from GetValue's example and one
        // point on vital, vital becomes 2100 here.
        float vital = m_Value[0] * 100 + m_Info.data.Vital;
        float atk = m_Value[1] * 100 + m_Info.data.Atk;
        float def = m_Value[2] * 100 + m_Info.data.Def;
        float quick = m_Value[3] * 100 + m_Info.data.Quick;
        float magic = m_Value[4] * 100 + m_Info.data.Magic;
        int value = 0;
        switch (m_Index)
        {
            case 0:
                // Adding 20.0 before the cast gives the same result as GetValue's add-after-cast
                // whenever the weighted sum is not negative.
                value = (int) ((vital * 8.0f + atk * 2.0f + def * 3.0f + quick * 3.0f + magic) * 0.01 + 20.0);
                break;
            case 1:
                value = (int) ((vital + atk * 2.0f + def * 2.0f + quick * 2.0f + magic * 10.0f) * 0.01 + 20.0);
                break;
            case 2:
                value = (int) ((vital * 0.2 + atk * 2.7 + def * 0.3 + quick * 0.3 + magic * 0.2) * 0.01 + 20.0);
                break;
            case 3:
                value = (int) ((vital * 0.2 + atk * 0.3 + def * 3.0f + quick * 0.3 + magic * 0.2) * 0.01 + 20.0);
                break;
            case 4:
                value = (int) ((vital * 0.1 + atk * 0.2 + def * 0.2 + quick * 2.0f + magic * 0.1) * 0.01 + 20.0);
                break;
            case 5:
                value = (int) ((vital * 0.8 + atk * -0.1 + def * -0.1 + quick * 0.2 + magic * -0.3) * 0.01) + 100;
                break;
            case 6:
                value = (int) ((vital * -0.3 + atk * -0.1 + def * 0.2 + quick * -0.1 + magic * 0.8) * 0.01) + 100;
                break;
        }
        // Continuing the example for index 0: 25800 * 0.01 + 20 = 278, and 278 minus 270 gives a
        // delta of 8, which Refresh shows as +8 with the up arrow.
        value -= GetValue();
        return value;
    }
}
