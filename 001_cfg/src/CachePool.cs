/*
 * Keeps a bounded FIFO pool of ICache objects. Push queues an object and calls OnInCache while
 * there is room, and destroys any object past MaxChacheCount. Popup returns the oldest object
 * after calling OnOutCache, or null when the pool is empty. When either threshold time is
 * positive, the pool subscribes to the EventCenter BeginLoadMap event. On each map load it
 * measures the real time since the last Popup and, if that idle time passed a threshold, trims the
 * queue to the matching count. Destroy unsubscribes, destroys every pooled item and nulls the
 * queue, so it must be the last call.
 */
using System;
using System.Collections.Generic;
using Hotfix;
using Hotfix.Core;
using UnityEngine;

//疾病用SingletonExt<EventCenter> 而不是Instance Mono的
public class CachePool<T> where T: class, ICache
{
    public int MaxChacheCount { get; private set; }
    public string PoolName { get; private set; }

    private int levelOneCount;
    private float toLevelOneTime = -1f;
    private int levelTwoCount;
    private float toLevelTwoTime = -1f;
    private MEventHandle sceneChangeHandle;

    private float preUseTime;

    private Queue<T> pool;
    public CachePool(int maxChacheCount, float toLevelOneTime = -1f, int levelOneCount = 0, float toLevelTwoTime = -1f, int levelTwoCount = 0, string poolName = null)
    {
        this.MaxChacheCount = maxChacheCount;
        this.PoolName = poolName;
        if (levelOneCount < 0) { levelOneCount = 0; }
        if (levelTwoCount < 0) { levelTwoCount = 0; }
        // Level two always holds the longer idle time, so if the pairs arrive in the other order
        // they are swapped. For example, times 60s and 30s with counts 10 and 5 become level one
        // 30s keeping 5, and level two 60s keeping 10.
        if (toLevelTwoTime > toLevelOneTime)
        {
            this.toLevelOneTime = toLevelOneTime;
            this.levelOneCount = levelOneCount;
            this.toLevelTwoTime = toLevelTwoTime;
            this.levelTwoCount = levelTwoCount;
        }
        else
        {
            this.toLevelOneTime = toLevelTwoTime;
            this.levelOneCount = levelTwoCount;
            this.toLevelTwoTime = toLevelOneTime;
            this.levelTwoCount = levelOneCount;
        }
        // Sets the starting capacity: no reservation above 100, the full size up to 25 and half
        // the size in between, so 60 reserves 30.
        if (maxChacheCount > 100)
        {
            pool = new Queue<T>();
        }
        else
        {
            pool = new Queue<T>(maxChacheCount <= 25 ? maxChacheCount : maxChacheCount >> 1);
        }

        if (toLevelOneTime > 0 || toLevelTwoTime > 0)
        {
            preUseTime = Time.realtimeSinceStartup;
            // The handle is kept so that Destroy can remove this subscription.
            sceneChangeHandle = SingletonExt<EventCenter>.Instance.BeginLoadMap.Add(onSceneChange);
        }
    }

    public T Popup()
    {
        // The call counts as use even when the pool is empty, which postpones trimming.
        preUseTime = Time.realtimeSinceStartup;
        if (pool.Count > 0)
        {
            T t = pool.Dequeue();
            t.OnOutCache();
            return t;
        }
        else
        {
            return null;
        }
    }

    public void Push(T t)
    {
        // When the pool is full the object is destroyed rather than queued, so the caller gives up
        // the object either way.
        if (pool.Count < MaxChacheCount)
        {
            t.OnInCache();
            pool.Enqueue(t);
        }
        else
        {
            t.OnDestroy();
        }
    }

    public bool CanCache()
    {
        return pool.Count < MaxChacheCount;
    }

    public void Destroy()
    {
        if (sceneChangeHandle != null)
        {
            SingletonExt<EventCenter>.Instance.BeginLoadMap.Remove(sceneChangeHandle);
            sceneChangeHandle = null;
        }
        while (pool.Count > 0)
        {
            pool.Dequeue().OnDestroy();
        }
        pool = null;
    }

    private void onSceneChange(int mapFloor)
    {
        float unusedTime = Time.realtimeSinceStartup - preUseTime;
        // Level two is checked first because it has the longer threshold and the smaller target.
        // With 30s and 60s thresholds, 90s of idle trims to levelTwoCount and 45s trims to
        // levelOneCount. Trimming does not reset preUseTime.
        if (toLevelTwoTime > 0 && unusedTime > toLevelTwoTime)
        {
            changeCacheCount(levelTwoCount);
        }
        else if (toLevelOneTime > 0 && unusedTime > toLevelOneTime)
        {
            changeCacheCount(levelOneCount);
        }
    }

    private void changeCacheCount(int cacheCount)
    {
        while (pool.Count > cacheCount)
        {
            pool.Dequeue().OnDestroy();
        }
    }
}
