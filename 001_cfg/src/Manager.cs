/// <summary>
/// Base of the hot-update managers: one instance a type, created and initialised on first use.
/// GameManagerHotfix keeps the created instances so that a logout can destroy them in reverse order.
/// </summary>
public abstract class Manager<T> where T : Manager<T>, new()
{
    private static T s_Instance;
    private bool m_Inited;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                T instance = new T();
                s_Instance = instance;
                GameManagerHotfix.AddManager(instance.OnDisConnect, () => Release(instance));
                instance.Init();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Runs OnInit once; later calls do nothing.
    /// </summary>
    public void Init()
    {
        if (m_Inited)
        {
            return;
        }
        m_Inited = true;
        OnInit();
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void OnDisConnect()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    private static void Release(T instance)
    {
        if (s_Instance == instance)
        {
            s_Instance = null;
        }
        if (instance.m_Inited)
        {
            instance.OnDestroy();
        }
    }
}
