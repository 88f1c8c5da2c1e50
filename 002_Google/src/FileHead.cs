/// <summary>
/// 文件头: one line of filehead.bin or filestructure.bin (see FileUtil.ReadFileHead).
/// </summary>
public class FileHead
{
    /// <summary>
    /// 相对于资源目录的路径, '/' separated.
    /// </summary>
    public string relativeFilePath;

    /// <summary>
    /// 文件内容的MD5 (lower-case hex).
    /// </summary>
    public string md5Code;

    /// <summary>
    /// 文件大小, in MB.
    /// </summary>
    public float fileSize;

    /// <summary>
    /// 大于0时在游戏内下载.
    /// </summary>
    public int loadType;

    /// <summary>
    /// 文件在CDN上的存放形式.
    /// </summary>
    public EWebFileState webFileState;

    /// <summary>
    /// 文件在本地的位置.
    /// </summary>
    public EFileStructure StructureType { get; set; }
}
