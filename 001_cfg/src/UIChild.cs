using UnityEngine;

/// <summary>
/// A panel part loaded into a container of an open panel. UIManager keeps one instance a type; it
/// closes with its parent.
/// </summary>
public abstract class UIChild : UIBase
{
    private UIPanel m_Parent;
    private GameObject m_GameObject;

    internal bool IsOpen
    {
        get { return m_GameObject != null; }
    }

    /// <summary>
    /// Loads the prefab under parentTrans, binds it and calls OnShow; an open child is closed first.
    /// </summary>
    protected void Open(UIBase parent, Transform parentTrans)
    {
        if (IsOpen)
        {
            Close();
        }
        GameObject go = UIManager.CreateObject((IUIGeneral)this, GetType().Name, parentTrans);
        if (go == null)
        {
            return;
        }
        m_GameObject = go;
        ((IUIGeneral)this).InitGeneralObjects(go);
        m_Parent = parent as UIPanel;
        if (m_Parent != null)
        {
            m_Parent.AddChild(this);
        }
        OnShow();
    }

    public void Close()
    {
        if (!IsOpen)
        {
            return;
        }
        if (m_Parent != null)
        {
            m_Parent.RemoveChild(this);
            m_Parent = null;
        }
        OnDestroy();
        ((IUIGeneral)this).ClearGeneralObjects();
        Object.Destroy(m_GameObject);
        m_GameObject = null;
    }

    protected abstract void OnShow();

    protected abstract void OnDestroy();
}
