using System;

/// <summary>
/// Pool of reusable plain objects. Nothing in this client returns objects to it, so it is always
/// empty and Pop answers null; the callers then make a new object.
/// </summary>
public class ClassPool : SingletonExt<ClassPool>
{
    public object Pop(Type type)
    {
        return null;
    }

    public T Pop<T>() where T : class
    {
        return null;
    }
}
