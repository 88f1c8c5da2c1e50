using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 文件与网络工具: the local folders, StreamingAssets reads, HTTP requests and the file list
/// formats of the update.
/// </summary>
public static class FileUtil
{
    /// <summary>
    /// Asset bundle of the shaders (see ResourceManager).
    /// </summary>
    public const string ShaderABName = "shader";

    /// <summary>
    /// Asset bundle of the config tables (see ResourceManager).
    /// </summary>
    public const string ExcelConfigABName = "config";

    /// <summary>
    /// 可写数据目录, ending with '/'.
    /// </summary>
    public static string DataPath
    {
        get { return Application.persistentDataPath + "/"; }
    }

    /// <summary>
    /// 更新资源目录: the files of the update are saved here, ending with '/'.
    /// </summary>
    public static string AssetPath
    {
        get { return DataPath + "AssetClient/"; }
    }

    /// <summary>
    /// 安装包资源目录 (StreamingAssets), ending with '/'.
    /// </summary>
    public static string StreamingPath
    {
        get { return Application.streamingAssetsPath + "/"; }
    }

    /// <summary>
    /// 临时目录, ending with '/'.
    /// </summary>
    public static string TempPath
    {
        get { return Application.temporaryCachePath + "/"; }
    }

    private static readonly HttpClient m_HttpClient = new HttpClient(new HttpClientHandler { UseProxy = false })
    {
        Timeout = TimeSpan.FromSeconds(10)
    };

    /// <summary>
    /// Creates the writable folders.
    /// </summary>
    public static void Init()
    {
        Directory.CreateDirectory(DataPath);
        Directory.CreateDirectory(AssetPath);
        Directory.CreateDirectory(TempPath);
    }

    #region Local files

    /// <summary>
    /// Reads a file under StreamingAssets; the callback gets (false, null) when it is missing.
    /// </summary>
    public static void LoadBytesFromStreamAssets(string relativePath, Action<bool, byte[]> callBack)
    {
        string path = StreamingPath + relativePath;
        if (File.Exists(path))
        {
            callBack(true, File.ReadAllBytes(path));
        }
        else
        {
            callBack(false, null);
        }
    }

    public static void LoadTextFromStreamAssets(string relativePath, Action<bool, string> callBack)
    {
        LoadBytesFromStreamAssets(relativePath, (success, bytes) => callBack(success, success ? Encoding.UTF8.GetString(bytes) : null));
    }

    /// <summary>
    /// Writes the file, creating its folder; null bytes write an empty file.
    /// </summary>
    public static void SaveFile(string path, byte[] bytes)
    {
        string folder = GetParentDirectory(path);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        File.WriteAllBytes(path, bytes ?? new byte[0]);
    }

    public static string GetParentDirectory(string path)
    {
        return Path.GetDirectoryName(path);
    }

    /// <summary>
    /// The file name of a path or an address, without its query.
    /// </summary>
    public static string GetFileName(string url)
    {
        int index = url.IndexOf('?');
        return Path.GetFileName(index < 0 ? url : url.Substring(0, index));
    }

    /// <summary>
    /// Lower-case hex MD5 of the file's content; thread-safe.
    /// </summary>
    public static string GetFileMd5(string path)
    {
        using (MD5 md5 = MD5.Create())
        using (FileStream stream = File.OpenRead(path))
        {
            return Convert.ToHexString(md5.ComputeHash(stream)).ToLowerInvariant();
        }
    }

