/*
 * Shows a floating hint label that tracks a world-space Transform. The static SetTarget fetches
 * the panel instance from UIManager once, assigns the follower and sets the text from an
 * IDescriptor. Assigning follower either fades the hint window in after a delay, placed at the
 * follower's screen position converted into panel space, or fades it out and deactivates it. The
 * follower setter uses the CanvasGroup and UI camera that OnShow caches, so OnShow must run first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EntityHintPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/entityhintpanel.prefab";

    public ReferenceCollector collector;
    public RectTransform hintWindow;

    private CanvasGroup m_HintWindowCanvasGroup;
    public TextMeshProUGUI contentLabel;

    private Vector2 m_LocalPoint;
    private Transform m_Follower;
    private IDescriptor m_Descriptor;
    private Camera m_UICamera;
    /// <summary>
    /// Fetched on the first SetTarget call and reused by every later call.
    /// </summary>
    private static EntityHintPanel s_EntityHintPanel;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var res = collectorObj.GetComponent<ReferenceCollector>();
        if (res != null)
        {
            InitGeneralObjects(res);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objMap = collector.ReferenceMap;
        this.hintWindow = objMap[0] as RectTransform;
        this.contentLabel = objMap[1] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
    }

    public EntityHintPanel() : base(EUILayer.PopUp, EUIRepelType.None)
    {
    }

    private bool needShowHint
    {
        // A follower whose GameObject is inactive counts as no target, so the setter takes the
        // fade-out path.
        get { return this.m_Follower != null && this.m_Follower.gameObject.activeSelf; }
    }

    public Transform follower
    {
        get { return this.m_Follower; }
        set
        {
            this.m_Follower = value;
            if (this.needShowHint)
            {
                // DOKill(true) completes any running fade first. Alpha is then reset to 0 so each
                // new target fades in from transparent. The window is activated only when the
                // delayed fade starts, 0.8 s after the assignment.
                this.m_HintWindowCanvasGroup.DOKill(true);
                this.m_HintWindowCanvasGroup.alpha = 0;
                this.m_HintWindowCanvasGroup.DOFade(1, 0.25f).SetDelay(0.8f).OnStart((() => { this.hintWindow.gameObject.SetActive(true);}));
                // The follower's world position goes through the main camera into screen space,
                // then into this panel's rect via the UI camera. The position is applied only if
                // the conversion succeeds; otherwise the window keeps its last spot.
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    this.transform.rectTransform(), MonoSingleton<CameraManager>.instance.MainCamera.WorldToScreenPoint(this.m_Follower.position), m_UICamera, out this.m_LocalPoint ) )
                {
                    this.hintWindow.anchoredPosition = this.m_LocalPoint;
                }
            }
            else
            {
                // Stops any pending fade-in, including one still in its delay, then fades out and
                // deactivates the window when the fade completes.
                this.m_HintWindowCanvasGroup.DOKill();
                this.m_HintWindowCanvasGroup.DOFade(0, 0.25f).OnComplete((() => { this.hintWindow.gameObject.SetActive(false); }));
            }
        }
    }

    public IDescriptor descriptor
    {
        get { return this.m_Descriptor; }
        set
        {
            this.m_Descriptor = value;
            // Assigning null keeps the current text and colour.
            if (this.m_Descriptor != null)
            {
                this.SetContent(this.m_Descriptor);
            }
        }
    }

    protected override void OnShow()
    {
        this.m_HintWindowCanvasGroup = this.hintWindow.GetComponent<CanvasGroup>();
        this.m_HintWindowCanvasGroup.alpha = 0;
        this.m_UICamera = UIManager.UICamera;
    }

    protected override void OnDestroy()
    {
        // Kills the window's tweens so no pending fade callback runs after destruction.
        this.m_HintWindowCanvasGroup.DOKill();
    }

    public EntityHintPanel SetContent(string content)
    {
        return this.SetContent(content, Color.white);
    }

    public EntityHintPanel SetContent(IDescriptor descriptor)
    {
        if (descriptor == null)
        {
            return this;
        }
        // The colour comes from the descriptor, while the string-only overload uses white.
        return this.SetContent(descriptor.GetDescription(), descriptor.GetDescriptionColor());
    }

    public EntityHintPanel SetContent(string content, Color color)
    {
        this.contentLabel.text = content;
        this.contentLabel.color = color;
        return this;
    }

    public static void SetTarget(Transform target, IDescriptor descriptor)
    {
        if (s_EntityHintPanel == null)
        {
            s_EntityHintPanel = UIManager.GetUIPanel<EntityHintPanel>();
        }
        // The follower is set before the content. A null descriptor leaves the previous text in
        // place while the window still moves and fades.
        s_EntityHintPanel.follower = target;
        s_EntityHintPanel.SetContent(descriptor);
    }
}
