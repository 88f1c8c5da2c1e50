/// <summary>
/// Adds, finds and removes ECSSystem components by generic type or System.Type; lookups take an
/// includeSubclass flag defaulting to false.
/// </summary>
public interface IECSEntity
{
    T AddSystem<T>() where T : ECSSystem, new();
    void AddSystem(ECSSystem sys);
    T GetSystem<T>(bool includeSubclass = false) where T : ECSSystem;
    ECSSystem GetSystem(System.Type type, bool includeSubclass = false);
    void RemoveSystem<T>() where T : ECSSystem;
    void RemoveSystem(System.Type type);
}
