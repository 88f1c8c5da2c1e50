using System;
using System.Collections.Generic;

/// <summary>
/// 7z解压任务: decompresses the items on worker threads (ThreadTask).
/// </summary>
public class SevenZipDecompressTask
{
    private readonly List<IThreadTaskItem> m_Items;
    private readonly int m_ThreadCount;
    private ThreadTask m_Task;

    public SevenZipDecompressTask(List<SeventZipDecompressItem> items, int threadCount)
    {
        m_Items = new List<IThreadTaskItem>(items);
        m_ThreadCount = threadCount;
    }

    /// <summary>
    /// Both callbacks are called on the main thread.
    /// </summary>
    public void Start(Action<float> progressCallBack, Action completeCallBack)
    {
        m_Task = new ThreadTask(m_Items, progressCallBack, completeCallBack, m_ThreadCount);
        m_Task.Start();
    }

    public void Dispose()
    {
        m_Task?.Destroy();
        m_Task = null;
    }
}
