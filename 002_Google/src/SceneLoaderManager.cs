/*
 * Static front end over a pool of SceneLoadItem loaders, keyed by the guid each loader holds.
 * LoadScene reuses an idle loader or adds a new one. A single-mode load clears the main-scene
 * stack, sets IsLoading and passes mainSceneLoaded to the loader, so completion clears IsLoading
 * and raises OnSceneEndLoad. mainSceneGuids works as a stack whose last entry is the current main
 * scene. SwitchMainScene moves a guid to the top; CancelMainScene removes one and, if it was on
 * top, falls back to the nearest earlier loader that accepts SetToMainScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景加载管理器
///     支持异步加载进度 支持单场景隔离
///     支持主场景切换 支持多场景并存 
/// </summary>
public class SceneLoaderManager
{
    public static bool IsLoading { get; private set; }
    /// <summary>
    /// 场景开始加载事件(当前加载场景路径)
    /// </summary>
    public static event Action<string> OnSceneBeginLoad;
    
    /// <summary>
    /// 场景结束加载事件(当前加载场景路径)
    /// </summary>
    public static event Action<string> OnSceneEndLoad;
    
    /// <summary>
    /// 加载新场景;返回加载场景唯一标识<[isSingleLoadModel=true]此唯一标识可以作为主场景切换时的依据>
    ///     1.异步加载(isSingLeModel = true 场景之间默认支持异步加载 加载下一个场景时将关闭所有已开启场景(如果已开启场景加载未完成则不会再调用加载下个场景进度和加载完成的回调))
    ///     2.[isSingLeModel = false 场景之间默认支持异步加载  此情况下IsLoading将无视场景加载
    ///        默认加载的场景为子场景 加载子场景需要手动调用活跃场景函数ActiveScene, 此时此场景默认为主场景 调用SwitchMainScene可以切换主场景
    ///     <比如SceneA作为主场景一直做背景，加载SceneB，此时SceneB作为开启的子场景活跃在A上，如果调用过ActiveScene函数 场景B将会成为主场景]
    /// </summary>
    /// <returns></returns>
    public static int LoadScene(string resPath, bool isSingleLoadModel = true, bool activeScene = false, Action<float> progressHandler = null, Action<int> completeCallBack = null)
    {
        // The path is lowercased before it reaches the loader and OnSceneBeginLoad.
        resPath = resPath.ToLower();
        Action<int> mainCompleteHandler = null;
        if (isSingleLoadModel)
        {
            // Single mode discards the whole guid stack here; after registration below, the new
            // guid is its only entry.
            mainSceneGuids.Clear();
            mainCompleteHandler = mainSceneLoaded;
            IsLoading = true;
        }
  
        // Only single-mode loads get mainSceneLoaded. Additive loads never change IsLoading or
        // raise the begin and end events.
        int guid = getIdleLoader().LoadScene(resPath, isSingleLoadModel, activeScene, progressHandler, completeCallBack, mainCompleteHandler);
        if (isSingleLoadModel)
        {
            mainSceneGuids.Add(guid);
            OnSceneBeginLoad?.Invoke(resPath);
        }
        return guid;
    }

    /// <summary>
    /// 卸载场景(结构需要主场景作为支撑时可以卸载所有场景再加载主场景 比如在三维场景的游戏中增加弹出窗口的二维场景 可以x加载一个新的支撑背景的主场景，然后关闭所有场景，x太复杂可以只做场景的切换)
    /// </summary>
    /// <param name="guid"></param>
    public static void UnLoadScene(int guid)
    {
        SceneLoadItem loader = getLoaderByGuid(guid);
        if (loader != null)
        {
            // The guid leaves the stack before the unload, so if it was the current main scene a
            // fallback is chosen first.
            CancelMainScene(guid);
            loader.UnloadScene();
        }
    }
    
    /// <summary>
    /// 激活非主场景
    /// </summary>
    /// <param name="guid"></param>
    public static void ActiveScene(int guid)
    {
        SceneLoadItem loader = getLoaderByGuid(guid);
        if (loader != null)
        {
            loader.ActiveScene();
        }
    }

    /// <summary>
    /// 获取加载完成后的场景中任意游戏对象
    /// </summary>
    /// <param name="gameObjectName"></param>
    /// <returns></returns>
    public static UnityEngine.GameObject GetSceneRootGameObject(int guid, string gameObjectName)
    {
        SceneLoadItem loader = getLoaderByGuid(guid);
        if (loader != null)
        {
            return loader.GetRootGameObject(gameObjectName);
        }
        return null;
    }

    /// <summary>
    /// 切换主场景
    /// </summary>
    public static void SwitchMainScene(int guid)
    {
        // Calling this with the guid that is already current does nothing.
        if (mainSceneGuids.Count > 0 && mainSceneGuids[mainSceneGuids.Count - 1] == guid) 
            return;
        
        SceneLoadItem loader = getLoaderByGuid(guid);
        // If SetToMainScene returns false, the stack is left unchanged.
        if (loader != null && loader.SetToMainScene())
        {
            // Moves an existing entry to the top. Example: [3,5,7] with 5 becomes [3,7,5].
            int loaderIndex = mainSceneGuids.IndexOf(guid);
            if (loaderIndex >= 0)
            {
                mainSceneGuids.RemoveAt(loaderIndex);
                mainSceneGuids.Add(guid);
            }
            else
            {
                mainSceneGuids.Add(guid);
            }
        }
    }

    /// <summary>
    /// 取消主场景
    /// 当场景loaded回调中调用了switch切换了主场景 退出后需要调用此方法
    /// </summary>
    /// <param name="guid"></param>
    public static void CancelMainScene(int guid)
    {
        if (mainSceneGuids.Count == 0)
            return;
        int loaderIndex = mainSceneGuids.IndexOf(guid);
        if (loaderIndex < 0)
            return;
        // Example: cancelling 7 in [3,5,7] leaves [3,5], then tries 5; if 5 fails it is removed
        // and 3 is tried. If every entry fails, the stack empties. Cancelling 5 instead leaves
        // [3,7] and switches nothing.
        bool isCurMainScene = loaderIndex == mainSceneGuids.Count - 1;
        mainSceneGuids.RemoveAt(loaderIndex);
        if (isCurMainScene)
        {
            for (int i = mainSceneGuids.Count - 1; i >= 0; i--)
            {
                SceneLoadItem loader = getLoaderByGuid(mainSceneGuids[i]);
                if (loader != null && loader.SetToMainScene())
                {
                    break;
                }
                else
                {
                    mainSceneGuids.RemoveAt(i);
                }
            }
        }
    }
    
    /// <summary>
    /// 获取当前主场景
    /// </summary>
    /// <returns></returns>
    public static int GetCurMainSceneGuid()
    {
        if (mainSceneGuids.Count > 0)
        {
            return mainSceneGuids[mainSceneGuids.Count - 1];
        }

        return 0;
    }
    
    /// <summary>
    /// 获取当前主场景路径
    /// </summary>
    /// <returns></returns>
    public static string GetCurMainScenePath()
    {
        if (mainSceneGuids.Count > 0)
        {
            // The top guid must still match a pooled loader, or the lookup returns null and the
            // property access throws.
            return getLoaderByGuid(mainSceneGuids[mainSceneGuids.Count - 1]).ScenePath;
        }

        return null;
    }
    
    /// <summary>
    /// 添加一个场景被卸载时的回调
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="callBack"></param>
    public static void AddSceneUnloadCallBack(int guid, Action<int> callBack)
    {
        SceneLoadItem loader = getLoaderByGuid(guid);
        if (loader != null)
        {
            loader.AddUnloadCallBack(callBack);
        }
    }

    private static List<SceneLoadItem> sceneList = new List<SceneLoadItem>();
    /// <summary>
    /// Linear scan for the first Idle loader. Nothing here removes loaders, so the pool grows to
    /// the largest number of loaders in use at once.
    /// </summary>
    private static SceneLoadItem getIdleLoader()
    {
        for (int i = 0, cnt = sceneList.Count; i < cnt; ++i)
        {
            if (sceneList[i].State == ESceneLoadState.Idle)
            {
                return sceneList[i];
            }
        }

        SceneLoadItem idleLoader = new SceneLoadItem();
        sceneList.Add(idleLoader);
        return idleLoader;
    }

    private static List<int> mainSceneGuids = new List<int>(); //主场景在栈内
    private static void mainSceneLoaded(int guid)
    {
        // Reached only for single-mode loads, since only they pass this handler.
        IsLoading = false;
        if (OnSceneEndLoad != null)
        {
            var loader = getLoaderByGuid(guid);
            OnSceneEndLoad(loader.ScenePath);
        }
    }

    private static SceneLoadItem getLoaderByGuid(int guid)
    {
        // Linear search; the first loader with a matching guid wins, and null means no match.
        for (int i = 0, cnt = sceneList.Count; i < cnt; ++i)
        {
            if (sceneList[i].guid == guid)
            {
                return sceneList[i];
            }
        }
        return null;
    }
}
