/*
 * Runs the chat input bar for sending bullet messages while watching a battle, and can slide the
 * bar out of view. InitGeneralObjects must run first: it binds six controls from the
 * ReferenceCollector by index and then calls OnInit, which needs them to hook up clicks and build
 * three reusable 0.1 s tweens. The tweens slide the bar, slide the arrow and turn the arrow
 * together. Send hands non-blank text to BattleWatchManager and closes the emoji UI through a
 * ChatManager event. The emoji button opens that UI, and AddEmoj puts the chosen emoji into the
 * input. ClearGeneralObjects kills the tweens and drops every reference.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class Com_BulletInput : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_bulletinput.prefab";

    #region 控件声明
    public ReferenceCollector collector;
    public RectTransform m_Tran_Main;
    public CustomButton m_Btn_Emoj;
    public TMP_InputField m_ITxt_Input;
    public CustomButton m_Btn_Setting;
    public CustomButton m_Btn_SendBullet;
    public CustomButton m_Btn_Arrow;
    #endregion

    /// <summary>
    /// The tweens are kept alive with SetAutoKill(false) so the arrow can replay them in both
    /// directions. The direction of m_MainTween (isBackwards) serves as the bar's shown/hidden
    /// state.
    /// </summary>
    private Tweener m_MainTween;
    private Tweener m_ArrowTween;
    private Tweener m_ArrowRotate;

    #region 系统函数
    private void OnInit()
    {
        m_Btn_SendBullet.onClick.AddListener(OnClickSend);
        m_Btn_Emoj.onClick.AddListener(OnClickEmoj);
        m_Btn_Setting.onClick.AddListener(OnClickSetting);

        // Playing forward slides the bar to x = -450, which hides it. The guard deactivates the
        // bar's GameObject only after a forward play, so a backward play leaves it active.
        m_MainTween = m_Tran_Main.DOAnchorPosX(-450, 0.1f).SetEase(Ease.Linear).SetAutoKill(false).Pause().
            OnComplete(() => { if (!m_MainTween.isBackwards) m_Tran_Main.gameObject.SetActive(false); });
        // Playing backwards from the start keeps the bar in place but marks the tween as
        // backwards, so the bar starts shown and the first arrow click slides it away.
        m_MainTween.PlayBackwards();

        // The arrow moves to x = -190 and turns 180° over the same 0.1 s, so it follows the bar's
        // edge and points the other way.
        m_ArrowTween = m_Btn_Arrow.rectTransform().DOAnchorPosX(-190, 0.1f).SetEase(Ease.Linear).SetAutoKill(false).Pause();
        m_ArrowRotate = m_Btn_Arrow.transform.DOLocalRotate(new Vector3(0, 0, 180), 0.1f).SetAutoKill(false).Pause();
        m_ArrowTween.PlayBackwards();
        m_ArrowRotate.PlayBackwards();


        m_Btn_Arrow.onClick.AddListener(OnClickArrow);

        // The input's sprite asset is shared with ChatManager as EmojiAsset. Every sprite in it is
        // scaled to 1.35, and ForceMeshUpdate rebuilds the text so the new scale shows at once.
        TMP_Text textComponent = m_ITxt_Input.textComponent;
        if (textComponent != null)
        {
            Manager<ChatManager>.Instance.EmojiAsset = textComponent.spriteAsset;
            foreach (var item in Manager<ChatManager>.Instance.EmojiAsset.spriteCharacterTable)
            {
                item.scale = 1.35f;
            }

            textComponent.ForceMeshUpdate();
        }
    }

    private void OnClear()
    {
        // Closing the emoji UI here keeps it from staying open once this bar is torn down.
        Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.SHOW_BATTLEWATCH_EMOJ_UI, false);
        m_MainTween?.Kill();
        m_MainTween = null;
        m_ArrowTween?.Kill();
        m_ArrowRotate?.Kill();
        m_ArrowTween = null;
        m_ArrowRotate = null;
    }
    #endregion

    #region 虚拟函数
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
        {
            InitGeneralObjects(refer);
        }
    }

    /// <summary>
    /// ReferenceMap indices 0–5 must follow the prefab's binding order. Because the casts use "as",
    /// a wrong type gives a null field instead of an exception.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        this.m_Tran_Main = collector.ReferenceMap[0] as RectTransform;
        this.m_Btn_Emoj = collector.ReferenceMap[1] as CustomButton;
        this.m_ITxt_Input = collector.ReferenceMap[2] as TMP_InputField;
        this.m_Btn_Setting = collector.ReferenceMap[3] as CustomButton;
        this.m_Btn_SendBullet = collector.ReferenceMap[4] as CustomButton;
        this.m_Btn_Arrow = collector.ReferenceMap[5] as CustomButton;

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        //Clear obj
        this.m_Tran_Main = null;
        this.m_Btn_Emoj = null;
        this.m_ITxt_Input = null;
        this.m_Btn_Setting = null;
        this.m_Btn_SendBullet = null;
        this.m_Btn_Arrow = null;
    }
    #endregion

    #region 按钮函数
    /// <summary>
    /// 发送按钮点击
    /// </summary>
    private void OnClickSend()
    {
        // Blank or whitespace-only input shows a tip and plays a sound. It also empties the field,
        // so the spaces do not stay behind.
        if (string.IsNullOrWhiteSpace(m_ITxt_Input.text))
        {
            Manager<NotifyManager>.Instance.Tip("发送内容不能为空");
            Singleton<AudioUtil>.Instance.PlaySE(218);
            m_ITxt_Input.text = string.Empty;
            return;
        }

        string txt = m_ITxt_Input.text;

        Manager<BattleWatchManager>.Instance.SendWatchBullet(txt);
        // After a successful send, the field is emptied and the emoji UI is closed, as in OnClear.
        m_ITxt_Input.text = string.Empty;
        Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.SHOW_BATTLEWATCH_EMOJ_UI, false);
    }
    /// <summary>
    /// 表情点击
    /// </summary>
    private void OnClickEmoj()
    {
        Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.SHOW_BATTLEWATCH_EMOJ_UI, true);
    }
    /// <summary>
    /// 设置点击
    /// </summary>
    private void OnClickSetting()
    {
        UIManager.GetUIPanel<RoleInfoPanel>().Open(true);
    }
    /// <summary>
    /// 添加表情
    /// </summary>
    public void AddEmoj(string emoj)
    {
        // The emoji text is appended to the end of the input, whatever the caret position. The
        // caret is moved to the end one frame after Select, so it lands after the new emoji.
        m_ITxt_Input.text += emoj;
        m_ITxt_Input.Select();
        CommonUtils.DelayFrameDoAction(1, () => 
        {
            m_ITxt_Input.MoveTextEnd(false);
        });
    }

    private void OnClickArrow()
    {
        // If the tween is backwards, the bar is shown, so playing forward hides it. Otherwise the
        // bar must be reactivated before it slides back, because the forward completion turned it
        // off.
        if (m_MainTween.isBackwards)
        {
            m_MainTween.PlayForward();
            m_ArrowTween.PlayForward();
            m_ArrowRotate.PlayForward();
        }
        else
        {
            m_Tran_Main.gameObject.SetActive(true);
            m_MainTween.PlayBackwards();
            m_ArrowTween.PlayBackwards();
            m_ArrowRotate.PlayBackwards();
        }
    }
    #endregion
}
