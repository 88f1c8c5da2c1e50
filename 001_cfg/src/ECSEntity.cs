using System;
using System.Collections.Generic;

/// <summary>
/// A plain entity made of systems. An entity that is a MonoBehaviour keeps its systems in an
/// ECSEntity of its own and is named as their owner.
/// </summary>
public class ECSEntity : IECSEntity
{
    private readonly List<ECSSystem> m_Systems = new List<ECSSystem>();
    private readonly IECSEntity m_Owner;

    public bool isDestroyed { get; private set; }

    public ECSEntity()
    {
        m_Owner = this;
    }

    internal ECSEntity(IECSEntity owner)
    {
        m_Owner = owner;
    }

    public T AddSystem<T>() where T : ECSSystem, new()
    {
        T sys = new T();
        AddSystem(sys);
        return sys;
    }

    public void AddSystem(ECSSystem sys)
    {
        m_Systems.Add(sys);
        sys.Attach(this, m_Owner);
    }

    public T GetSystem<T>(bool includeSubclass = false) where T : ECSSystem
    {
        return GetSystem(typeof(T), includeSubclass) as T;
    }

    public ECSSystem GetSystem(Type type, bool includeSubclass = false)
    {
        foreach (ECSSystem sys in m_Systems)
        {
            if (sys.GetType() == type || (includeSubclass && type.IsInstanceOfType(sys)))
            {
                return sys;
            }
        }
        return null;
    }

    public void RemoveSystem<T>() where T : ECSSystem
    {
        RemoveSystem(typeof(T));
    }

    public void RemoveSystem(Type type)
    {
        GetSystem(type)?.Destroy();
    }

    internal void Detach(ECSSystem sys)
    {
        m_Systems.Remove(sys);
    }

    /// <summary>
    /// Ticks every system in the order they were added.
    /// </summary>
    public void Update(float deltaTime)
    {
        foreach (ECSSystem sys in m_Systems.ToArray())
        {
            if (!sys.isDestroyed)
            {
                sys.Tick(deltaTime);
            }
        }
    }

    public void Destroy()
    {
        if (isDestroyed)
        {
            return;
        }
        isDestroyed = true;
        OnDestroy();
    }

    /// <summary>
    /// Destroys the systems, last added first.
    /// </summary>
    protected virtual void OnDestroy()
    {
        for (int i = m_Systems.Count - 1; i >= 0; i--)
        {
            if (i < m_Systems.Count)
            {
                m_Systems[i].Destroy();
            }
        }
        m_Systems.Clear();
    }
}
