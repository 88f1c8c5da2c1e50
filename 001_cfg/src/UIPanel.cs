using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the hot-update panels. UIManager keeps one instance a type; Open loads the prefab at the
/// panel's RESPATH, binds it through IUIGeneral and calls OnShow; Close calls OnDestroy, drops the
/// trusted event handles, unbinds and destroys the instance. The panel object itself is kept for the
/// next Open.
/// </summary>
public abstract class UIPanel : UIBase
{
    /// <summary>
    /// Screen regions (EUIRepelGroup bits) this panel covers: opening it repels the open panels whose
    /// regions it overlaps, closing it lets them back.
    /// </summary>
    protected int customRepelGroupId;

    /// <summary>
    /// Update is called each frame while the panel is open and this is set.
    /// </summary>
    protected bool NeedUpdate;

    public EUIState eUIState { get; private set; }

    public GameObject gameObject { get; private set; }

    public Transform transform { get; private set; }

    private readonly List<global::MEventHandle> m_TrustHandles = new List<global::MEventHandle>();
    private readonly List<UIChild> m_Children = new List<UIChild>();
    private bool m_Hide;
    private bool m_Repelled;
    private readonly bool m_IgnoreRepel;

    protected UIPanel(EUILayer localLayer)
    {
    }

    protected UIPanel(EUILayer panelType, EUIRepelType anim) : this(panelType)
    {
    }

    /// <summary>
    /// A panel built to ignore repelling (the notices) takes no part in it: it covers no region.
    /// </summary>
    protected UIPanel(EUILayer layer, EUIRepelType repelType, EUIRepelType closeType) : this(layer)
    {
        m_IgnoreRepel = repelType == EUIRepelType.Ignore && closeType == EUIRepelType.Ignore;
    }

    protected UIPanel(EUILayer layer, EUIRepelType repel, EUIRepelOptionArg repelOption) : this(layer)
    {
    }

    protected UIPanel(EUILayer layer, EUIRepelType customRepelType, EUIRepelType customPenetrateMaskRepelType, object customMaskFlags) : this(layer)
    {
    }

    protected UIPanel(EUILayer layer, EUIRepelType repelType, EUIRepelType closeType, OnePanelStayMode onePanelStayMode) : this(layer)
    {
    }

    protected UIPanel(EUILayer layer, Moli.EUIRepelType repelType, Moli.EUIRepelType closeType, int flags) : this(layer)
    {
    }

    /// <summary>
    /// Opens the panel; an open panel is closed first, so it shows again with the arguments just
    /// stored.
    /// </summary>
    public void Open()
    {
        if (eUIState == EUIState.Open)
        {
            Close();
        }
        GameObject go = UIManager.CreatePanelObject((IUIGeneral)this, GetType().Name);
        if (go == null)
        {
            return;
        }
        gameObject = go;
        transform = go.transform;
        eUIState = EUIState.Open;
        ((IUIGeneral)this).InitGeneralObjects(go);
        go.SetActive(!m_Hide);
        UIManager.AddOpenPanel(this);
        OnShow();
        UIManager.Repel(this);
    }

    public void Close()
    {
        if (eUIState != EUIState.Open)
        {
            return;
        }
        foreach (UIChild child in m_Children.ToArray())
        {
            child.Close();
        }
        m_Children.Clear();
        UIManager.RemoveOpenPanel(this);
        OnDestroy();
        foreach (global::MEventHandle handle in m_TrustHandles)
        {
            handle.Destroy();
        }
        m_TrustHandles.Clear();
        eUIState = EUIState.Closed;
        ((IUIGeneral)this).ClearGeneralObjects();
        Object.Destroy(gameObject);
        gameObject = null;
        transform = null;
        NeedUpdate = false;
        m_Hide = false;
        m_Repelled = false;
        UIManager.CancelRepel(this);
    }

    /// <summary>
    /// Hides or shows the panel without closing it; a hide set before Open applies to that Open.
    /// </summary>
    public void SetHide(bool hide)
    {
        m_Hide = hide;
        if (gameObject != null)
        {
            gameObject.SetActive(!hide);
        }
    }

    protected void SetActive(bool active)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// The handle is destroyed when the panel closes.
    /// </summary>
    protected void TrustEventHandle(global::MEventHandle handle)
    {
        m_TrustHandles.Add(handle);
    }

    protected abstract void OnShow();

    protected abstract void OnDestroy();

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Another panel covering this one's regions opened: the panel closes, unless it overrides this
    /// (the HUD panels hide instead).
    /// </summary>
    protected virtual void OnCustomRepel()
    {
        Close();
    }

    /// <summary>
    /// The last panel that repelled this one closed.
    /// </summary>
    protected virtual void OnCustomCancelRepel()
    {
    }

    internal int RepelGroup
    {
        get { return m_IgnoreRepel ? 0 : customRepelGroupId; }
    }

    /// <summary>
    /// The HUD panels override OnCustomRepel to hide instead of closing.
    /// </summary>
    internal bool HidesWhenRepelled
    {
        get { return GetType().GetMethod(nameof(OnCustomRepel), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).DeclaringType != typeof(UIPanel); }
    }

    internal bool IsRepelled
    {
        get { return m_Repelled; }
    }

    internal void SetRepelled(bool repelled)
    {
        if (m_Repelled == repelled)
        {
            return;
        }
        m_Repelled = repelled;
        if (repelled)
        {
            OnCustomRepel();
        }
        else
        {
            OnCustomCancelRepel();
        }
    }

    internal void AddChild(UIChild child)
    {
        if (!m_Children.Contains(child))
        {
            m_Children.Add(child);
        }
    }

    internal void RemoveChild(UIChild child)
    {
        m_Children.Remove(child);
    }

    internal void FrameUpdate()
    {
        if (eUIState == EUIState.Open && NeedUpdate)
        {
            Update();
        }
    }
}
