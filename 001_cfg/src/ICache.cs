/// <summary>
/// Callbacks for an object entering or leaving a cache, and on destroy.
/// </summary>
public interface ICache
{
    void OnInCache();
    void OnOutCache();
    void OnDestroy();
}
