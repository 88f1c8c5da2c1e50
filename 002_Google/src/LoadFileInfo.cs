using System;

/// <summary>
/// 文件加载信息，携带尺寸判断，下载成功后的回调等信息
/// </summary>
public class LoadFileInfo
{
    /// <summary>
    /// 任务标识
    /// </summary>
    public string sign;
    /// <summary>
    /// 需要加密url
    /// </summary>
    public bool needEncryptUrl;
    /// <summary>
    /// 下载文件的URL
    /// </summary>
    public string url;

    /// <summary>
    /// 文件的读取url后缀
    /// </summary>
    public string urlArg;

    /// <summary>
    /// 文件下载模式,默认只写入文件
    /// </summary>
    public EDownLoadModel loadModel = EDownLoadModel.OnlyWriteFile;

    /// <summary>
    /// 文件保存路径
    /// </summary>
    public string savePath;

    /// <summary>
    /// 警示作用用,加载的文件大小，用来与下载的实际大小对比,下载失败将不予加载与回调
    /// </summary>
    public long fileSize = 1;

    /// <summary>
    /// 读取缓存大小
    /// </summary>
    public int readBuffLen = HttpDownLoader.ReadBuffLen;

    /// <summary>
    /// 下载任务是否成功下载
    /// </summary>
    public bool haveLoaded = false;

    /// <summary>
    /// 文件下载成功回调
    /// </summary>
    public Action<bool, HttpDownLoader> completeCallBack = null;


    /// <summary>
    /// Total attempts, counting the first; the default 1 means no retry.
    /// </summary>
    public int maxTryLoadTimes = 1;

    /// <summary>
    /// 元文件
    /// </summary>
    public MetaFile metaFile = null;

    /// <summary>
    /// 初始化文件下载信息, 单线程下载任务
    /// </summary>
    /// <param name="url"> 下载文件的URL </param>
    /// <param name="savePath"> 文件保存路径, 为null时为只读取到内存模式 </param>
    public LoadFileInfo(string url, string savePath = null, MetaFile metaFile = null)
    {
        this.url = url;
        this.savePath = savePath;
        this.metaFile = metaFile;
        if (string.IsNullOrEmpty(savePath))
        {
            // An empty path switches to memory-only mode, overriding the OnlyWriteFile default.
            loadModel = EDownLoadModel.OnlyWriteMemory;
        }
    }



}
