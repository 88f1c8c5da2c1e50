using System.IO;

/// <summary>
/// 计算文件MD5的任务项: md5Code is the file's MD5 after StartTask, correctMd5 the expected one.
/// </summary>
public class CalculateMd5FileInfo : IThreadTaskItem
{
    public readonly string fullPath;
    public readonly string releativeFilePath;
    public readonly string correctMd5;
    public string md5Code;

    public CalculateMd5FileInfo(string fullPath, string releativeFilePath, string correctMd5)
    {
        this.fullPath = fullPath;
        this.releativeFilePath = releativeFilePath;
        this.correctMd5 = correctMd5;
    }

    /// <summary>
    /// A missing file gets an empty md5Code.
    /// </summary>
    public void StartTask()
    {
        md5Code = File.Exists(fullPath) ? FileUtil.GetFileMd5(fullPath) : string.Empty;
    }
}
