/*
 * Shows a small numeric keypad at a position the caller chooses and forwards key presses to
 * callbacks. Open stores a digit callback, max, delete and close callbacks and the position, then
 * opens the panel. OnShow wires each digit button to send its own value, and Max and Del to their
 * callbacks. Both the background and Confirm run the close callback and then Close. The keypad
 * keeps no number itself, so the caller builds the entered value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Framework.Utility;

public class SmallKeybordPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/smallkeybordpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_KeybordBg;
    public GameObject m_Obj_Main;
    public CustomButton m_Btn_1;
    public CustomButton m_Btn_2;
    public CustomButton m_Btn_3;
    public CustomButton m_Btn_4;
    public CustomButton m_Btn_5;
    public CustomButton m_Btn_6;
    public CustomButton m_Btn_7;
    public CustomButton m_Btn_8;
    public CustomButton m_Btn_9;
    public CustomButton m_Btn_0;
    public CustomButton m_Btn_Max;
    public CustomButton m_Btn_Del;
    public CustomButton m_Btn_Confirm;

    #region inspector references

    #endregion

    #region Initialize UI components

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector _collectorObj = collectorObj.GetComponent<ReferenceCollector>();
        if (_collectorObj != null)
        {
            this.InitGeneralObjects(_collectorObj);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        // Indices 0-14 must follow the prefab's collector order: background, main object, digits
        // 1-9, then 0, Max, Del and Confirm.
        m_Btn_KeybordBg = objs[0] as Button;
        m_Obj_Main = objs[1] as GameObject;
        m_Btn_1 = objs[2] as CustomButton;
        m_Btn_2 = objs[3] as CustomButton;
        m_Btn_3 = objs[4] as CustomButton;
        m_Btn_4 = objs[5] as CustomButton;
        m_Btn_5 = objs[6] as CustomButton;
        m_Btn_6 = objs[7] as CustomButton;
        m_Btn_7 = objs[8] as CustomButton;
        m_Btn_8 = objs[9] as CustomButton;
        m_Btn_9 = objs[10] as CustomButton;
        m_Btn_0 = objs[11] as CustomButton;
        m_Btn_Max = objs[12] as CustomButton;
        m_Btn_Del = objs[13] as CustomButton;
        m_Btn_Confirm = objs[14] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_KeybordBg = null;
        m_Obj_Main = null;
        m_Btn_1 = null;
        m_Btn_2 = null;
        m_Btn_3 = null;
        m_Btn_4 = null;
        m_Btn_5 = null;
        m_Btn_6 = null;
        m_Btn_7 = null;
        m_Btn_8 = null;
        m_Btn_9 = null;
        m_Btn_0 = null;
        m_Btn_Max = null;
        m_Btn_Del = null;
        m_Btn_Confirm = null;
    }

    /// <summary>
    /// Callbacks supplied through Open; each is invoked with ?., so any of them may be null.
    /// </summary>
    System.Action<int> m_Action_Num;
    System.Action m_Action_Max;
    System.Action m_Action_Del;
    System.Action m_Action_Close;
    /// <summary>
    /// Anchored position that OnShow applies to the main object.
    /// </summary>
    Vector2 m_Position;
    CustomButton[] m_NumBtns;

    #endregion
    public SmallKeybordPanel() : base(EUILayer.BackUI, EUIRepelType.NONE, EUIRepelType.NONE)
    {
    }

    public void Open(System.Action<int> numAction, System.Action maxAction, System.Action delAction, System.Action closeAction, Vector2 position)
    {
        m_Action_Num = numAction;
        m_Action_Max = maxAction;
        m_Action_Del = delAction;
        m_Action_Close = closeAction;
        m_Position = position;
        Open();
    }

    protected override void OnShow()
    {
        // Button 0 comes first in the array, so each array index equals the digit that button
        // sends.
        m_NumBtns = new CustomButton[] { m_Btn_0, m_Btn_1, m_Btn_2, m_Btn_3, m_Btn_4, m_Btn_5, m_Btn_6, m_Btn_7, m_Btn_8, m_Btn_9 };
        for (int i = 0; i < m_NumBtns.Length; i++)
        {
            // A per-iteration copy for the closure, because a for loop shares one variable; for
            // example, the listener on m_Btn_7 sends 7.
            int index = i;
            m_NumBtns[index].onClick.AddListener(() =>
            {
                m_Action_Num?.Invoke(index);
            });
        }
        m_Btn_Max.onClick.AddListener(()=>
        {
            m_Action_Max?.Invoke();
        });
        m_Btn_Del.onClick.AddListener(() =>
        {
            m_Action_Del?.Invoke();
        });
        // Tapping the background and pressing Confirm behave the same: the close callback runs
        // before the panel closes.
        m_Btn_KeybordBg.onClick.AddListener(() =>
        {
            m_Action_Close?.Invoke();
            Close();
        });
        m_Btn_Confirm.onClick.AddListener(()=>
        {
            m_Action_Close?.Invoke();
            Close();
        });
        m_Obj_Main.transform.rectTransform().anchoredPosition = m_Position;
    }
    protected override void OnDestroy()
    {
        // With the callbacks cleared, any listener that fires after destroy does nothing.
        m_Action_Num = null;
        m_Action_Max = null;
        m_Action_Del = null;
        m_Action_Close = null;
    }
}
