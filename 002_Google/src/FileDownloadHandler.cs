using System;
using System.IO;
using UnityEngine.Networking;

/// <summary>
/// 文件下载处理: appends the received data to a file (resuming a partial one) and reports start,
/// data and completion.
/// </summary>
public class FileDownloadHandler : DownloadHandlerScript
{
    public delegate void VoidLoadDelegate(FileDownloadHandler handler);

    public VoidLoadDelegate OnLoadStarted;
    public VoidLoadDelegate OnLoadDataReceived;

    public event Action<FileDownloadEventArgs> OnStarted;
    public event Action<FileDownloadEventArgs> OnDataReceived;
    public event Action<FileDownloadEventArgs> OnCompleted;

    private readonly string m_SavePath;
    private FileStream m_FileStream;

    /// <summary>
    /// 已接收的字节数.
    /// </summary>
    public int NowLength { get; private set; }

    /// <summary>
    /// 总字节数 (the reply's content length).
    /// </summary>
    public long totalLength { get; private set; }

    public FileDownloadHandler()
    {
    }

    /// <param name="savePath">the file that the data is appended to; none keeps no data.</param>
    public FileDownloadHandler(string savePath)
    {
        m_SavePath = savePath;
    }

    /// <summary>
    /// 0 when the file does not exist.
    /// </summary>
    public static long GetFileLength(string path)
    {
        return File.Exists(path) ? new FileInfo(path).Length : 0;
    }

    public static double GetFileLengthDouble(string path)
    {
        return GetFileLength(path);
    }

    protected override void ReceiveContentLengthHeader(ulong contentLength)
    {
        totalLength = (long)contentLength;
        OnLoadStarted?.Invoke(this);
        OnStarted?.Invoke(new FileDownloadEventArgs(this));
    }

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        if (m_SavePath != null)
        {
            if (m_FileStream == null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_SavePath)));
                m_FileStream = new FileStream(m_SavePath, FileMode.Append);
            }
            m_FileStream.Write(data, 0, dataLength);
        }
        NowLength += dataLength;
        OnLoadDataReceived?.Invoke(this);
        OnDataReceived?.Invoke(new FileDownloadEventArgs(this));
        return true;
    }

    protected override void CompleteContent()
    {
        closeFile();
        OnCompleted?.Invoke(new FileDownloadEventArgs(this));
    }

    public new void Dispose()
    {
        closeFile();
        base.Dispose();
    }

    private void closeFile()
    {
        m_FileStream?.Dispose();
        m_FileStream = null;
    }
}
