using System;

/// <summary>
/// A subscription token: Destroy unsubscribes it from whatever handed it out.
/// </summary>
public class MEventHandle
{
    private Action m_OnDestroy;

    public MEventHandle(Action onDestroy)
    {
        m_OnDestroy = onDestroy;
    }

    public void Destroy()
    {
        Action onDestroy = m_OnDestroy;
        m_OnDestroy = null;
        onDestroy?.Invoke();
    }
}
