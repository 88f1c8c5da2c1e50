/// <summary>
/// One part of an entity's behaviour. It is added to one entity, ticked by it every frame and
/// destroyed with it (or alone by Destroy, which also takes it off its entity).
/// </summary>
public abstract class ECSSystem
{
    private ECSEntity m_Container;

    public IECSEntity entity { get; private set; }

    public bool isDestroyed { get; private set; }

    internal void Attach(ECSEntity container, IECSEntity owner)
    {
        m_Container = container;
        entity = owner;
        isDestroyed = false;
        OnAdd();
    }

    protected virtual void OnAdd()
    {
    }

    /// <summary>
    /// Called by the entity once a frame.
    /// </summary>
    public virtual void Tick(float deltaTime)
    {
    }

    public void Destroy()
    {
        if (isDestroyed)
        {
            return;
        }
        isDestroyed = true;
        OnDestroy();
        m_Container?.Detach(this);
        m_Container = null;
        entity = null;
    }

    protected virtual void OnDestroy()
    {
    }
}
