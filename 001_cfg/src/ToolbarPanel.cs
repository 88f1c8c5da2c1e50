/*
 * Drives the bottom shortcut bar. Its buttons and child widgets are bound from an ordered
 * reference list, and each button is wired to open another panel or manager when the panel is
 * shown. Three paused tweens slide the bottom strip, the vertical column and the experience bar
 * off screen when another panel repels this one, and slide them back when that repel is cancelled.
 * A separate reusable sequence collapses or expands the button grids by tweening their spacing and
 * padding. Red-point events toggle the collection button's dot, and screen-effect events show the
 * dig button only on the configured dig floor. InitGeneralObjects must run before OnShow, which
 * reads every bound field.
 */
using System;
using cfg;
using cfg.Active;
using cfg.Item;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ToolbarPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/toolbarpanel/toolbarpanel.prefab";

    public ReferenceCollector collector;
    public RectTransform m_Tran_Bottom;
    public GameObject m_Obj_Bottom;
    public RectTransform m_Tran_Horizontal;
    public CustomButton m_Btn_Commonly;
    public CustomButton m_Btn_Mulit;
    public CustomButton m_Btn_Setup;
    public CustomButton m_Btn_MagicPond;
    public CustomButton m_Btn_Manufacture;
    public CustomButton m_Btn_Collection;
    public CustomButton m_Btn_Mercenary;
    public GameObject m_Obj_Vertical;
    public CustomButton m_Btn_Pet;
    public CustomButton m_Btn_Item;
    public CustomButton m_Btn_Skill;
    public CustomButton m_Btn_Switch;
    public CustomButton m_Btn_Expansion;
    public CustomButton m_Btn_Dig;
    public Com_BarExp m_Com_BarExp;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Binds only when the object carries a ReferenceCollector; otherwise the fields keep whatever
    /// values they already had.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tmpCollector != null)
        {
            InitGeneralObjects(tmpCollector);
        }
    }

    /// <summary>
    /// Binding is purely positional: entries 0 to 16 of ReferenceMap must follow the field order
    /// below, and an entry of the wrong type becomes null through "as" instead of throwing. Entry
    /// 17 holds the nested experience bar's own collector.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Tran_Bottom = objs[0] as RectTransform;
        m_Obj_Bottom = objs[1] as GameObject;
        m_Tran_Horizontal = objs[2] as RectTransform;
        m_Btn_Commonly = objs[3] as CustomButton;
        m_Btn_Mulit = objs[4] as CustomButton;
        m_Btn_Setup = objs[5] as CustomButton;
        m_Btn_MagicPond = objs[6] as CustomButton;
        m_Btn_Manufacture = objs[7] as CustomButton;
        m_Btn_Collection = objs[8] as CustomButton;
        m_Btn_Mercenary = objs[9] as CustomButton;
        m_Obj_Vertical = objs[10] as GameObject;
        m_Btn_Pet = objs[11] as CustomButton;
        m_Btn_Item = objs[12] as CustomButton;
        m_Btn_Skill = objs[13] as CustomButton;
        m_Btn_Switch = objs[14] as CustomButton;
        m_Btn_Expansion = objs[15] as CustomButton;
        m_Btn_Dig = objs[16] as CustomButton;
        m_Com_BarExp = new Com_BarExp();
        m_Com_BarExp.InitGeneralObjects((ReferenceCollector)(objs[17] as ExportUI));
    }

    /// <summary>
    /// m_Com_BarExp is dereferenced here, so this must follow a successful
    /// InitGeneralObjects(ReferenceCollector) or it throws NullReferenceException.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Tran_Bottom = null;
        m_Obj_Bottom = null;
        m_Tran_Horizontal = null;
        m_Btn_Commonly = null;
        m_Btn_Mulit = null;
        m_Btn_Setup = null;
        m_Btn_MagicPond = null;
        m_Btn_Manufacture = null;
        m_Btn_Collection = null;
        m_Btn_Mercenary = null;
        m_Obj_Vertical = null;
        m_Btn_Pet = null;
        m_Btn_Item = null;
        m_Btn_Skill = null;
        m_Btn_Switch = null;
        m_Btn_Expansion = null;
        m_Btn_Dig = null;

        m_Com_BarExp.ClearGeneralObjects();
        m_Com_BarExp = null;
    }

    /// <summary>
    /// These tweens are created paused with auto-kill off, so one instance can be replayed forward
    /// to hide a part and backward to show it again any number of times.
    /// </summary>
    private Tweener m_ShowPanelTween2;
    private Tweener m_ShowPanelTween3;
    private Tweener m_ShowPanelTween4;

    /// <summary>
    /// Shared duration, in seconds, of every tween in the collapse/expand sequence.
    /// </summary>
    private const float EXPAND_DURATION = 0.15f;

    private GridLayoutGroup m_HorGridLayoutGroup;
    private GridLayoutGroup m_VerGridLayoutGroup;

    private Sequence m_BottomExpandTweenSequence;

    /// <summary>
    /// Working copies driven by the DOTween getters and setters; each OnUpdate pushes them into the
    /// layout groups. The values captured in InitBottomExpand are the expanded layout that backward
    /// playback returns to.
    /// </summary>
    private float m_HorSpacing;
    private float m_VerSpacing;
    private int m_HorRightPadding;
    private int m_VerBottomPadding;
    private Vector2 m_MainRect3NewEndValue;

    /// <summary>
    /// 快捷栏状态（展开/缩小）。
    /// </summary>
    public bool isBottomExpand { get; private set; } = true;

    public ToolbarPanel() : base(EUILayer.UIBelowMain, EUIRepelType.CustomRepel, EUIRepelType.HideOther, 0)
    {
        customRepelGroupId = 256;
    }

    protected override void OnShow()
    {
        TrustEventHandle(Manager<RedDotManager>.Instance.OnRedPointEvent.Add(OnRedPointCallback));
        TrustEventHandle(SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnMapChangeEvent));

        // Builds m_BottomExpandTweenSequence, which OnCustomCancelRepel reads to decide whether
        // the vertical column should reappear.
        InitBottomExpand();

        // Each tween runs from the part's current anchored position to an off-screen target (Y
        // -200 for the strip and the experience bar, X 500 for the column) in 0.05 s.
        m_ShowPanelTween2 = m_Obj_Bottom.GetComponent<RectTransform>().DOAnchorPosY(-200, 0.05f).SetEase(Ease.Unset).SetAutoKill(false).Pause();
        m_ShowPanelTween3 = m_Obj_Vertical.GetComponent<RectTransform>().DOAnchorPosX(500, 0.05f).SetEase(Ease.Unset).SetAutoKill(false).Pause();
        m_ShowPanelTween4 = m_Com_BarExp.collector.GetComponent<RectTransform>().DOAnchorPosY(-200, 0.05f).SetEase(Ease.Unset).SetAutoKill(false).Pause();

        // Playing backwards from the start moves nothing, but it marks each tween as backwards;
        // OnCustomRepel treats that flag as "currently shown".
        m_ShowPanelTween2.PlayBackwards();
        m_ShowPanelTween3.PlayBackwards();
        m_ShowPanelTween4.PlayBackwards();
        m_Btn_Commonly.onClick.AddListener(() => { UIManager.GetUIPanel<CommonlyPanel>().Open(1); });
        m_Btn_Setup.onClick.AddListener(() => { UIManager.GetUIPanel<SystemSettingPanel>().Open(PlayerDataHolder.SelectPlayerUid); });
        m_Btn_MagicPond.onClick.AddListener(() => { Manager<RoleManager>.Instance.OpenHpMpPool(PlayerDataHolder.SelectPlayerUid); });
        m_Btn_Manufacture.onClick.AddListener(() => { Manager<MakeManager>.Instance.Open(-1); });
        m_Btn_Collection.onClick.AddListener(() => { Manager<CollectionManager>.Instance.Open(PlayerDataHolder.SelectPlayerUid); });
        m_Btn_Mercenary.onClick.AddListener(() => { Manager<MercenaryManager>.Instance.Open(); });
        m_Btn_Item.onClick.AddListener(() => { UIManager.GetUIPanel<BackPackPanel>().Open(); });
        m_Btn_Switch.onClick.AddListener(() => { UIManager.GetUIPanel<SwitchSetPanel>().Open(); });
        m_Btn_Mulit.onClick.AddListener(OnClickMulit);
    }

    protected override void OnDestroy()
    {
        m_ShowPanelTween2?.Kill();
        m_ShowPanelTween3?.Kill();
        m_ShowPanelTween4?.Kill();
        m_ShowPanelTween2 = m_ShowPanelTween3 = m_ShowPanelTween4 = null;
    }

    private void OnClickMulit()
    {
        UIManager.GetUIPanel<MulitPanel>().Open(1);
    }

    protected override void OnCustomCancelRepel()
    {
        // After a two-frame delay the parts are reactivated. The vertical column comes back only
        // if the expand sequence is backwards, which means the grid is expanded.
        CommonUtils.DelayFrameDoAction(2, () =>
        {
            m_Btn_Expansion.gameObject.SetActive(true);
            m_Obj_Bottom.SetActive(true);
            m_Obj_Vertical.SetActive(m_BottomExpandTweenSequence.isBackwards);
            m_Com_BarExp.collector.gameObject.SetActive(true);
            // Only tweens currently heading forward are reversed, so a repeated cancel does not
            // restart a slide that is already returning.
            if (!m_ShowPanelTween2.isBackwards)
                m_ShowPanelTween2.PlayBackwards();
            if (!m_ShowPanelTween3.isBackwards)
                m_ShowPanelTween3.PlayBackwards();
            if (!m_ShowPanelTween4.isBackwards)
                m_ShowPanelTween4.PlayBackwards();
        });
    }

    protected override void OnCustomRepel()
    {
        // The parts are hidden at once; the slide-out waits two frames and runs only if the strip
        // is still marked as shown.
        m_Obj_Bottom.SetActive(false);
        m_Obj_Vertical.SetActive(false);
        m_Com_BarExp.collector.gameObject.SetActive(false);
        m_Btn_Expansion.gameObject.SetActive(false);
        CommonUtils.DelayFrameDoAction(2, () =>
        {
            if (m_ShowPanelTween2.isBackwards)
            {
                // The end Y grows with the horizontal grid's height. For example, a height of 79
                // gives -100 - 0 = -100, and a height of 159 gives -100 - 80 = -180. X is kept, so
                // the strip only moves vertically, and this replaces the -200 target set in
                // OnShow.
                Vector2 endValue = new Vector2(m_Obj_Bottom.GetComponent<RectTransform>().anchoredPosition.x,
                    -100f - (m_Tran_Horizontal.rect.height - 79f));
                m_ShowPanelTween2.ChangeEndValue(endValue);
                m_ShowPanelTween2.PlayForward();
                m_ShowPanelTween3.PlayForward();
                m_ShowPanelTween4.PlayForward();
            }
        });
    }

    /// <summary>
    /// Forward playback collapses the bar. All five tweens are inserted at time 0 and run in
    /// parallel, and SetUpdate(true) makes them ignore Time.timeScale. Spacing goes to minus the
    /// cell size, so every cell lands on the previous one (cellSize.x 80 gives spacing -80).
    /// Padding goes to 0, and the expansion button turns to 225 degrees on Z.
    /// </summary>
    private void InitBottomExpand()
    {
        m_Btn_Expansion.onClick.AddListener(OnBottomExpandButtonClick);
        m_HorGridLayoutGroup = m_Tran_Horizontal.GetComponent<GridLayoutGroup>();
        m_VerGridLayoutGroup = m_Obj_Vertical.GetComponent<GridLayoutGroup>();
        m_HorSpacing = m_HorGridLayoutGroup.spacing.x;
        m_VerSpacing = m_VerGridLayoutGroup.spacing.y;
        m_HorRightPadding = m_HorGridLayoutGroup.padding.right;
        m_VerBottomPadding = m_VerGridLayoutGroup.padding.bottom;
        m_BottomExpandTweenSequence =
            DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true)
                .Insert(0,
                    DOTween.To(() => m_HorSpacing, x => m_HorSpacing = x, -m_HorGridLayoutGroup.cellSize.x,
                        EXPAND_DURATION).SetEase(Ease.Linear).OnUpdate(() =>
                    {
                        m_HorGridLayoutGroup.spacing = new Vector2(m_HorSpacing, 0);
                    }).OnStepComplete(() =>
                    {
                        // When a forward pass finishes its step, the grid that has just collapsed
                        // is deactivated.
                        if (!m_BottomExpandTweenSequence.isBackwards)
                            m_Tran_Horizontal.gameObject.SetActive(false);
                    }))

                .Insert(0,
                    DOTween.To(() => m_VerSpacing, x => m_VerSpacing = x, -m_VerGridLayoutGroup.cellSize.y,
                        EXPAND_DURATION).SetEase(Ease.Linear).OnUpdate(() =>
                    {
                        m_VerGridLayoutGroup.spacing = new Vector2(0, m_VerSpacing);
                    }).OnStepComplete(() =>
                    {
                        if (!m_BottomExpandTweenSequence.isBackwards)
                            m_Obj_Vertical.SetActive(false);
                    }))

                .Insert(0,
                    DOTween.To(() => m_HorRightPadding, x => m_HorRightPadding = x, 0, EXPAND_DURATION)
                        .SetEase(Ease.Linear).OnUpdate(() =>
                        {
                            m_HorGridLayoutGroup.padding.right = m_HorRightPadding;
                        }))

                .Insert(0,
                    DOTween.To(() => m_VerBottomPadding, x => m_VerBottomPadding = x, 0, EXPAND_DURATION)
                        .SetEase(Ease.Linear).OnUpdate(() =>
                        {
                            m_VerGridLayoutGroup.padding.bottom = m_VerBottomPadding;
                        }))

                .Insert(0,
                    m_Btn_Expansion.transform.DORotate(new Vector3(0, 0, 225), EXPAND_DURATION, RotateMode.Fast)
                        .SetEase(Ease.InOutBack))

                .AppendCallback(() =>
                {
                    // The end callback sets both grids' active state from the direction flag, so
                    // they are inactive after a forward (collapse) pass.
                    m_Tran_Horizontal.gameObject.SetActive(m_BottomExpandTweenSequence.isBackwards);
                    m_Obj_Vertical.SetActive(m_BottomExpandTweenSequence.isBackwards);
                });

        // Setting the flag before the first play makes isBackwards read true in the initial
        // expanded state, matching isBottomExpand = true.
        m_BottomExpandTweenSequence.isBackwards = true;
    }

    private void OnBottomExpandButtonClick()
    {
        // Clicks during playback are ignored, which keeps isBottomExpand and the sequence
        // direction in step.
        if (m_BottomExpandTweenSequence.IsPlaying())
            return;

        // When expanded, the sequence plays forward to collapse; otherwise it plays backward to
        // expand. The flag flips only after the playback has been started.
        if (isBottomExpand)
        {
            m_BottomExpandTweenSequence.PlayForward();
        }
        else
        {
            m_BottomExpandTweenSequence.PlayBackwards();
        }

        isBottomExpand = !isBottomExpand;
    }

    private void OnRedPointCallback(string uid, object obj)
    {
        // Only events for the main player are handled. Area-type messages whose KUid is also the
        // main player set the collection button's "dot" child to msg.Status.
        if (PlayerDataHolder.MainPlayerUid != uid) return;
        Proto_SC_RedPoint msg = obj as Proto_SC_RedPoint;
        if (msg.Type == PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_AREA)
        {
            if (msg.KUid != PlayerDataHolder.MainPlayerUid)
                return;
            m_Btn_Collection.transform.Find("dot").gameObject.SetActive(msg.Status);
        }
    }

    private void OnMapChangeEvent(SCREEN_EFFECT_TYPE type)
    {
        if (type == SCREEN_EFFECT_TYPE.MAP_BACK)
        {
            // The dig floor comes from the shovel-treasure config. The button appears only when
            // the map returns to exactly that floor.
            int floor = Manager<ConfigManager>.Instance.GetTbShovelForTreasureBaseConfig().Floor;
            if (MapManager.instance.currentFloor == floor)
            {
                m_Btn_Dig.gameObject.SetActive(true);
                // The listener is registered once per MAP_BACK that lands on the dig floor, and
                // listeners are removed when leaving it.
                m_Btn_Dig.onClick.RemoveListener(OnClickDig);
                m_Btn_Dig.onClick.AddListener(OnClickDig);
            }
            else
            {
                m_Btn_Dig.gameObject.SetActive(false);
                // This clears every listener on the dig button, not only OnClickDig.
                m_Btn_Dig.onClick.RemoveAllListeners();
            }
        }
    }
    
    private void OnClickDig()
    {
        //检测装备
        var itemDatas = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid);
        // A dig counts as possible only when the entry at index 2 exists, its useFlag is 1 and its
        // item Id equals the configured ShoveId.
        var datas = itemDatas[2];
        TbShovelForTreasureBaseConfig config = Manager<ConfigManager>.Instance.GetTbShovelForTreasureBaseConfig();
        int shoveId = config.ShoveId;
        if (datas != null &&datas.useFlag==1 && datas.data.Id == shoveId)
        {
            // Digging is routed through the transport panel, which receives DigCallback, the
            // configured ShoveDifSec value and the button label.
            UIManager.GetUIPanel<PlayerTransportPanel>().Open(DigCallback, config.ShoveDifSec, "立即挖掘");
        }
        else
        {
            // The tip names the required shovel by its Secretname when the item table holds
            // ShoveId, and falls back to a generic message when it does not.
            ItemConfig config1 = Manager<ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(shoveId);
            if (config1 != null)
            {
                Manager<NotifyManager>.Instance.Tip($"需要装备{config1.Secretname}后才能挖宝哦", false);
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip($"你没有装备挖宝铲子", false);
            }
        }
        
    }
    /// <summary>
    /// Sends the shovel-treasure request whatever the value of rightNow.
    /// </summary>
    private void DigCallback(bool rightNow)
    {
        Manager<ActivityManager>.Instance.SendShovelTreasure();
    }
}
