/*
 * Declares small contracts for teardown, language change notice, pooled spawn and despawn, sprite
 * atlases keyed by a generic type and thread tasks, plus a network reachability callback and two
 * result-holding structs.
 */
using System.IO;
using UnityEngine;

public interface IDestroy
{
    void Destroy();
}

public interface ILocalizationComponent
{
    void OnLanguageChanged(LanguageType type);
}

public interface IPool
{
    void OnSpawned();
    void OnDespawned();
}

public interface ISpriteAtlas<TKey>
{
    string tag { get; }
    bool Contains(TKey key);
    void Apply();
    void Clear();
    void Release();
}

public interface IThreadTaskItem
{
    void StartTask();
}

public delegate void NetworkStatusChangeHandler(NetworkReachability networkStatus);

public struct ObjectGetResult<T>
{
    public bool isFromCache;
    public T value;
    public object userData;
}

internal struct fileInfo
{
    public string entityName;
    public FileSystemInfo enityFileInfo;
}
