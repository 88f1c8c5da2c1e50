using System.IO;
using System.Linq;
using SharpCompress.Archives.SevenZip;

/// <summary>
/// 7z解压任务项: the downloaded file (the meta file's path less ".meta") is a 7z archive holding
/// the file itself; StartTask replaces the archive by its content and marks the meta file.
/// </summary>
public class SeventZipDecompressItem : IThreadTaskItem
{
    private readonly MetaFile m_MetaFile;

    /// <summary>
    /// 文件大小, in MB.
    /// </summary>
    public readonly float totalFileSize;

    public SeventZipDecompressItem(MetaFile metaFile)
    {
        m_MetaFile = metaFile;
        totalFileSize = metaFile.webFileSize;
    }

    public void StartTask()
    {
        if (m_MetaFile.fileState >= EDowningFileState.DecompressComplete)
        {
            return;
        }
        string filePath = m_MetaFile.metaPath.Substring(0, m_MetaFile.metaPath.Length - ".meta".Length);
        string tempPath = filePath + ".7ztmp";
        m_MetaFile.fileState = EDowningFileState.Decompressing;
        using (SevenZipArchive archive = SevenZipArchive.Open(filePath, null))
        {
            SevenZipArchiveEntry entry = archive.Entries.First(e => !e.IsDirectory);
            using (Stream input = entry.OpenEntryStream())
            using (FileStream output = File.Create(tempPath))
            {
                input.CopyTo(output);
            }
        }
        File.Delete(filePath);
        File.Move(tempPath, filePath);
        m_MetaFile.fileState = EDowningFileState.DecompressComplete;
        m_MetaFile.SaveData();
    }
}
