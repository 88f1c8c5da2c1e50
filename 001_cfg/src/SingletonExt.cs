/// <summary>
/// A plain (non-component) singleton: the instance is made on first use.
/// </summary>
public class SingletonExt<T> where T : class, new()
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new T();
            }
            return s_Instance;
        }
    }
}
