/*
 * Extension methods that get a SpriteLoader for the target's game object through SpriteLoader.Get,
 * point it at ResourceManager.Instance and start loading resPath. A null target returns null
 * without loading. The Image version defaults to non-native size; the SpriteRenderer versions
 * default to native size.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public static class SpriteLoaderExtension
{
    public static SpriteLoader LoadSpriteFromProject(this Image img, string resPath, Action<GameObject> callBack  = null,bool isNative = false,bool asyncLoad = true)
    {
        if (img == null)
        {
            return null;
        }

        var loader = SpriteLoader.Get(img.gameObject);
        loader.resMgr = ResourceManager.Instance;
        loader.LoadSprite(resPath, callBack,isNative,asyncLoad);
        
        return loader;
    }
    
    public static SpriteLoader LoadSpriteFromProject(this SpriteRenderer spRender, string resPath, Action<GameObject> callBack  = null,bool isNative = true,bool asyncLoad = true)
    {
        if (spRender == null)
        {
            return null;
        }

        var loader = SpriteLoader.Get(spRender.gameObject);
        loader.resMgr = ResourceManager.Instance;
        loader.LoadSprite(resPath, callBack,isNative,asyncLoad);
        
        return loader;
    }

    /// <summary>
    /// A call with only a path binds to this overload rather than the one with optional parameters.
    /// Such calls therefore run SetToNull first and always load asynchronously at native size.
    /// </summary>
    public static SpriteLoader LoadSpriteFromProject(this SpriteRenderer spRender, string resPath)
    {
        if (spRender == null)
        {
            return null;
        }

        var loader = SpriteLoader.Get(spRender.gameObject);
        loader.SetToNull();
        loader.resMgr = ResourceManager.Instance;
        loader.LoadSprite(resPath, null,true,true);
        
        return loader;
    }
    
}
