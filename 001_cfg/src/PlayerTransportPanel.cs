/*
 * Shows a timed prompt before a teleport. Open stores the callback, wait time and button label,
 * then opens the panel. OnShow turns on the player entity's transfer effect and resets the
 * progress bar. Update fills the bar as elapsed time over the maximum wait and confirms on its own
 * when it is full, while a left click outside the bar cancels. Both paths take the callback out of
 * m_action before Close and invoke it afterwards.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerTransportPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/playertransportpanel.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_GoToBar;
    public Slider m_USld_GoTo;
    public CustomButton m_Btn_GoTo;
    public TextMeshProUGUI m_Txt_BtnName;

    public string GetResPath() => RESPATH;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            this.InitGeneralObjects(collector);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Obj_GoToBar = objs[0] as GameObject;
        m_USld_GoTo = objs[1] as Slider;
        m_Btn_GoTo = objs[2] as CustomButton;
        m_Txt_BtnName = objs[3] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Obj_GoToBar = null;
        m_USld_GoTo = null;
        m_Btn_GoTo = null;
        m_Txt_BtnName = null;
    }

    private CharacterEntity m_character;
    private float m_Time;
    /// <summary>
    /// Defaults to 5 seconds and is restored to 5 in OnDestroy, so each Open sets its own wait.
    /// </summary>
    private float m_MaxTime = 5f;
    private string m_BtnName = "";
    private System.Action<bool> m_action;

    public PlayerTransportPanel() : base(EUILayer.Normal, EUIRepelType.IndependentCamera)
    {
    }

    /// <summary>
    /// 打开
    /// </summary>
    /// <param name="callback">传送的回调，返回false表示点击了取消，true表示自动或点击了立即前往</param>
    /// <param name="maxTime">最大的等待时间，可以自定义</param>
    /// <param name="btnName">按钮的名字，可以自定义</param>
    public void Open(System.Action<bool> callback, float maxTime = 5f, string btnName = "立即前往")
    {
        this.m_action = callback;
        this.m_MaxTime = maxTime;
        this.m_BtnName = btnName;
        base.Open();
    }

    protected override void OnShow()
    {
        m_Btn_GoTo.onClick.AddListener(OnClickGoToBtnCallBack);
        //这里获取当前角色的实体
        m_character = Manager<PlayerManager>.Instance.playerEntity;
        //这里获取当前角色头上显示飘动的星星特效
        m_character.ShowTransferEffect(true);
        // 初始化前往进度条
        m_USld_GoTo.value = 0f;
        // 设置按钮名字
        m_Txt_BtnName.text = m_BtnName;

        // 计时时间
        m_Time = 0f;
        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        m_character = null;
        NeedUpdate = false;
        // 清理回调
        this.m_action = null;
        this.m_MaxTime = 5f;
    }

    /// <summary>
    /// 立即前往按钮的回调事件
    /// </summary>
    private void OnClickGoToBtnCallBack()
    {
        // Copying the callback to a local and nulling the field lets it still run after Close. Any
        // later confirm or cancel then finds nothing to invoke, so it fires at most once.
        var callback = m_action;
        m_action = null;

        m_character.ShowTransferEffect(false);

        Close();

        callback?.Invoke(true);
    }

    /// <summary>
    /// 取消按钮的回调事件
    /// </summary>
    private void OnClickCloseCallBack()
    {
        var callback = m_action;
        m_action = null;

        m_character.ShowTransferEffect(false);

        Close();

        callback?.Invoke(false);
    }

    protected override void Update()
    {
        base.Update();
        m_Time += Time.deltaTime;
        // With maxTime 5, after 2.5 s the bar shows 0.5. A maxTime of 0 gives a non-finite value
        // and confirms on the first frame.
        this.m_USld_GoTo.value = m_Time / m_MaxTime;
        if(m_Time >= m_MaxTime)
        {
            this.OnClickGoToBtnCallBack();
        }

        // Hit-tests the click against the bar's rect using the UI camera. Clicks inside the bar,
        // including its button, do not cancel.
        if(Input.GetMouseButtonDown(0))
        {
            if(!RectTransformUtility.RectangleContainsScreenPoint(m_Obj_GoToBar.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
            {
                this.OnClickCloseCallBack();
            }
        }
    }
}
