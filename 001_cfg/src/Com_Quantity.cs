/*
 * Lets the user step an integer up or down within bounds, showing it in a text field and reporting
 * each change. SetData stores the bounds, the starting value and the callback; add and reduce
 * clicks, and long presses on either button, step by one and call back only when the step was
 * allowed. InitGeneralObjects must run first so that the buttons are bound.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 数量选择器Hotfix
/// </summary>
public class Com_Quantity : IUIGeneral
{
    private int m_Min;
    private int m_Max;
    private int m_Num;
    private Action<int> m_Callback;

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Num;
    public CustomButton m_Btn_Reduce;
    public CustomButton m_Btn_Add;

    /// <summary>
    /// Updates the text and value without range checks and without calling the callback.
    /// </summary>
    public void SetNum(int num)
    {
        m_Txt_Num.text = num.ToString();
        m_Num = num;
    }

    /// <param name="min">最小可输入值，为1</param>
    /// <param name="max">最大值，最大可输入值为max-1</param>
    /// <param name="value">初始值</param>
    /// <param name="_callback">回调</param>
    public void SetData(int min,int max,int value,Action<int> _callback)
    {
        // The starting value is not clamped to the bounds.
        m_Callback = _callback;
        
        m_Min = min;
        m_Max = max;
        m_Num = value;
        m_Txt_Num.text = value.ToString();
    }

    public int GetNum()
    {
        return m_Num;
    }

    private void OnClickAdd()
    {
        // The upper bound is exclusive: with max 5, a value of 4 stays at 4, since 4+1 < 5 is
        // false.
        if (m_Num + 1 < m_Max)
        {
            m_Num += 1;
            m_Txt_Num.text = m_Num.ToString();
            m_Callback?.Invoke(m_Num);
        }
    }

    private void OnClickReduce()
    {
        // The lower bound is inclusive: with min 1, the value can reach 1 but not 0.
        if (m_Num - 1 >= m_Min)
        {
            m_Num -= 1;
            m_Txt_Num.text = m_Num.ToString();
            m_Callback?.Invoke(m_Num);
        }
    }

    /// <summary>
    /// Each long-press event steps by exactly one, the same as a click.
    /// </summary>
    private void OnLongPressAdd(CustomButton btn)
    {
        OnClickAdd();
    }
    
    private void OnLongPressReduce(CustomButton btn)
    {
        OnClickReduce();
    }

    private void OnInit()
    {
        m_Btn_Add.onClick.AddListener(OnClickAdd);
        m_Btn_Reduce.onClick.AddListener(OnClickReduce);
        m_Btn_Add.SetLongPressListener(OnLongPressAdd);
        m_Btn_Reduce.SetLongPressListener(OnLongPressReduce);
    }

    private void OnClear()
    {
        // Only the callback is dropped here.
        m_Callback = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/common/com_quantity.prefab";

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
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        m_Txt_Num = referenceMap[0] as TextMeshProUGUI;
        m_Btn_Reduce = referenceMap[1] as CustomButton;
        m_Btn_Add = referenceMap[2] as CustomButton;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Txt_Num = null;
        m_Btn_Reduce = null;
        m_Btn_Add = null;
    }
}
