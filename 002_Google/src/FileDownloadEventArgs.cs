/*
 * Passes the FileDownloadHandler that raised OnStarted, OnDataReceived or OnCompleted to that
 * event's listeners.
 */
using System;

/// <summary>
/// 文件下载事件参数
/// </summary>
public class FileDownloadEventArgs : EventArgs
{
    public readonly FileDownloadHandler downloadHandler;

    public FileDownloadEventArgs(FileDownloadHandler downloadHandler)
    {
        this.downloadHandler = downloadHandler;
    }
}
