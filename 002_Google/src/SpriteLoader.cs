using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 精灵加载器: loads a sprite into the Image or SpriteRenderer of its GameObject; a new load
/// replaces a pending one.
/// </summary>
public class SpriteLoader : MonoBehaviour
{
    /// <summary>
    /// 加载所用的资源管理器 (ResourceManager.Instance when not set).
    /// </summary>
    public ResourceManager resMgr;

    private int m_LoadHandle;

    public static SpriteLoader Get(GameObject go)
    {
        SpriteLoader loader = go.GetComponent<SpriteLoader>();
        if (loader == null)
        {
            loader = go.AddComponent<SpriteLoader>();
        }
        return loader;
    }

    /// <summary>
    /// callBack gets this GameObject once the sprite is set. The bundles are folders on disk, so the
    /// sprite is set at once; an async load still calls back on the next update.
    /// </summary>
    public void LoadSprite(string resPath, Action<GameObject> callBack = null, bool isNative = false, bool asyncLoad = true)
    {
        cancelLoad();
        ResourceManager mgr = resMgr ?? ResourceManager.Instance;
        setSprite(mgr.LoadAsset(resPath, typeof(Sprite)) as Sprite, isNative);
        if (asyncLoad)
        {
            m_LoadHandle = mgr.LoadAssetAsync(resPath, typeof(Sprite), obj =>
            {
                m_LoadHandle = 0;
                callBack?.Invoke(gameObject);
            });
        }
        else
        {
            callBack?.Invoke(gameObject);
        }
    }

    /// <summary>
    /// Clears the sprite and drops a pending load.
    /// </summary>
    public void SetToNull()
    {
        cancelLoad();
        setSprite(null, false);
    }

    private void setSprite(Sprite sprite, bool isNative)
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.sprite = sprite;
            if (isNative && sprite != null)
            {
                image.SetNativeSize();
            }
        }
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = sprite;
        }
    }

    private void cancelLoad()
    {
        if (m_LoadHandle != 0)
        {
            (resMgr ?? ResourceManager.Instance).RemoveAssetLoadHandle(m_LoadHandle);
            m_LoadHandle = 0;
        }
    }

    private void OnDestroy()
    {
        cancelLoad();
    }
}
