/*
 * Drives one scene load at a time through ResourceManager and Unity's SceneManager. LoadScene
 * resets earlier events and resources, assigns a new guid and requests the scene resource. The
 * resource-ready callback then starts the LoadLevel coroutine on the launcher, which calls
 * LoadSceneAsync and reports progress. The sceneLoaded event records the matching Scene, and the
 * async completed event moves State to Loaded and fires the callbacks with the guid. After that,
 * unloading the recorded scene resets the item, releases the resource reference and fires the
 * unload callbacks once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// 场景加载
/// </summary>
public class SceneLoadItem
{
    public int guid { get; private set; }
    /// <summary>
    /// The counter is static, so every LoadScene call on any item gets a new, larger guid. Callers
    /// can match the returned guid against the value passed to their callbacks.
    /// </summary>
    static int guidSpwan = 0;

    private Action<float> progressHandler;
    private Action<int> completeCallBack;
    private Action<int> mainSceneLoadedCallBack;
    private bool activeScene;
    private LoadSceneMode loadModel;
    private Resource curRes;
    private UnityEngine.Coroutine curCoroutine;

    /// <summary>
    /// 加载进度
    /// </summary>
    private float _loadProgress;
    public float LoadingProgress
    {
        get { return _loadProgress; }
        // The handler runs on every set, even when the value is unchanged.
        set { _loadProgress = value; if (progressHandler != null) { progressHandler(value); } }
    }

    /// <summary>
    /// 加载对象
    /// </summary>
    private AsyncOperation curAsync;
    /// <summary>
    /// 加载场景的名称
    /// </summary>
    public string ScenePath { get; private set; }

    /// <summary>
    /// Nullable so that "no scene yet" is distinct. It is set only by sceneLoaded on a path match,
    /// and cleared on a new load or on unload.
    /// </summary>
    private Scene? scene;
    private GameObject[] rootGameObjects;

    public ESceneLoadState State { get; private set; }

    private Action<int> sceneUnloadCallBack;

    public void ActiveScene()
    {
        // This only changes anything when LoadScene was called with activeScene false. Allowing
        // activation lets the async operation finish and raise completed.
        if (curAsync != null && !curAsync.allowSceneActivation)
            curAsync.allowSceneActivation = true;
    }

    public int LoadScene(string scenePath, bool isSingleLoadModel = true, bool activeScene = false, Action<float> progressHandler = null, Action<int> completeCallBack = null, Action<int> mainSceneLoaded = null)
    {
        // Unhooking the previous load's handlers first keeps them from firing against the new
        // ScenePath and guid.
        clearEvent();
        if (curCoroutine != null)
        {
            GameManager.Launcher.StopCoroutine(curCoroutine);
            curCoroutine = null;
        }
        scene = null;
        rootGameObjects = null;
        guid = ++guidSpwan;
        loadModel = isSingleLoadModel ? LoadSceneMode.Single : LoadSceneMode.Additive;
        ScenePath = scenePath;
        this.progressHandler = progressHandler;
        this.completeCallBack = completeCallBack;
        mainSceneLoadedCallBack = mainSceneLoaded;
        this.activeScene = activeScene;
        //释放上一次使用的资源
        if (curRes != null)
        {
            // Drops the reference taken by the previous beginLoadScene, so the item holds one
            // reference per active load.
            curRes.SubReference();
            curRes = null;
        }
        State = ESceneLoadState.Loading;
        beginLoadScene();
        return guid;
    }

    private void beginLoadScene()
    {
        // sceneResReady starts the loading coroutine once the resource is ready, and the reference
        // is added as soon as the request returns.
        curRes = ResourceManager.Instance.LoadResByPath(ScenePath, sceneResReady, false);
        curRes.AddReference();
    }

    public void AddUnloadCallBack(Action<int> callBack)
    {
        sceneUnloadCallBack += callBack;
    }

    void clearEvent()
    {
        SceneManager.sceneLoaded -= sceneLoaded;
        SceneManager.sceneUnloaded -= sceneOnUnloaded;
        if (curAsync != null)
        {
            curAsync.completed -= sceneLoadComplete;
            curAsync = null;
        }
    }

    void sceneResReady(Resource res)
    {
        if (curCoroutine != null)
            GameManager.Launcher.StopCoroutine(curCoroutine);
        curCoroutine = GameManager.Launcher.StartCoroutine(LoadLevel());
    }

    void sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The comparison ignores case, so "Assets/Scenes/Main.unity" matches
        // "assets/scenes/main.unity".
        if (ScenePath.ToLower() == scene.path.ToLower())
        {
            this.scene = scene;
        }
    }

    void sceneLoadComplete(AsyncOperation async)
    {
        // clearEvent also clears curAsync. After completion only the unload event stays
        // subscribed.
        clearEvent();
        State = ESceneLoadState.Loaded;
        SceneManager.sceneUnloaded += sceneOnUnloaded;
        int loadedGuid = guid;
        // The callbacks are copied and cleared before they run, so a callback that starts a new
        // LoadScene is neither wiped nor fired here. The main-scene callback runs before the
        // general one, and both receive the guid captured beforehand.
        Action<int> mainBack = mainSceneLoadedCallBack;
        Action<int> tempBack = completeCallBack;
        mainSceneLoadedCallBack = null;
        completeCallBack = null;
        if (mainBack != null)
        {
            mainBack(loadedGuid);
        }
        if (tempBack != null)
        {
            tempBack(loadedGuid);
        }
        Log.Debug("----Scene load complete le:" + scene.GetHashCode());
    }

    void sceneOnUnloaded(Scene scene)
    {
        // Only the unload of the recorded scene resets this item; other scenes unloading are
        // ignored.
        if (this.scene == scene)
        {
            clearEvent();
            State = ESceneLoadState.Idle;
            if (curCoroutine != null)
            {
                GameManager.Launcher.StopCoroutine(curCoroutine);
                curCoroutine = null;
            }
            progressHandler = null;
            mainSceneLoadedCallBack = null;
            completeCallBack = null;
            this.scene = null;
            curAsync = null;
            rootGameObjects = null;
            if (curRes != null)
            {
                curRes.SubReference();
                curRes = null;
            }
            if (sceneUnloadCallBack != null)
            {
                // Unload callbacks are one-shot: the delegate is cleared before it is invoked.
                Action<int> tempBack = sceneUnloadCallBack;
                sceneUnloadCallBack = null;
                tempBack(guid);
            }
        }
    }

    IEnumerator LoadLevel()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        // Without a mapped name, "Assets/Scenes/Battle.unity" falls back to "Battle".
        string sceneName = ResourceManager.Instance.GetSceneName(ScenePath);
        if (sceneName == null)
            sceneName = System.IO.Path.GetFileNameWithoutExtension(ScenePath);
        curAsync = SceneManager.LoadSceneAsync(sceneName, loadModel);
        SceneManager.sceneLoaded += sceneLoaded;
        if (curAsync != null)
        {
            curAsync.completed += sceneLoadComplete;
            curAsync.allowSceneActivation = activeScene;
            LoadingProgress = 0;
            // While activation is held back, Unity stops progress at 0.9, so the loop exits there.
            // For example, 0.45 is reported, then 0.9 ends the loop and 1 is reported.
            while (curAsync != null && curAsync.progress <= 0.89f)
            {
                LoadingProgress = curAsync.progress;
                yield return wait;
            }
            LoadingProgress = 1;
            yield return wait;
        }
        else
        {
            LoadingProgress = 1;
            yield return wait;
        }

        // Dropping the handler here means later LoadingProgress sets reach no one.
        progressHandler = null;
        curCoroutine = null;
    }

    public void UnloadScene()
    {
        // Does nothing until sceneLoaded has recorded the scene. The resulting unload reaches
        // sceneOnUnloaded only if loading has completed, because that handler is subscribed in
        // sceneLoadComplete.
        if (scene != null)
            SceneManager.UnloadSceneAsync(scene.Value);
    }

    public GameObject GetRootGameObject(string objName)
    {
        if (scene == null)
            return null;
        // The roots are cached on first lookup, so root objects added later are not found until
        // the next load or unload resets the cache.
        if (rootGameObjects == null)
            rootGameObjects = scene.Value.GetRootGameObjects();
        if (rootGameObjects != null && rootGameObjects.Length > 0)
        {
            for (int i = 0, imax = rootGameObjects.Length; i < imax; ++i)
            {
                if (rootGameObjects[i].name == objName)
                {
                    return rootGameObjects[i];
                }
            }
        }
        return null;
    }

    public bool SetToMainScene()
    {
        if (scene != null)
        {
            // Returns false, without changing the active scene, before the scene has been
            // recorded.
            SceneManager.SetActiveScene(scene.Value);
            return true;
        }
        return false;
    }
}