    /// <summary>
    /// Reads the settings text format: UTF-8, one "key=value" a line, blank lines and lines
    /// starting with '#' skipped.
    /// </summary>
    public static Dictionary<string, string> ReadKeyValues(byte[] bytes)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n'))
        {
            string text = line.Trim();
            int index = text.IndexOf('=');
            if (text.StartsWith("#") || index <= 0)
            {
                continue;
            }
            values[text.Substring(0, index).Trim()] = text.Substring(index + 1).Trim();
        }
        return values;
    }

    #endregion

    #region File lists (filehead.bin, filestructure.bin)

    // Both lists are UTF-8 text: the first line is the format version, then one file a line,
    // tab separated: relative path, md5, size in MB, load type, web file state, structure type
    // (enum names or numbers; the structure type may be left out). '#' starts a comment line.

    public static Dictionary<string, FileHead> ReadFileHead(byte[] bytes, ref ushort formatVersion)
    {
        return readFileList(bytes, out formatVersion);
    }

    public static Dictionary<string, FileHead> ReadFileStructure(byte[] bytes, out ushort formatVersion)
    {
        return readFileList(bytes, out formatVersion);
    }

    public static void WriteFileHead(Dictionary<string, FileHead> fileHeads, string path, ushort formatVersion)
    {
        writeFileList(fileHeads, path, formatVersion);
    }

    public static void WriteFileStructure(Dictionary<string, FileHead> fileHeads, string path, ushort formatVersion)
    {
        writeFileList(fileHeads, path, formatVersion);
    }

    private static Dictionary<string, FileHead> readFileList(byte[] bytes, out ushort formatVersion)
    {
        formatVersion = 0;
        bool haveVersion = false;
        Dictionary<string, FileHead> fileHeads = new Dictionary<string, FileHead>();
        foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n'))
        {
            string text = line.Trim('\r');
            if (text.Trim().Length == 0 || text.StartsWith("#"))
            {
                continue;
            }
            if (!haveVersion)
            {
                ushort.TryParse(text.Trim(), out formatVersion);
                haveVersion = true;
                continue;
            }
            string[] columns = text.Split('\t');
            if (columns.Length < 5)
            {
                Log.Error("Bad file list line:" + text);
                continue;
            }
            FileHead fileHead = new FileHead();
            fileHead.relativeFilePath = columns[0];
            fileHead.md5Code = columns[1];
            fileHead.fileSize = float.Parse(columns[2], CultureInfo.InvariantCulture);
            fileHead.loadType = int.Parse(columns[3], CultureInfo.InvariantCulture);
            fileHead.webFileState = (EWebFileState)Enum.Parse(typeof(EWebFileState), columns[4], true);
            if (columns.Length > 5)
            {
                fileHead.StructureType = (EFileStructure)Enum.Parse(typeof(EFileStructure), columns[5], true);
            }
            fileHeads[fileHead.relativeFilePath] = fileHead;
        }
        return fileHeads;
    }

    private static void writeFileList(Dictionary<string, FileHead> fileHeads, string path, ushort formatVersion)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(formatVersion).Append('\n');
        foreach (FileHead fileHead in fileHeads.Values)
        {
            builder.Append(fileHead.relativeFilePath).Append('\t')
                .Append(fileHead.md5Code).Append('\t')
                .Append(fileHead.fileSize.ToString("R", CultureInfo.InvariantCulture)).Append('\t')
                .Append(fileHead.loadType).Append('\t')
                .Append(fileHead.webFileState).Append('\t')
                .Append(fileHead.StructureType).Append('\n');
        }
        SaveFile(path, Encoding.UTF8.GetBytes(builder.ToString()));
    }

    #endregion

    #region Web

    /// <summary>
    /// The address to request for that data type. The addresses here need no change, so this
    /// returns the address as it is.
    /// </summary>
    public static string GetUrl(string url, NetType netType)
    {
        return url;
    }

    public static string GetUrl(string url, int netType)
    {
        return GetUrl(url, (NetType)netType);
    }

    /// <summary>
    /// Starts the request on the launcher (GameManager.Launcher); see WebRequestBytesEx.
    /// </summary>
    public static void WebRequestBytes(string url, WWWForm wwwParam, byte[] upData, Action<bool, byte[]> completeCallBack,
        Action<ulong, float> progressCallBack = null, Dictionary<string, string> headers = null)
    {
        GameManager.Launcher.StartCoroutine(WebRequestBytesEx(url, wwwParam, upData, completeCallBack, progressCallBack, headers));
    }

    /// <summary>
    /// GET, or POST of the form or of upData (JSON) when given. The callback gets (true, body) on a
    /// 2xx reply, else (false, null); it runs on the main thread, a frame after the request at the earliest.
    /// </summary>
    public static IEnumerator WebRequestBytesEx(string url, WWWForm wwwParam, byte[] upData, Action<bool, byte[]> completeCallBack,
        Action<ulong, float> progressCallBack = null, Dictionary<string, string> headers = null)
    {
        Task<byte[]> task = sendRequest(url, wwwParam, upData, headers);
        // As the engine's web requests: the reply is handled on a later frame, never within the call that sends it.
        do
        {
            yield return null;
        } while (!task.IsCompleted);
        if (task.Status != TaskStatus.RanToCompletion)
        {
            Exception e = task.Exception?.GetBaseException();
            Log.Warning("Web request failed:" + url + " " + e?.Message);
            completeCallBack?.Invoke(false, null);
            yield break;
        }
        progressCallBack?.Invoke((ulong)task.Result.Length, 1f);
        completeCallBack?.Invoke(true, task.Result);
    }

    /// <summary>
    /// As WebRequestBytesEx, with the reply as UTF-8 text.
    /// </summary>
    public static IEnumerator WebRequestTextEx(string url, WWWForm wwwParam, byte[] upData, Action<bool, string> completeCallBack)
    {
        return WebRequestBytesEx(url, wwwParam, upData,
            (success, bytes) => completeCallBack?.Invoke(success, success ? Encoding.UTF8.GetString(bytes) : null));
    }

    /// <summary>
    /// Downloads a file; the callback gets its bytes, or null when it failed.
    /// </summary>
    public static void WebLoadFile(string url, Action<byte[]> callBack)
    {
        WebRequestBytes(url, null, null, (success, bytes) => callBack?.Invoke(success ? bytes : null));
    }

    private static async Task<byte[]> sendRequest(string url, WWWForm wwwParam, byte[] upData, Dictionary<string, string> headers)
    {
        byte[] body = wwwParam != null ? wwwParam.data : upData;
        HttpRequestMessage request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url);
        if (body != null)
        {
            request.Content = new ByteArrayContent(body);
            request.Content.Headers.TryAddWithoutValidation("Content-Type", wwwParam != null ? "application/x-www-form-urlencoded" : "application/json");
        }
        Dictionary<string, string> allHeaders = new Dictionary<string, string>();
        if (wwwParam != null)
        {
            foreach (KeyValuePair<string, string> kp in wwwParam.headers)
            {
                allHeaders[kp.Key] = kp.Value;
            }
        }
        if (headers != null)
        {
            foreach (KeyValuePair<string, string> kp in headers)
            {
                allHeaders[kp.Key] = kp.Value;
            }
        }
        foreach (KeyValuePair<string, string> kp in allHeaders)
        {
            if (request.Content != null && kp.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
            {
                request.Content.Headers.Remove(kp.Key);
                request.Content.Headers.TryAddWithoutValidation(kp.Key, kp.Value);
            }
            else
            {
                request.Headers.TryAddWithoutValidation(kp.Key, kp.Value);
            }
        }
        using (HttpResponseMessage response = await m_HttpClient.SendAsync(request).ConfigureAwait(false))
        {
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }
    }

    #endregion
}
