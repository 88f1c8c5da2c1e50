/*
 * Runs an in-game resource repair pass whenever a filehead.bin is present. It compares that list
 * with the locally saved file structure, downloads the missing files from the CDN, unpacks the 7z
 * ones, and checks each downloaded file against its expected MD5. The stages chain through
 * callbacks: checkGameInnerUpdate builds the queues and beginLoad gates on network type.
 * loadComplete then leads to beginDecompress or beginVerifyAsset, and calculateMd5Complete either
 * starts another download round or calls updateFinish. Every stage mutates the single curState in
 * place and broadcasts it through StateChangeEvent. Sizes in curState are in MB, while loader
 * sizes are in bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Hotfix.Core;

public class HotfixUpdateManager : Manager<HotfixUpdateManager>
{
    /// <summary>
    /// Optional prompt hook that receives the message and a callback taking the user's yes/no
    /// answer; when it is null, showAllowLoadTipBox falls back to the NotifyManager confirm box.
    /// </summary>
    public Action<string,Action<bool>> onMessageBoxFunc;
    private const string DownLoadingTip = "已下载{0}MB/{1}MB";
    private const string GameLoadDownStatusFileError = "结构文件:{0}不存在，无法更新...";
    private const string PauseDownLoadTip = "暂停下载";
    private const string PauseDecompressTip = "暂停解压";
    private const string PauseVerifyTip = "暂停校验";
    private const string DownLoadFailTip = "文件下载失败";
    private const string DownLoadSizeTip = "更新文件总计{0}MB,你目前正在使用移动网络，是否继续更新？";
    private const string NoNetWorkTip = "没有网络!";
    private const string DecompressingTip = "正在解压资源，请稍等...";
    private const string VerifingTip = "正在校验资源完整性...";
    private const int THREAD_COUNT = 1;
    private const int LIMIT_LEVEL = 0;

    /// <summary>
    /// Every entry read from filehead.bin, keyed by relative path. updateFinish writes it back as
    /// the new local structure, so it must stay alive until then.
    /// </summary>
    private Dictionary<string, FileHead> dicServerAllFileHead;

    /// <summary>
    /// Only the entries that are absent from the local structure and have a non-zero size; these
    /// are the files that get downloaded and later hashed.
    /// </summary>
    private Dictionary<string, FileHead> dicServerInnerFileHead;
    

    /// <summary>
    /// List handed to DownLoadTask. On the first round it also holds entries flagged haveLoaded; on
    /// a retry round it is replaced with just the bad files.
    /// </summary>
    private List<LoadFileInfo> innerLoadFiles;
    /// <summary>
    /// Pending files by relative path, read by IsWaitLoad. Entries are added by the first scan and
    /// again by every failed MD5 check.
    /// </summary>
    private Dictionary<string, LoadFileInfo> dicWaitLoadFiles;
    //分7z还是普通文件
    private List<MetaFile> listDecompre7Z;
    private string cdnURL;

    private DownLoadTask assetLoader;

    private SevenZipDecompressTask decompressTask;
    private List<IThreadTaskItem> listMd5fileinfos;
    private ThreadTask md5CalculateTask;

    public MEvent<HotfixUpdateState> StateChangeEvent { get; private set; }

    public HotfixUpdateState curState { get; private set; }
    private string pathLocalFileHead = FileUtil.AssetPath + "filehead.bin";
    private string pathLocalStruct = FileUtil.AssetPath + "filestructure.bin";

    /// <summary>
    /// Seconds since the last speed sample. It starts at 1 so that the first progress callback
    /// samples the speed at once.
    /// </summary>
    private float LoadSpeedDeltaTime = 1;
    private ushort serverFileHeadFmtv;

    /// <summary>
    /// Loader byte count at the last speed sample, used as the baseline for LoadSpeed.
    /// </summary>
    private long curLoadedSize;

    /// <summary>
    /// Number of download rounds started; calculateMd5Complete allows another round only while this
    /// is below 3.
    /// </summary>
    private int curLoadTimes;

    protected override void OnInit()
    {
        base.OnInit();
        curState=new HotfixUpdateState();
        StateChangeEvent = MEvent<HotfixUpdateState>.Create();
        curLoadTimes = 0;
        // The whole scan runs synchronously here, so StateChangeEvent must already exist before it
        // can dispatch.
        checkGameInnerUpdate();


    }

  
       
    

    //游戏内更新是否资源缺失的方式(发现缺失后再更新)
    private void checkGameInnerUpdate()
    {
        // No filehead.bin means nothing is pending. calculateMd5Complete deletes this file once
        // verification passes, so a finished update returns here on the next launch.
        if (!File.Exists(FileUtil.AssetPath + "filehead.bin"))
        {
            Debug.Log("客户端资源已是完整状态~！");
            return;
        }
        // Without the local structure there is nothing to compare against, so the pass stops after
        // logging.
        if (!File.Exists(pathLocalStruct))
        {
            Debug.LogError(string.Format(GameLoadDownStatusFileError ,pathLocalStruct));
            return;
        }
        cdnURL = GameSetting.Instance.CDNUrl;
        Log.Debug("The inner CdnUrl:" + cdnURL);
        var dicLocalStruct = FileUtil.ReadFileStructure(File.ReadAllBytes(pathLocalStruct), out ushort curFileHeadFmt);

        var headBuffer = File.ReadAllBytes(pathLocalFileHead);
        // serverFileHeadFmtv is filled here and passed again when updateFinish rewrites the
        // structure file.
        dicServerAllFileHead = FileUtil.ReadFileHead(headBuffer, ref serverFileHeadFmtv);

        dicServerInnerFileHead = new Dictionary<string, FileHead>();

        innerLoadFiles = new List<LoadFileInfo>();
        listDecompre7Z = new List<MetaFile>();
        dicWaitLoadFiles = new Dictionary<string, LoadFileInfo>();

        curState.CurProgress = 0;
        curState.TotalUpdateFileSize = 0;
        curState.TotalWaitUpdateFileSize = 0;
        curState.CurFinishFileSize = 0;
        foreach (var keyValuePair in dicServerAllFileHead)
        {
            var value = keyValuePair.Value;
            // Files already recorded locally only take over the local structure type; they are
            // neither downloaded nor verified.
            if (dicLocalStruct.TryGetValue(keyValuePair.Key, out var localHead))
            {
                value.StructureType = localHead.StructureType;
            }
            else
            {
                var filepath = FileUtil.AssetPath + keyValuePair.Key;
                // Zero-size entries are written as empty files and skip every later stage.
                if (value.fileSize == 0)
                {
                    FileUtil.SaveFile(filepath, null);
                    continue;
                }

                value.StructureType = EFileStructure.File;
                var metafilepath = filepath + ".meta";
                var metaFile = new MetaFile(metafilepath);
                // A file counts as fetched only when its .meta records the expected MD5 and a
                // state of at least MetaFileOk.
                bool haveLoaded = metaFile.fileMd5 == value.md5Code && metaFile.fileState >= EFileState.MetaFileOk;
                if (!haveLoaded)
                {
                    // Otherwise any file already on disk at this path is discarded, and the meta
                    // is reset to the server's MD5, web state and size.
                    if (File.Exists(filepath))
                    {
                        File.Delete(filepath);
                    }

                    metaFile.fileMd5 = value.md5Code;
                    metaFile.webFileState = value.webFileState;
                    metaFile.webFileSize = value.fileSize;
                }

                // 7z entries are queued for decompression whether or not they were already
                // fetched.
                if (metaFile.webFileState == EWebFileState.SevenZipFile)
                {
                    listDecompre7Z.Add(metaFile);
                }

                dicServerInnerFileHead.Add(keyValuePair.Key, value);
                var load = new LoadFileInfo(cdnURL + keyValuePair.Key, filepath, metaFile);
                load.needEncryptUrl = true;
                load.sign = keyValuePair.Key;
                // fileSize is in MB, so 2.5 MB becomes 2621440 bytes.
                load.fileSize = (long)(value.fileSize * 1048576.0);
                load.maxTryLoadTimes = 5;
                load.haveLoaded = haveLoaded;
                innerLoadFiles.Add(load);
                if (!load.haveLoaded)
                {
                    // Only unfetched files add to the waiting total, while TotalUpdateFileSize
                    // below counts every pending file.
                    curState.TotalWaitUpdateFileSize += value.fileSize;
                    dicWaitLoadFiles[keyValuePair.Key] = load;
                }

                curState.TotalUpdateFileSize += value.fileSize;
            }
        }

        curLoadedSize = 0;
        // Downloading comes first when anything is waiting; decompression and verification then
        // follow from loadComplete.
        if (dicWaitLoadFiles.Count > 0)
        {
            ResourceManager.Instance.HaveAssetMissing = true;
            assetLoader = new DownLoadTask(innerLoadFiles, loadComplete, loadProgress, THREAD_COUNT, LIMIT_LEVEL);
            beginLoad();
        }
        else
        { if (listDecompre7Z.Count > 0)
            {
                ResourceManager.Instance.HaveAssetMissing = true;
                beginDecompress();
            }
            else//没有要下载的文件，但是也没有要解压的，就完成了更新
            {
                // Reached when filehead.bin exists but every entry is either already local or
                // empty; filehead.bin stays on disk in this branch.
                Debug.Log("提示有内部更新文件，但并未找到需要更新的文件(这种情况本不应该存在！)");
                ResourceManager.Instance.HaveAssetMissing = false;
                curState.State = EInnerUpdateState.Complete;
                curState.CurMsg = "已是最新！";
                StateChangeEvent.Dispatch(curState);
            }
        }
    }

    private void beginLoad()
    {
        cdnURL = GameSetting.Instance.CDNUrl;
        curState.State = EInnerUpdateState.WaitDownLoad;
        // LAN or Wi-Fi starts at once and mobile data asks the user first. With no network only
        // the message is sent, and State stays WaitDownLoad so ResumeLoad can try again.
        var result = Application.internetReachability;
        if (result == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            beginLoadAssets();
        }
        else if (result == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            // Formats the waiting size with two decimals, so 12.3 shows as 12.30.
            string MB = curState.TotalWaitUpdateFileSize.ToString("0.00");
            curState.CurMsg = string.Format(DownLoadSizeTip, MB);
            showAllowLoadTipBox(curState.CurMsg);
        }
        else
        {
            curState.CurMsg = NoNetWorkTip;
            StateChangeEvent.Dispatch(curState);
        }
    }

    public void SetLoadSpeedDownLevel(int level)
    {
        // Has no effect when no download task exists.
        assetLoader?.SetSpeedLevel(level);
    }

    public void PauseLoad()
    {
        // The call is ignored in any state other than DownLoading.
        if (curState.State == EInnerUpdateState.DownLoading)
        {
            curState.State = EInnerUpdateState.PauseDownLoading;
            curState.CurMsg = PauseDownLoadTip;
            assetLoader?.Pause();
            StateChangeEvent.Dispatch(curState);
        }
    }

    public void ResumeLoad()
    {
        // From WaitDownLoad the network check runs again; from a pause the existing task is
        // resumed.
        if (curState.State == EInnerUpdateState.WaitDownLoad)
        {
            beginLoad();
        }
        else if (curState.State == EInnerUpdateState.PauseDownLoading)
        {
            curState.State = EInnerUpdateState.DownLoading;
            curState.CurMsg = "";
            assetLoader?.Resume();
            StateChangeEvent.Dispatch(curState);
        }
    }


    public bool IsWaitLoad(string fileRelativePath)
    {
        // True only while assets are flagged missing and the path is queued but not flagged
        // loaded; the null check covers the state left after clear.
        return ResourceManager.Instance.HaveAssetMissing && dicWaitLoadFiles != null
                                                         && dicWaitLoadFiles.TryGetValue(fileRelativePath, out var load)
                                                         && !load.haveLoaded;
    }

    private void showAllowLoadTipBox(string tip)
    {
        if (onMessageBoxFunc != null)
        {
            // The hook takes precedence; the built-in box is used only when no hook is set.
            onMessageBoxFunc(tip, allowDownResult);
            return;
        }

        Manager<NotifyManager>.Instance.ShowMessageBox(tip, null, onBoxOk, null, null, MessageBoxType.Confirm, onBoxCancel);
    }

    private void allowDownResult(bool Bl)
    {
        if (Bl)
        {
            onBoxOk();    
        }
        else
        {
            onBoxCancel();
        }
        
    }
    

    private void onBoxOk()
    {
        beginLoadAssets();
    }

    private void onBoxCancel()
    {
        // Declining leaves the manager at WaitDownLoad, so a later ResumeLoad runs beginLoad
        // again.
        curState.State = EInnerUpdateState.WaitDownLoad;
        curState.CurMsg = PauseDownLoadTip;
        StateChangeEvent.Dispatch(curState);
    }


    private void beginLoadAssets()
    {
        curState.State =  EInnerUpdateState.DownLoading;
        StateChangeEvent.Dispatch(curState);
        LoadSpeedDeltaTime = 1;
        curLoadedSize = 0;
        // Counted once per round, including the retry rounds started from calculateMd5Complete.
        curLoadTimes++;
        // assetLoader must already exist, built either by checkGameInnerUpdate or by the retry
        // path.
        assetLoader.Start();
    }

    private void loadComplete(DownLoadTask task)
    {
        // The state is read before Dispose; the task is then released so that clear finds nothing
        // left to dispose.
        EDownLoadState taskState = task.State;
        assetLoader.Dispose();
        assetLoader = null;
        if (taskState == EDownLoadState.Error)
        {
            curState.State = EInnerUpdateState.Exception;
            curState.CurMsg = DownLoadFailTip;
            StateChangeEvent.Dispatch(curState);
        }
        else
        {
            // On success, decompression runs first when any 7z file is queued, and verification
            // always follows.
            if (listDecompre7Z.Count > 0)
            {
                beginDecompress();
            }
            else
            {
                beginVerifyAsset();
            }
        }
    }

    private void loadProgress(float progress)
    {
        curState.CurProgress = progress;
        // Loaded bytes are converted to MB for display. On the first round the total shown beside
        // them also counts files that were already fetched.
        curState.CurFinishFileSize = (float)(assetLoader.TotalLoadedSize / 1048576.0);
        curState.CurMsg = string.Format(DownLoadingTip, curState.CurFinishFileSize.ToString("0.00"),
            curState.TotalUpdateFileSize.ToString("0.00"));
        LoadSpeedDeltaTime += Timer.deltaTime;
        // After more than a second has built up, LoadSpeed becomes the bytes loaded since the last
        // sample. For example, 3 MB over 1.2 s gives 3145728.
        if (LoadSpeedDeltaTime > 1)
        {
            curState.LoadSpeed = assetLoader.TotalLoadedSize - curLoadedSize;
            curLoadedSize = assetLoader.TotalLoadedSize;
            LoadSpeedDeltaTime = 0;
        }
        StateChangeEvent.Dispatch(curState);
    }


    private async void beginDecompress()
    {
        curState.State = EInnerUpdateState.Decompressing;
        curState.CurMsg = DecompressingTip;
        curState.CurProgress = 0;
        curState.LoadSpeed = 0;
        curState.CurFinishFileSize = 0;
        // The size fields are reset because this stage reports its own total, summed from the
        // archive items below.
        curState.TotalUpdateFileSize = 0;


        List<SeventZipDecompressItem> listTaskItem = new List<SeventZipDecompressItem>(listDecompre7Z.Count);
        int len = listDecompre7Z.Count;
        for (int i = 0; i < len; i++)
        {
            SeventZipDecompressItem item = new SeventZipDecompressItem(listDecompre7Z[i]);
            curState.TotalUpdateFileSize += item.totalFileSize;
            listTaskItem.Add(item);
        }

        curState.TotalWaitUpdateFileSize = curState.TotalUpdateFileSize;

        StateChangeEvent.Dispatch(curState);
        // Three frames pass after the Decompressing state is dispatched before the task is
        // created.
        await AsyncDelay.WaitFrames(3);
        decompressTask = new SevenZipDecompressTask(listTaskItem, 6);
        decompressTask.Start(decompressProgress, decompressComplete);
    }


    private void decompressProgress(float progress)
    {
        curState.CurProgress = progress;
        StateChangeEvent.Dispatch(curState);
    }

    private void decompressComplete()
    {
        decompressTask.Dispose();
        decompressTask = null;

        // Forces full progress before verification resets it to 0.
        curState.CurProgress = 1;
        StateChangeEvent.Dispatch(curState);

        beginVerifyAsset();
    }

    //==================校验MD5码================
    private async void beginVerifyAsset()
    {
        curState.State = EInnerUpdateState.AssetVerifing;
        curState.CurMsg = VerifingTip;
        curState.CurProgress = 0;
        curState.LoadSpeed = 0;
        curState.CurFinishFileSize = 0;
        curState.TotalUpdateFileSize = 0;

        listMd5fileinfos = new List<IThreadTaskItem>(dicServerInnerFileHead.Count);
        foreach (var keyValuePair in dicServerInnerFileHead)
        {
            var value = keyValuePair.Value;
            // Only non-empty entries with File structure are hashed; each item compares the file's
            // computed MD5 with the head's md5Code.
            if (value.fileSize != 0 && value.StructureType == EFileStructure.File)
            {
                CalculateMd5FileInfo cal =
                    new CalculateMd5FileInfo(FileUtil.AssetPath + keyValuePair.Key, keyValuePair.Key,
                        value.md5Code);
                listMd5fileinfos.Add(cal);
            }
        }

        StateChangeEvent.Dispatch(curState);
        await AsyncDelay.WaitFrames(3);
        md5CalculateTask = new ThreadTask(listMd5fileinfos, calculateM5dProgress, calculateMd5Complete, 6);
        md5CalculateTask.Start();
    }

    private void calculateM5dProgress(float progress)
    {
        curState.CurProgress = progress;
        StateChangeEvent.Dispatch(curState);
    }

    private void calculateMd5Complete()
    {
        // The task is destroyed, but its items stay in listMd5fileinfos for the scan below.
        md5CalculateTask.Destroy();
        md5CalculateTask = null;
        
        
        List<LoadFileInfo> listMetaError = new List<LoadFileInfo>();
        // Restarted empty so that a retry round decompresses only the 7z files that failed.
        listDecompre7Z = new List<MetaFile>();
        List<string> listDel = new List<string>();
        float totalSize = 0;
        int len = listMd5fileinfos.Count;
        for (int i = 0; i < len; i++)
        {
            var item = listMd5fileinfos[i] as CalculateMd5FileInfo;
            if (item.correctMd5 != item.md5Code)//这个结果是根据fileheadmd5得出的，而不是meta里的和head里的两两对比得出的
            {
                // A bad file loses its meta and its content and gets a fresh meta from the head.
                // It is then queued for download, and its size in MB is added to totalSize.
                if (dicServerInnerFileHead.TryGetValue(item.releativeFilePath, out var head))
                {
                    head.StructureType = EFileStructure.File;
                    var filepath = FileUtil.AssetPath + head.relativeFilePath;
                    Debug.LogError(filepath+"::File is bad,need redownloap~!");
                    var metafilepath = filepath + ".meta";
                    if (File.Exists(metafilepath))
                    {
                        File.Delete(metafilepath);
                    }
                    var metaFile = new MetaFile(metafilepath);
                    metaFile.webFileState = head.webFileState;
                    metaFile.fileMd5 = head.md5Code;
                    metaFile.webFileSize = head.fileSize;
                    
                    if (metaFile.webFileState == EWebFileState.SevenZipFile)
                    {
                        listDecompre7Z.Add(metaFile);
                    }
                    
                    if (File.Exists(filepath))
                    {
                        File.Delete(filepath);
                    }

                    var load = new LoadFileInfo(cdnURL + head.relativeFilePath, filepath, metaFile);
                    load.needEncryptUrl = true;
                    load.fileSize = (long)(head.fileSize * 1048576.0);
                    load.maxTryLoadTimes = 5;
                    listMetaError.Add(load);
                    dicWaitLoadFiles[item.releativeFilePath] = load;
                    totalSize += head.fileSize;
                    
                } 
            }
            else if (listMetaError.Count == 0)
            {
                // Metas of good files are gathered only while no bad file has appeared earlier in
                // the list, and they are deleted only when the whole check passes.
                string metaPathFile = FileUtil.AssetPath + item.releativeFilePath + ".meta";
                if (File.Exists(metaPathFile))
                {
                    listDel.Add(metaPathFile);
                }
            }
        }

        listMd5fileinfos = null;
        if (listMetaError.Count > 0)
        {
            // A normal run arrives here with curLoadTimes at 1, so up to two retry rounds start
            // (2, then 3). After a third failed check the user is asked to restart, and confirming
            // quits the game.
            if (curLoadTimes < 3)
            {
                // The retry list replaces the original one and gets a new DownLoadTask, because
                // loadComplete disposed the previous task.
                innerLoadFiles = listMetaError;
                Log.Debug($"innerloader::需要内部更新的文件数为:{innerLoadFiles.Count}");
                curState.State = EInnerUpdateState.WaitDownLoad;
                curState.LoadSpeed = 0;
                curState.CurFinishFileSize = 0;
                curState.TotalUpdateFileSize = totalSize;
                curState.TotalWaitUpdateFileSize = totalSize;
                assetLoader = new DownLoadTask(innerLoadFiles, loadComplete, loadProgress, THREAD_COUNT, LIMIT_LEVEL);
                beginLoadAssets();
            }
            else
            {
                for (int i = 0; i < listMetaError.Count; i++)
                {
                    Log.Error(listMetaError[i].url + " 无法更到最新！");
                }
                
                GameSeerUIManager.ShowMessageBox("无法下载到正确的资源文件，请重启后尝试修复！", GameManager.Quit, null, "确定", "取消", "温馨提示", false);
            }
        }
        else
        {
            listMd5fileinfos = null;
            for (int i = 0; i < listDel.Count; i++)
            {
                File.Delete(listDel[i]);
            }

            listDel = null;

            // Removing filehead.bin marks the update as done, so checkGameInnerUpdate exits early
            // from now on.
            string localHeadPath = FileUtil.AssetPath + "filehead.bin";
            if (File.Exists(localHeadPath))
            {
                File.Delete(localHeadPath);
            }
            updateFinish();
        }
    }


    //一切结束，保存文件结构
    private void updateFinish()
    {
        // Must run before clear, which nulls dicServerAllFileHead. Every server entry, with the
        // StructureType set during the scan, becomes the new local structure.
        FileUtil.WriteFileStructure(dicServerAllFileHead, pathLocalStruct, serverFileHeadFmtv);
        ResourceManager.Instance.HaveAssetMissing = false;
        clear();
        curState.State =  EInnerUpdateState.Complete;
        curState.CurMsg = "更新完成！";
        curState.CurProgress = 1;
        curState.LoadSpeed = 0;
        StateChangeEvent.Dispatch(curState);
    }

    private void clear()
    {
        // Each task is disposed only if it is still held; stages that finished normally have
        // already released theirs.
        if (assetLoader != null)
        {
            assetLoader.Dispose();
            assetLoader = null;
        }

        if (decompressTask != null)
        {
            decompressTask.Dispose();
          
            decompressTask = null;
        }

        if (md5CalculateTask != null)
        {
            md5CalculateTask.Destroy();

            md5CalculateTask = null;
        }

        dicServerAllFileHead = null;
        dicServerInnerFileHead = null;
        innerLoadFiles = null;
        dicWaitLoadFiles = null;
        listDecompre7Z = null;
        listMd5fileinfos = null;
    }


    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        // The event is torn down before clear runs, and curState is dropped last.
        StateChangeEvent.Destroy();
        StateChangeEvent = null;
        clear();
        curState = null;
    }
}
