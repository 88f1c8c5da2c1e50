/// <summary>
/// Download stages of a file as the update checks name them. MetaFile.fileState holds an
/// EDowningFileState, so each stage is that enum's value: a file counts as saved once its
/// download has completed.
/// </summary>
public static class EFileState
{
    /// <summary>
    /// 文件已下载并保存到目录.
    /// </summary>
    public const EDowningFileState SavedInFolder = EDowningFileState.LoadComplete;

    /// <summary>
    /// 元文件记录的文件已下载完成.
    /// </summary>
    public const EDowningFileState MetaFileOk = EDowningFileState.LoadComplete;
}
