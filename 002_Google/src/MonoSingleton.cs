using UnityEngine;

/// <summary>
/// 组件单例: the component sets itself as the instance in Awake; asking for the instance
/// before that finds the one in the scene, or creates it on a new GameObject.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        _instance = (T)this;
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }
}
