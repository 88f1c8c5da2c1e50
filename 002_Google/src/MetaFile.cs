/*
 * Keeps a small binary record beside a downloaded file: a fixed header marker, a format version
 * byte, an MD5 string, the web file state, a size and the local download state. The constructor
 * sets defaults and then reads an existing record if the file is present. It sets isMetaFile to
 * false when the file is too short or the marker does not match. SaveData writes the same layout
 * with BinaryWriter, and SaveDataAsync rebuilds it byte by byte with its own length prefix, so
 * readData can read either writer's output.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 元文件负责记录资源下载信息
/// </summary>
public class MetaFile
{
    /// <summary>
    /// 元文件版本
    /// </summary>
    const byte binFormatVersion = 1;

    /// <summary>
    /// 元文件头标识
    /// </summary>
    const string metaHead = "meta=Im&8K$D1@b3%R";
    /// <summary>
    /// 元文件头数据
    /// </summary>
    private static byte[] _metaHeadBytes;

    /// <summary>
    /// 若文件有追加内容，使用MD5判断可能误判不是热更文件，故判断文件MD5头：根据文件内容头部的一部分一致度可以实现较高准确率的判定该文件是否是热更文件
    /// </summary>
    public string fileMd5;

    /// <summary>
    /// 自身web端下载情况，目前没有使用，有一个实际文件出错，但是本地找不到，需要依据meta文件寻找的逻辑时才需要区分
    /// web标识
    /// </summary>
    public EWebFileState webFileState;

    /// <summary>
    /// 文件大小，用于判断目前是否只下载了部分
    /// </summary>
    public float webFileSize;

    /// <summary>
    /// 自身热更文件的下载状态信息，若下载了一般时判定中断甚至闪退了，若继续下载时需要继续下载而不是因为文件已存在判断已下载
    /// </summary>
    public EDowningFileState fileState;

    /// <summary>
    /// The marker is encoded once on first use and shared by all instances; its length sets how
    /// many bytes readData compares.
    /// </summary>
    private static byte[] MetaHeadBytes
    {
        get
        {
            if (_metaHeadBytes == null)
            {
                _metaHeadBytes = System.Text.Encoding.UTF8.GetBytes(metaHead);
            }
            return _metaHeadBytes;
        }
    }

    /// <summary>
    /// 元文件路径
    /// </summary>
    public string metaPath { get; private set; }

    /// <summary>
    /// 元文件是否是正确的格式
    /// </summary>
    public bool isMetaFile { get; private set; }

    public MetaFile(string metaPath)
    {
        this.metaPath = metaPath;
        this.fileMd5 = string.Empty;
        this.webFileState = EWebFileState.Normal;
        this.fileState = EDowningFileState.WaitLoad;
        isMetaFile = true;
        // Defaults are set before reading, so a missing or invalid file leaves an empty MD5 and
        // the WaitLoad state.
        readData();
    }

    private void readData()
    {
        string metaPath = this.metaPath;
        if (File.Exists(metaPath))
        {
            FileStream stream = new FileStream(metaPath, FileMode.Open);
            // A file no longer than the marker cannot hold any fields, so it is rejected before
            // anything is read.
            if (stream.Length <= MetaHeadBytes.Length)
            {
                isMetaFile = false;
                stream.Close();
                return;
            }

            BinaryReader reader = new BinaryReader(stream);

            if (!IsMetaFile(reader.ReadBytes(MetaHeadBytes.Length)))
            {
                reader.Close();
                isMetaFile = false;
                return;
            }

            //标识为元文件
            isMetaFile = true;
            // The version byte is read and skipped, and the fields that follow are read in the
            // order SaveData writes them.
            reader.ReadByte();
            // ReadString reads a 7-bit-encoded length and then that many UTF-8 bytes.
            this.fileMd5 = reader.ReadString();
            this.webFileState = (EWebFileState)reader.ReadByte();
            this.webFileSize = reader.ReadSingle();
            this.fileState = (EDowningFileState)reader.ReadByte();
            reader.Close();
        }
    }

    private static bool IsMetaFile(byte[] headBytes)
    {
        if (headBytes == null)
            return false;

        byte[] refBytes = MetaHeadBytes;
        if (refBytes.Length != headBytes.Length)
            return false;
        for (int i = 0, length = refBytes.Length; i < length; i++)
        {
            if (refBytes[i] != headBytes[i])
                return false;
        }
        return true;
    }

    public void SaveData()
    {
        // The layout is marker, version, MD5 string, webFileState byte, webFileSize as a 4-byte
        // float, and fileState byte.
        BinaryWriter writer = new BinaryWriter(new FileStream(metaPath, FileMode.OpenOrCreate));
        //写入文件类型
        writer.Write(MetaHeadBytes);
        //写入版本号
        writer.Write(binFormatVersion);
        writer.Write(fileMd5);
        writer.Write((byte)webFileState);
        writer.Write(webFileSize);
        writer.Write((byte)fileState);
        writer.Flush();
        writer.Close();
    }

    public async Task SaveDataAsync()
    {
        var metaPath = this.metaPath;
        FileStream fs = new FileStream(metaPath, FileMode.OpenOrCreate);
        //写入文件类型
        await fs.WriteAsync(MetaHeadBytes);
        //写入版本号
        await fs.WriteAsync(new byte[] { binFormatVersion });
        //与BinaryWriter.Write(string)格式一致：长度前缀 + UTF8内容
        var md5Bytes = System.Text.Encoding.UTF8.GetBytes(fileMd5);
        await fs.WriteAsync(encodeLengthPrefix(md5Bytes.Length));
        await fs.WriteAsync(md5Bytes);
        await fs.WriteAsync(new byte[] { (byte)webFileState });
        // webFileSize goes out as 4 float bytes to match ReadSingle in readData.
        await fs.WriteAsync(BitConverter.GetBytes(webFileSize));
        await fs.WriteAsync(new byte[] { (byte)fileState });
        await fs.FlushAsync();
        fs.Close();

    }

    /// <summary>
    /// 以7位编码写入字符串长度
    /// </summary>
    private static byte[] encodeLengthPrefix(int length)
    {
        var bytes = new System.Collections.Generic.List<byte>();
        uint value = (uint)length;
        // The low 7 bits go out first, with the high bit set while more bytes follow; a length of
        // 300 gives 0xAC and then 0x02.
        while (value >= 0x80)
        {
            bytes.Add((byte)(value | 0x80));
            value >>= 7;
        }
        bytes.Add((byte)value);
        return bytes.ToArray();
    }
}
