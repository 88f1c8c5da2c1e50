/*
 * Downloads one URL on the calling thread with HttpWebRequest, streaming the body into a temporary
 * file, a memory buffer or both, as the file's loadModel flags choose. Start sets up per-file
 * state and calls download, which moves loadState from Idle through RequestHead to Downing. When
 * an attempt fails, Retry resets the fields and enters download again until maxTryLoadTimes
 * attempts have been made. The outcome of each attempt is kept in innerLoadState and copied to
 * loadState only when no retry follows, after which the file's completeCallBack runs once. Owners
 * read State, LoadedSize and Data and must call ResetState before the loader accepts another file,
 * and Dispose also returns the pooled read buffer.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;

/// <summary>
/// Http下载器  
/// </summary>
public class HttpDownLoader
{
    /// <summary>
    /// 读取缓冲区大小
    /// </summary>
    public static int ReadBuffLen = 5 * 1024;
    /// <summary>
    /// 连接超时时间
    /// </summary>
    public static int TIME_OUT = 10000;
    /// <summary>
    /// 当前已经重试连接次数
    /// </summary>
    public int curLoadTimes = 0;
    /// <summary>
    /// 下载文件信息
    /// </summary>
    public LoadFileInfo loadFileInfo { get; private set; }
    /// <summary>
    /// 是否有被释放，防止下载过程中执行回调导致的问题
    /// </summary>
    public bool isDispose { get; private set; }

    /// <summary>
    /// 文件url
    /// </summary>
    public string url { get; private set; }

    /// <summary>
    /// 是否被强制停止
    /// </summary>
    private bool stoping;

    /// <summary>
    /// 下载内容数据
    /// </summary>
    private byte[] dataBuffer;

    /// <summary>
    /// 当前加载的字节数量
    /// </summary>
    private long loadedSize;

    /// <summary>
    /// 可能的错误信息
    /// </summary>
    private string err;

    /// <summary>
    /// 速度限制等级
    /// </summary>
    private int speedLimitLevel;

    /// <summary>
    /// 加载状态
    /// </summary>
    private EDownLoadState loadState;
    //避免出现异常后反复停止再加载的情况
    private EDownLoadState innerLoadState;

    /// <summary>
    /// 内存池中获取：保持为一个缓存，只要有下载器在下载就一直存在，避免每次创建新的造成内存压力
    /// </summary>
    private byte[] readBuffer;

    public void Start(LoadFileInfo loadFileInfo, int speedLimitLevel = 0)
    {
        // Start is refused while the loader is busy or still holds the previous file; ResetState
        // clears both.
        if (loadState != EDownLoadState.Idle || this.loadFileInfo != null || loadFileInfo == null)
            return;

        // Write-to-file mode needs a path; without one the call returns and the state stays Idle.
        if ((loadFileInfo.loadModel & EDownLoadModel.OnlyWriteFile) == EDownLoadModel.OnlyWriteFile
            && string.IsNullOrEmpty(loadFileInfo.savePath))
            return;

        this.loadFileInfo = loadFileInfo;
        if (string.IsNullOrEmpty(loadFileInfo.urlArg))
        {
            this.url = loadFileInfo.url;
        }
        else
        {
            // urlArg is appended as a query string, so url a.bin with urlArg v=3 gives a.bin?v=3.
            this.url = loadFileInfo.url + "?" + loadFileInfo.urlArg;
        }
        SetSpeedLimitLevel(speedLimitLevel);
        isDispose = false;
        curLoadTimes = 0;
        stoping = false;
        dataBuffer = null;
        loadedSize = 0;
        err = null;
        download();
    }

    /// <summary>
    /// 停止下载
    /// </summary>
    public void Stop()
    {
        stoping = true;
    }

    /// <summary>
    /// 设置限速等级
    /// </summary>
    /// <param name="limitLevel"></param>
    public void SetSpeedLimitLevel(int limitLevel)
    {
        speedLimitLevel = limitLevel;
    }

    /// <summary>
    /// 当前加载状态
    /// </summary>
    public EDownLoadState State => loadState;

    /// <summary>
    /// 错误信息
    /// </summary>
    public string ErrorMsg => err;

    /// <summary>
    /// 加载进度
    /// </summary>
    public float Progress => loadFileInfo.fileSize == 0 ? 0 : (float)((double)loadedSize / loadFileInfo.fileSize);

    /// <summary>
    /// 当前已加载大小
    /// </summary>
    public long LoadedSize => loadedSize;

    /// <summary>
    /// 下载完成的文件大小
    /// </summary>
    public long FileSize => loadFileInfo.fileSize;

    /// <summary>
    /// 获取下载的数据
    /// </summary>
    public byte[] Data => dataBuffer;

    /// <summary>
    /// 下载重试
    /// </summary>
    void Retry()
    {
        // Retry runs inside the previous attempt's finally block, so each retry nests one call
        // deeper; curLoadTimes is kept, and loadState returns to Idle because download refuses any
        // other state.
        Log.Debug(string.Format("{0}:The {1} times to try load!", url, curLoadTimes + 1), false);
        loadState = EDownLoadState.Idle;
        isDispose = false;
        stoping = false;
        dataBuffer = null;
        loadedSize = 0;
        err = null;
        download();
    }

    void download()
    {
        // This guards against re-entry: a call while a download is running or after Stop only logs
        // and returns without changing state.
        if (stoping || loadState != EDownLoadState.Idle)
        {
            //正常不会走到这里来的
            Debug.LogError("httploader::" + url + " 被重复下载了！");
            return;
        }
        // Attempts are counted before the request, so with maxTryLoadTimes 3 they are numbered 1,
        // 2 and 3, and the third failure is final.
        curLoadTimes++;
        loadState = EDownLoadState.RequestHead;
        innerLoadState = loadState;
        // DefaultWebProxy is a process-wide setting, so clearing it sends this and every later
        // WebRequest direct.
        WebRequest.DefaultWebProxy = null;

        HttpWebResponse response = null;
        HttpWebRequest request = null;
        MemoryStream memoryStream = null;
        FileStream fileStream = null;
        Stream stream = null;
        string tmpPath = null;

        // loadModel is a flag set; with both bits set the body goes to the file and to memory at
        // once.
        var readToMemory = (loadFileInfo.loadModel & EDownLoadModel.OnlyWriteMemory) == EDownLoadModel.OnlyWriteMemory;
        var writeToFile = (loadFileInfo.loadModel & EDownLoadModel.OnlyWriteFile) == EDownLoadModel.OnlyWriteFile;

        if (writeToFile)
        {
            // Data goes to savePath.tmp first and is moved to savePath only on success, so a
            // half-written file never sits at the final path.
            tmpPath = loadFileInfo.savePath + ".tmp";
        }

        try
        {
            if (writeToFile)
            {
                var dir = Path.GetDirectoryName(loadFileInfo.savePath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // The old file is deleted before the request, so a failed attempt leaves no file
                // at savePath.
                if (File.Exists(loadFileInfo.savePath))
                {
                    File.Delete(loadFileInfo.savePath);
                }

                //也许tmp文件在上次下载过程中没有被删除也退出了，需要先删一次
                if (File.Exists(tmpPath))
                {
                    File.Delete(tmpPath);
                }

                fileStream = File.Create(tmpPath);

            }

            if (readToMemory)
            {
                memoryStream = new MemoryStream();
            }

            request = WebRequest.Create(FileUtil.GetUrl(url,NetType.Json)) as HttpWebRequest;
            request.Timeout = TIME_OUT;
            // GetResponse blocks this thread until headers arrive or TIME_OUT milliseconds pass; a
            // failed status surfaces as a WebException.
            response = request.GetResponse() as HttpWebResponse;

            loadState = EDownLoadState.Downing;
            innerLoadState = loadState;

            // The server's ContentLength replaces fileSize, and this is how
            // DownLoadTask.RefreshTotalSize later sees the real sizes.
            int netFileSize = (int)response.ContentLength;
            if (netFileSize != loadFileInfo.fileSize)
            {
                loadFileInfo.fileSize = netFileSize;
            }

            // A zero-length body ends the attempt as Over without reading, and finally still moves
            // the empty tmp file to savePath.
            if (loadFileInfo.fileSize == 0)
            {
                Log.Warning("httploader::" + url + " 文件大小为 0 ！！", false);
                innerLoadState = EDownLoadState.Over;
                return;
            }

            int readLen = ReadBuffLen;

            // The read buffer is rented once and kept across files and retries until Dispose
            // returns it.
            if (readBuffer == null)
            {
                readBuffer = BytesPool.Rent(readLen);
            }

            stream = response.GetResponseStream();
            if (stream == null)
            {
                Debug.LogError("httploader::" + url + " net stream is NULL!!!!!");
                throw new Exception("httploader::" + url + " net stream is NULL!!!!!");
            }

            //读取的总大小
            loadedSize = 0;

            //当前读取数据大小
            int currentLen = 0;

            //写满4096写入磁盘
            int writeMaxLen = 0;

            // Each chunk of up to ReadBuffLen bytes goes to both sinks; with 5120-byte reads
            // writeMaxLen passes 4096 on the first full chunk, so the file is flushed after nearly
            // every read.
            while ((currentLen = stream.Read(readBuffer, 0, readLen)) > 0)
            {
                // Stop is seen only between reads; the throw leads to the generic catch, and
                // because stoping is set no retry follows.
                if (stoping)
                {
                    throw new Exception("httploader::" + url + " Force to stop down load!");
                }
                writeMaxLen += currentLen;
                if (fileStream != null)
                {
                    fileStream.Write(readBuffer, 0, currentLen);
                    if (writeMaxLen >= 4096) //如果写到内存不足4096，说明可能是下载即将结束了，如果读取的内容很大，就直接写
                    {
                        fileStream.Flush();
                        writeMaxLen = 0;
                    }
                }

                if (memoryStream != null)
                {
                    memoryStream.Write(readBuffer, 0, currentLen);
                }

                loadedSize += currentLen;
                // speedLimitLevel is a sleep in milliseconds after each chunk, so level 10 with
                // 5120-byte reads holds the rate to about 512,000 bytes per second before network
                // time.
                if (speedLimitLevel > 0)
                {
                    Thread.Sleep(speedLimitLevel);
                }
            }

            // A body shorter or longer than ContentLength fails the attempt, which may then be
            // retried.
            if (loadedSize != netFileSize)
            {
                throw new Exception("httploader::" + url + " The downloaded file is incomplete!");
            }

            innerLoadState = EDownLoadState.Over;
        }
        catch (ThreadAbortException abortException)
        {
            // An aborted thread counts as stopped, so it is not retried.
            stoping = true;
            err = "httploader::" + url + " abort exception:" + abortException.Source + ",Error:" + abortException.Message;
            innerLoadState = EDownLoadState.Exception;
        }
        catch (WebException webException)
        {
            err = String.Format("httploader::{0} Net state:{1},Error:{2}", url,webException.Status, webException.Message);
            innerLoadState = EDownLoadState.Exception;
        }
        catch (Exception e)
        {
            err = "httploader::" + url + " Error Source:" + e.Source + ",Error:" + e.Message;
            innerLoadState = EDownLoadState.Exception;
        }
        finally
        {
            if (request != null)
            {
                request.Abort();//直接Abort，关闭链接
            }
            if (stream != null)
            {
                stream.Close();
                stream.Dispose();
            }

            if (response != null)
            {
                response.Close();
                response.Dispose();
            }

            stream = null;
            response = null;
            request = null;

            if (fileStream != null)
            {
                fileStream.Flush();
                fileStream.Close();
                fileStream.Dispose();

                // On failure the tmp file is removed; on success any file now at savePath is
                // replaced by the tmp file, and the meta file, if there is one, is marked complete
                // and saved.
                if (innerLoadState == EDownLoadState.Exception)
                {
                    File.Delete(tmpPath);
                }
                else if (loadFileInfo != null)
                {
                    if (File.Exists(loadFileInfo.savePath))
                    {
                        File.Delete(loadFileInfo.savePath);
                    }
                    //如果是最后读取的一点数据较小没写入磁盘的话，文件可能lock还没来得及释放，如果是Move的话会有可能报错文件后缀找不到
                    File.Move(tmpPath, loadFileInfo.savePath);
                    if (loadFileInfo.metaFile != null)
                    {
                        loadFileInfo.metaFile.fileState = EDowningFileState.LoadComplete;
                        loadFileInfo.metaFile.SaveData();
                    }
                }

                fileStream = null;
            }

            dataBuffer = null;
            if (memoryStream != null)
            {
                memoryStream.Flush();
                // Data is filled only on success and stays null after a failure.
                if (innerLoadState != EDownLoadState.Exception)
                {
                    dataBuffer = memoryStream.ToArray();
                }
                memoryStream.Close();
                memoryStream.Dispose();
                memoryStream = null;
            }

            //避免异常情况下的重复回调导致UI等流程出错
            if (!isDispose)
            {
                // A retry happens only when the loader was not stopped, the attempt failed and
                // attempts remain; otherwise the result becomes the public State and the callback,
                // cleared first, runs on this worker thread.
                if (!stoping && innerLoadState == EDownLoadState.Exception && curLoadTimes < loadFileInfo.maxTryLoadTimes)
                {
                    Retry();
                }
                else
                {
                    loadState = innerLoadState;

                    if (loadFileInfo != null)
                    {
                        var cb = loadFileInfo.completeCallBack;
                        loadFileInfo.completeCallBack = null;
                        cb?.Invoke(loadState == EDownLoadState.Over, this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 还原加载器，下次加载信息时会使用的信息
    /// </summary>
    public void ResetState()
    {
        //异步的done行为可能导致回来时已经DISPOSE,如果put进池子的话可能出现同个loader对象在多个Task中被使用
        loadFileInfo = null;
        url = null;
        dataBuffer = null;
        err = null;
        // stoping is set so that a read loop still running ends at its next chunk, and Idle lets
        // Start accept a new file.
        stoping = true;
        loadState = EDownLoadState.Idle;
    }

    public void Dispose()
    {
        // Calls after the first do nothing, so the buffer is returned to the pool only once.
        if (isDispose)
            return;
        isDispose = true;
        ResetState();

        //释放读取缓存
        BytesPool.Return(readBuffer);
        readBuffer = null;
    }
}
