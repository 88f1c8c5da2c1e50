/// <summary>
/// 单例
/// </summary>
public class Singleton<T> where T : new()
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            // The first get builds the instance with new T(); later gets return that same object.
            if (m_Instance == null)
            {
                m_Instance = new T();
            }
            return m_Instance;
        }
    }
}
