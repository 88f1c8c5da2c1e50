using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Keeps one instance of each panel and child panel type, loads their prefabs under the UI root and
/// applies the repel groups. Panels are named after their class under the root "UIRoot", the last
/// opened on top.
/// </summary>
public static class UIManager
{
    private static readonly Dictionary<Type, UIPanel> s_Panels = new Dictionary<Type, UIPanel>();
    private static readonly Dictionary<Type, UIChild> s_Children = new Dictionary<Type, UIChild>();
    private static readonly List<UIPanel> s_OpenPanels = new List<UIPanel>();
    private static GameObject s_Root;
    private static Camera s_UICamera;

    public static T GetUIPanel<T>() where T : UIPanel, new()
    {
        UIPanel panel;
        if (!s_Panels.TryGetValue(typeof(T), out panel))
        {
            panel = new T();
            s_Panels.Add(typeof(T), panel);
        }
        return (T)panel;
    }

    public static T GetChildPanel<T>() where T : UIChild, new()
    {
        UIChild child;
        if (!s_Children.TryGetValue(typeof(T), out child))
        {
            child = new T();
            s_Children.Add(typeof(T), child);
        }
        return (T)child;
    }

    /// <summary>
    /// The child panel of that type when it is open, else null.
    /// </summary>
    public static T FindChildPanelByType<T>() where T : UIChild
    {
        UIChild child;
        if (s_Children.TryGetValue(typeof(T), out child) && child.IsOpen)
        {
            return (T)child;
        }
        return null;
    }

    /// <summary>
    /// The camera the UI canvas renders with: orthographic over the canvas.
    /// </summary>
    public static Camera UICamera
    {
        get
        {
            if (s_UICamera == null)
            {
                var go = new GameObject("UICamera");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_UICamera = go.AddComponent<Camera>();
                // The canvas spans CanvasHeight units from bottom to top, so screen points map to canvas units.
                s_UICamera.orthographic = true;
                s_UICamera.orthographicSize = CanvasHeight / 2f;
            }
            return s_UICamera;
        }
    }

    /// <summary>
    /// Canvas units per screen pixel: the canvas keeps the standard height.
    /// </summary>
    public static float CanvasRateWithScreen
    {
        get { return CanvasHeight / (Screen.height > 0 ? Screen.height : AppManager.StandardScreenHeight); }
    }

    public static float CanvasHeight
    {
        get { return AppManager.StandardScreenHeight; }
    }

    public static float CanvasWidth
    {
        get { return (Screen.width > 0 ? Screen.width : AppManager.StandardScreenWidth) * CanvasRateWithScreen; }
    }

    /// <summary>
    /// True while the pointer is over a UI object.
    /// </summary>
    public static bool IsClickUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// Hands the callback a texture of the area; nothing is rendered, so it is blank.
    /// </summary>
    public static void CaptureScreenTexture(Action<Texture2D> callback, RectTransform area)
    {
        Rect rect = area.rect;
        callback?.Invoke(new Texture2D(Mathf.Max(1, (int)rect.width), Mathf.Max(1, (int)rect.height)));
    }

    /// <summary>
    /// Calls Update on the open panels that ask for it; once a frame.
    /// </summary>
    public static void Update()
    {
        foreach (UIPanel panel in s_OpenPanels.ToArray())
        {
            panel.FrameUpdate();
        }
    }

    /// <summary>
    /// Closes every open panel, the last opened first, none coming back from a repel meanwhile, and
    /// forgets the panels, so that the next start makes them anew (logout).
    /// </summary>
    public static void CloseAll()
    {
        s_ClosingAll = true;
        for (int i = s_OpenPanels.Count - 1; i >= 0; i = Math.Min(i - 1, s_OpenPanels.Count - 1))
        {
            s_OpenPanels[i].Close();
        }
        s_ClosingAll = false;
        s_Panels.Clear();
        s_Children.Clear();
    }

    private static bool s_ClosingAll;

    internal static GameObject CreatePanelObject(IUIGeneral view, string name)
    {
        if (s_Root == null)
        {
            s_Root = new GameObject("UIRoot");
            UnityEngine.Object.DontDestroyOnLoad(s_Root);
        }
        return CreateObject(view, name, s_Root.transform);
    }

    /// <summary>
    /// Instantiates the view's prefab under the parent, named after the view's class; null (and an
    /// error in the log) when the prefab cannot be loaded.
    /// </summary>
    internal static GameObject CreateObject(IUIGeneral view, string name, Transform parent)
    {
        string path = view.GetResPath();
        var prefab = ResourceManager.Instance.LoadAsset(path, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("UI prefab not found: " + path);
            return null;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab, parent, false);
        go.name = name;
        go.SetActive(true);
        return go;
    }

    internal static void AddOpenPanel(UIPanel panel)
    {
        s_OpenPanels.Remove(panel);
        s_OpenPanels.Add(panel);
    }

    internal static void RemoveOpenPanel(UIPanel panel)
    {
        s_OpenPanels.Remove(panel);
    }

    /// <summary>
    /// The panel just opened repels the open panels whose regions it overlaps; a HUD panel (one that
    /// hides when repelled) repels only the other HUD panels, so the HUD showing leaves a popup open.
    /// </summary>
    internal static void Repel(UIPanel panel)
    {
        if (panel.RepelGroup == 0 || panel.eUIState != EUIState.Open)
        {
            return;
        }
        foreach (UIPanel other in s_OpenPanels.ToArray())
        {
            if (other != panel && (other.RepelGroup & panel.RepelGroup) != 0 && (!panel.HidesWhenRepelled || other.HidesWhenRepelled))
            {
                other.SetRepelled(true);
            }
        }
    }

    /// <summary>
    /// After a panel closed: the repelled panels that no later open panel overlaps come back.
    /// </summary>
    internal static void CancelRepel(UIPanel panel)
    {
        if (panel.RepelGroup == 0 || s_ClosingAll)
        {
            return;
        }
        for (int i = 0; i < s_OpenPanels.Count; i++)
        {
            UIPanel other = s_OpenPanels[i];
            if (!other.IsRepelled || (other.RepelGroup & panel.RepelGroup) == 0)
            {
                continue;
            }
            bool covered = false;
            for (int j = i + 1; j < s_OpenPanels.Count && !covered; j++)
            {
                covered = (s_OpenPanels[j].RepelGroup & other.RepelGroup) != 0;
            }
            if (!covered)
            {
                other.SetRepelled(false);
            }
        }
    }
}
