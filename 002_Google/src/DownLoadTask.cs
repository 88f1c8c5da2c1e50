/*
 * Runs a batch of file downloads on a fixed set of worker threads and reports progress and
 * completion through a per-frame update. Start sums the file sizes, skips files already marked
 * loaded, and starts one thread per HttpDownLoader, with the thread count capped by the number of
 * pending files. Each thread takes the next unloaded file from a shared index under lockObj and
 * runs it to the end on its own loader. The update method, hooked to Events.UpdateEvent, reads
 * each loader's state, adds finished files to finishSize and resets those loaders so their threads
 * can take another file. It calls finishLoad once every thread has left its loop or any loader has
 * failed, while Stop and Dispose set State to Exception so the worker loops end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;


/// <summary>
/// 多线程下载任务
/// </summary>
public class DownLoadTask
{
    /// <summary>
    /// 下载状态
    /// </summary>
    public EDownLoadState State { get; private set; }

    /// <summary>
    ///  最终会下载的总字节数（仅当初始化时的文件信息中文件大小更新时会发生更新）
    /// </summary>
    public long TotalFileSize => totalFileSize;

    /// <summary>
    /// 当前已下载的数据量
    /// </summary>
    public long TotalLoadedSize => totalLoadedSize;

    /// <summary>
    /// 当前下载进度（0.0-1.0）
    /// </summary>
    public float Progress => totalFileSize == 0 ? 0 : (float)((double)totalLoadedSize / totalFileSize);

    /// <summary>
    /// 速度限制等级
    /// </summary>
    private int speedLimitLevel;

    /// <summary>
    /// 下载任务的文件集
    /// </summary>
    private List<LoadFileInfo> files;

    /// <summary>
    /// 下载任务完成回调
    /// </summary>
    private Action<DownLoadTask> completeCallBack;

    /// <summary>
    /// 下载任务进度发送变化时回调，传入下载进度信息
    /// </summary>
    private Action<float> progressCallBack;

    /// <summary>
    /// 单个下载任务进度发送变化时回调，传入下载文件信息
    /// </summary>
    private Action<LoadFileInfo> singleCompleteCallBack;

    /// <summary>
    /// 线程池
    /// </summary>
    private List<Thread> loadThreads;
    /// <summary>
    /// 文件下载加载器
    /// </summary>
    private List<HttpDownLoader> fileLoaders;
    /// <summary>
    /// 最大线程数量
    /// </summary>
    private int maxThreadCount;
    /// <summary>
    ///  加锁对象，标识锁的来源
    /// </summary>
    private object lockObj;

    /// <summary>
    /// 最终会下载的总字节数（仅当初始化时的文件信息中文件大小更新时会发生更新）
    /// </summary>
    private long totalFileSize;

    /// <summary>
    ///  当前任务完成的下载量
    /// </summary>
    private long finishSize;

    /// <summary>
    ///  当前正在下载的FileLoader已下载的数据量
    /// </summary>
    private long loadingSize;

    /// <summary>
    /// 当前已下载的数据量
    /// </summary>
    private long totalLoadedSize;

    /// <summary>
    /// 当前正在下载的文件索引
    /// </summary>
    private int curLoadIndex;

    /// <summary>
    /// 已完成下载的线程数量
    /// </summary>
    private int finishThreadCount;

    /// <summary>
    /// 是否暂停
    /// </summary>
    private bool isPause;

    /// <summary>
    /// 初始化多线程下载任务
    /// </summary>
    /// <param name="files">下载任务的文件集</param>
    /// <param name="completeCallBack">下载任务完成回调</param>
    /// <param name="progressCallBack">下载任务进度发送变化时回调，传入下载进度</param>
    /// <param name="maxThreadCount">最大线程数量</param>
    /// <param name="speedLimitLevel">速度限制,0为无限制,值越大越慢</param>
    /// <param name="singleCompleteCallBack"> 单个下载任务进度发送变化时回调，传入下载文件的信息</param>
    public DownLoadTask(List<LoadFileInfo> files, Action<DownLoadTask> completeCallBack,
        Action<float> progressCallBack = null, int maxThreadCount = 4, int speedLimitLevel = 0,
        Action<LoadFileInfo> singleCompleteCallBack = null)
    {
        this.files = files;
        this.completeCallBack = completeCallBack;
        this.progressCallBack = progressCallBack;
        this.singleCompleteCallBack = singleCompleteCallBack;
        this.speedLimitLevel = speedLimitLevel;
        // The thread count never exceeds the file count, and Start lowers it again to the number
        // of files not yet loaded; with 3 files and the default of 4, three threads are used.
        this.maxThreadCount = Mathf.Min(maxThreadCount, files.Count);
        lockObj = new object();
    }

    /// <summary>
    /// The single-file form wraps the file in a one-element list, so at most one thread runs
    /// whatever maxThreadCount is passed.
    /// </summary>
    public DownLoadTask(LoadFileInfo file, Action<DownLoadTask> completeCallBack,
    Action<float> progressCallBack = null, int maxThreadCount = 1, int speedLimitLevel = 0,
    Action<LoadFileInfo> singleCompleteCallBack = null)
    {
        this.files = new List<LoadFileInfo>() { file };
        this.completeCallBack = completeCallBack;
        this.progressCallBack = progressCallBack;
        this.singleCompleteCallBack = singleCompleteCallBack;
        this.speedLimitLevel = speedLimitLevel;
        this.maxThreadCount = Mathf.Min(maxThreadCount, files.Count);
        lockObj = new object();
    }


    /// <summary>
    /// 当前是否有正在下载的子任务，运行中切没有暂停
    /// </summary>
    public bool IsLoading { get { return !isPause && State == EDownLoadState.Downing; } }

    /// <summary>
    /// 开始下载任务
    /// </summary>
    public void Start()
    {
        // An empty file list leaves State at Idle and never calls completeCallBack.
        if (files.Count == 0)
            return;

        // Only an Idle task can start, and nothing here sets State back to Idle, so a task that is
        // finished or stopped cannot be started again.
        if (State != EDownLoadState.Idle)
            return;

        // 修改默认的最大连接数，不然多线程下载时可能会卡主线程
        System.Net.ServicePointManager.DefaultConnectionLimit = 512;

        Debug.Log(string.Format("总计需要下载{0}个任务", files.Count));
        // 统计任务信息
        totalFileSize = loadingSize = finishSize = 0;
        int totalTaskCount = 0;
        // Files with haveLoaded count toward both the total and the finished size, so progress
        // starts above zero; sizes 100, 200 and 300 with the first already loaded give
        // totalFileSize 600, finishSize 100 and two pending tasks.
        for (int i = 0, length = files.Count; i < length; i++)
        {
            var file = files[i];
            totalFileSize += file.fileSize;
            if (file.haveLoaded)
            {
                finishSize += file.fileSize;
            }
            else
            {
                totalTaskCount++;
            }
        }
        // 如果没有任务则直接完成
        if (totalTaskCount == 0)
        {
            // With nothing to download, completion fires at once with success and State Over,
            // before any thread or update hook exists.
            finishLoad(true);
            return;
        }
        // 开始加载
        State = EDownLoadState.Downing;
        isPause = false;
        // 初始化当前参数
        curLoadIndex = 0;
        finishThreadCount = 0;
        totalLoadedSize = 0;
        // The thread count drops to the pending count so that no thread starts only to find no
        // work; update compares finishThreadCount against this value.
        maxThreadCount = Mathf.Min(maxThreadCount, totalTaskCount);
        // 初始化线程池
        fileLoaders = new List<HttpDownLoader>(maxThreadCount);
        loadThreads = new List<Thread>(maxThreadCount);
        // Each thread owns one loader for its whole life, passed as the thread argument, so
        // fileLoaders[i] and loadThreads[i] belong together.
        for (var i = 0; i < maxThreadCount; i++)
        {
            var fileLoader = new HttpDownLoader();
            fileLoaders.Add(fileLoader);
            var thread = new Thread(threadDownLoad);
            loadThreads.Add(thread);
            thread.Start(fileLoader);
        }

        // 添加更新事件
        Events.UpdateEvent += update;
    }

    /// <summary>
    /// Recomputes totalFileSize from each file's current fileSize, which HttpDownLoader overwrites
    /// with the response's ContentLength; finishSize is left as it is, so Progress then divides the
    /// old finished amount by the new total.
    /// </summary>
    public void RefreshTotalSize()
    {
        totalFileSize = 0;
        for (int i = 0, length = files.Count; i < length; i++)
        {
            totalFileSize += files[i].fileSize;
        }
    }


    /// <summary>
    /// 设置限速等级
    /// </summary>
    /// <param name="speedLevel"></param>
    public void SetSpeedLevel(int speedLevel)
    {
        speedLimitLevel = speedLevel;
        if (State == EDownLoadState.Downing)
        {
            // Each loader reads its level on every chunk it reads, so the change reaches downloads
            // already in progress; files started later get it too because threads pass the task's
            // field to Start.
            for (var i = 0; i < maxThreadCount; i++)
            {
                fileLoaders[i].SetSpeedLimitLevel(speedLimitLevel);
            }
        }
    }

    /// <summary>
    /// 停止下载任务
    /// </summary>
    public void Stop()
    {
        // Update is unhooked first, so no finishLoad runs afterwards and Stop never invokes
        // completeCallBack; loaders only get a stop flag, which they check after each chunk they
        // read.
        Events.UpdateEvent -= update;
        State = EDownLoadState.Exception;
        if (fileLoaders != null)
        {
            for (var i = 0; i < maxThreadCount; i++)
            {
                fileLoaders[i].Stop();
            }
        }
    }

    /// <summary>
    /// 暂停下载
    /// </summary>
    public void Pause()
    {
        if (isPause || State != EDownLoadState.Downing)
            return;

        // A pause keeps threads from taking new files, but a loader partway through a file keeps
        // downloading, and its finish is not counted toward progress until Resume hooks update
        // back on.
        isPause = true;
        Events.UpdateEvent -= update;
    }

    /// <summary>
    /// 恢复下载
    /// </summary>
    public void Resume()
    {
        if (!isPause || State != EDownLoadState.Downing)
            return;

        isPause = false;
        // 先移除后添加，确保不会因意外情况下  重复添加事件
        Events.UpdateEvent -= update;
        Events.UpdateEvent += update;
    }

    /// <summary>
    /// 下载线程执行的方法
    /// </summary>
    private void threadDownLoad(object obj)
    {
        var fileLoader = obj as HttpDownLoader;
        LoadFileInfo loadFile = null;
        while (true)
        {
            // This is checked before the pause test so a paused thread can still exit after Stop,
            // Dispose or a failed finish.
            if (State == EDownLoadState.Exception)
                break;

            // The thread waits while its loader is busy or still holds an Over or Exception result
            // that update has not reset yet.
            if (isPause || fileLoader.State != EDownLoadState.Idle)
            {
                Thread.Sleep(20);
                continue;
            }

            loadFile = null;
            lock (lockObj)
            {
                // The shared index advances under the lock past files already loaded, so each
                // pending file goes to one thread only; once the index passes the end, loadFile
                // stays null and the thread leaves its loop.
                while (loadFile == null || loadFile.haveLoaded)
                {
                    if (curLoadIndex >= files.Count)
                    {
                        loadFile = null;
                        break;
                    }

                    loadFile = files[curLoadIndex];
                    curLoadIndex++;
                }
            }
            if (loadFile == null)
                break;

            // Start runs the whole download, retries included, on this thread; if the loader
            // rejects the file, for example write-to-file mode with no savePath, its state stays
            // Idle and the loop moves on to the next file.
            fileLoader.Start(loadFile, speedLimitLevel);
        }
        lock (lockObj)
        {
            // Threads exit concurrently, so the count is raised under the lock; update treats the
            // task as done when it equals maxThreadCount.
            finishThreadCount++;
        }
    }

    /// <summary>
    /// 每帧更新执行的方法
    /// </summary>
    private void update()
    {
        // loadingSize is rebuilt every frame from the loaders still downloading, while finishSize
        // only grows as files complete.
        loadingSize = 0;
        bool isSuccess = true;
        for (var i = 0; i < maxThreadCount; i++)
        {
            var loader = fileLoaders[i];
            if (loader.State == EDownLoadState.Downing)
            {
                loadingSize += loader.LoadedSize;
            }
            else if (loader.State == EDownLoadState.Over)
            {
                // 完成时增加finishSize的大小,并增加完成文件数量
                finishSize += loader.FileSize;

                // Setting haveLoaded means any task started later over the same LoadFileInfo
                // counts it as finished and skips it.
                var file = loader.loadFileInfo;
                file.haveLoaded = true;
                //防止回调中触发dispose，导致singleCompleteCallBack再次赋值为null后，还进来执行resetState
                loader.ResetState();
                singleCompleteCallBack?.Invoke(file);
            }
            else if (loader.State == EDownLoadState.Exception)
            {
                // A failed loader is not reset, so its thread keeps waiting until finishLoad sets
                // State to Exception and the thread exits.
                if (State == EDownLoadState.Downing)
                {
                    Debug.LogError(loader.ErrorMsg);
                    isSuccess = false;
                }
            }
        }
        // With finishSize 300 and two loaders at 50 and 70 bytes, totalLoadedSize is 420, and with
        // totalFileSize 600 Progress is 0.7.
        totalLoadedSize = finishSize + loadingSize;
        progressCallBack?.Invoke(Progress);

        // A single loader failure ends the whole task at once; otherwise the task ends when every
        // worker has left its loop, which happens only after update has reset that worker's last
        // finished loader.
        if (!isSuccess || finishThreadCount == maxThreadCount)
        {
            this.finishLoad(isSuccess);
        }
    }

    /// <summary>
    /// 完成下载流程
    /// </summary>
    /// <param name="isSuccess">是否下载成功</param>
    private void finishLoad(bool isSuccess)
    {
        // The final state is set before unhooking, so on failure any worker still running sees
        // Exception and exits.
        State = isSuccess ? EDownLoadState.Over : EDownLoadState.Exception;

        Events.UpdateEvent -= update;
        // 移除回调，避免调用已经释放的对象
        progressCallBack = null;
        singleCompleteCallBack = null;

        //回收内存池中缓存的空间，table热更后会使用该尺寸，释放下内存，避免直接打开更新后应用占用内存过高
        BytesPool.ClearPoolBySize(HttpDownLoader.ReadBuffLen);

        // 任务完成回调
        if (completeCallBack != null)
        {
            // The callback field is cleared before the call, so the callback runs at most once
            // even if it calls Dispose or finishLoad runs again.
            var cb = completeCallBack;
            completeCallBack = null;
            cb.Invoke(this);
        }
    }

    public void Dispose()
    {
        // Callbacks are cleared before Stop so that nothing is reported to the owner once disposal
        // has begun.
        completeCallBack = null;
        progressCallBack = null;
        singleCompleteCallBack = null;

        Stop();
        if (loadThreads != null)
        {
            // Stop set State to Exception, which ends each worker's loop; the threads are not aborted.
            loadThreads = null;
        }

        if (fileLoaders != null)
        {
            for (var i = 0; i < maxThreadCount; i++)
            {
                var loader = fileLoaders[i];
                // Each loader's Dispose resets it and returns its read buffer to BytesPool.
                loader.Dispose();
            }
            fileLoaders = null;
        }

        State = EDownLoadState.Exception;
    }
}
