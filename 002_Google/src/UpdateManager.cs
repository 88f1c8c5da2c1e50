/*
 * Runs the startup resource-update sequence as a lazily created singleton, moving from step to
 * step through asynchronous callbacks, with the fields below carrying data between them.
 * CheckUpdate first lets a NormalDecompress master package copy its streaming-asset files into the
 * asset path. It then fetches the server version file: a package or software version mismatch
 * leads to the install-software flow, and an equal asset version finishes at once. Otherwise it
 * diffs the local file structure against the server file head by MD5 and downloads the changed
 * files, then unpacks the 7z ones and verifies MD5s on worker threads, re-downloading for up to
 * three rounds. Finally it writes the new structure, version and file-head files and calls the
 * completion callback with true; failures show a message box instead.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

/// <summary>
/// 更新管理器.
/// </summary>
class UpdateManager
{
	/// <summary>
	/// Backing field for Instance; it stays null until the first access creates the object.
	/// </summary>
	static UpdateManager mInstance = null;
	/// <summary>
	/// 资源更新提示字符串.
	/// </summary>
	/// 
	string updateAssetTip = "正在更新资源{0}MB/{1}MB";
	/// <summary>
	/// 更新结束事件.
	/// </summary>
	System.Action<bool> completeCallBack;
	/// <summary>
	/// 是否已检测更新.
	/// </summary>
	bool isChecked = false;
	/// <summary>
	/// Cdn的URL.
	/// </summary>
	string cdnURL;

	/// <summary>
	/// ab版本文件名.
	/// </summary>
	string versionName = "version.bin";
	/// <summary>
	/// These names are joined to cdnURL for downloads and to FileUtil.AssetPath for the local
	/// copies.
	/// </summary>
	string fileHeadName = "filehead.bin";
	string fileStructureName = "filestructure.bin";
	/// <summary>
	/// 母包的资源版本.
	/// </summary>
	AssetVersion masterAsVersion;
	/// <summary>
	/// 服务器的资源版本.
	/// </summary>
	AssetVersion serverAsVersion;
	/// <summary>
	/// 本地的资源版本.
	/// </summary>
	AssetVersion localAsVersion;
	/// <summary>
	/// 服务器的文件文件头.
	/// </summary>
	Dictionary<string, FileHead> dicServerAllFileHead;
	/// <summary>
	/// Server entries that are kept for startup loading, built in compareFileHead. It is the set
	/// verifyAssets hashes and the set updateFinish writes as the new local file structure.
	/// </summary>
	Dictionary<string, FileHead> dicServerOutterFileHead;
	/// <summary>
	/// Filled by ReadFileHead through ref, and reused as the format version when the structure and
	/// file-head files are written.
	/// </summary>
	ushort serverBinFormatVersion;
	/// <summary>
	/// 本地的文件结构.
	/// </summary>
	Dictionary<string, FileHead> dicLocalFileStructure;
	/// <summary>
	/// 资源加载对象.
	/// </summary>
	DownLoadTask assetLoader;
	/// <summary>
	/// 更新进度面板.
	/// </summary>
	UpdateLoadingPanel updatePanel;
	/// <summary>
	/// 需要游戏内下载.
	/// </summary>
	bool needInGameLoad = false;
    /// <summary>
    /// 更新文件总大小.
    /// </summary>
    float totalUpdateFileSize;
	/// <summary>
	/// 当前下载次数.
	/// </summary>
	int curLoadCount = 0;
    /// <summary>
    /// 延迟打开面板Id.
    /// </summary>
    int delayOpenPanelHandle = 0;

    /// <summary>
    /// Md5校验队列.
    /// </summary>
    List<IThreadTaskItem> listMd5fileinfos ;
	/// <summary>
	/// Md5计算类.
	/// </summary>
	ThreadTask md5CalculateTask;
	/// <summary>
	/// 主包文件结构.
	/// </summary>
	Dictionary<string, FileHead> dicMasterFileSturecture;
	/// <summary>
	/// Format version read with the master structure, written back with it once copying ends.
	/// </summary>
	ushort curMasterSturectureFV;
	/// <summary>
	/// 主包文件头.
	/// </summary>
	List<FileHead> listLocalFileStructure;
	/// <summary>
	/// Index walk over listLocalFileStructure; curDecompressIndex starts at -1 so the first
	/// increment in nextDecompress yields 0.
	/// </summary>
	int decompressCount;
	int curDecompressIndex;

	/// <summary>
	/// Meta files of entries whose web state is CompressWith7Z; decompressAssets unpacks these
	/// after downloading.
	/// </summary>
	List<MetaFile> listDecompre7Z;
	SevenZipDecompressTask decompressTask;

	public static UpdateManager Instance
	{
		// Created on first access without locking.
		get { return mInstance == null ? (mInstance = new UpdateManager()) : mInstance; }
	}

	string installUrl;
	/// <summary>
	/// curTryRequestCount rises with each install-size request and is compared with
	/// maxTryRequestCount to decide whether beginLoadInstallFile runs again.
	/// </summary>
	int maxTryRequestCount = 0;
	int curTryRequestCount = 0;
	/// <summary>
	/// Install size text shown in the download tip; it stays "0.00" until the task reports a total
	/// size of 10 or more.
	/// </summary>
	string installSizeStr = "0.00";

	/// <summary>
	/// Target of the install package, set in beginLoadInstallFile and read by loadInstallFile and
	/// onInstallFileLoadComplete.
	/// </summary>
	string savePath;

	DownLoadTask installDownLoadTask;

	/// <summary>
	/// Private, so Instance is the only way to get the object.
	/// </summary>
	UpdateManager()
	{

	}

	/// <summary>
	/// 检测更新.
	/// </summary>
	public void CheckUpdate(System.Action<bool> callBack)
	{
		// Later calls return here without storing their callback, so only the first caller is ever
		// notified.
		if (this.isChecked)
		{
			return;
		}
		isChecked = true;
		// Read once; every CDN request below is built on this prefix.
		cdnURL = GameSetting.Instance.CDNUrl;

		this.completeCallBack = callBack;

		checkMasterCompress();
	}

	void checkMasterCompress()
	{
		// Without soft info no step can run, so the player is told to reinstall and the game
		// quits.
		if (GameManager.softInfo!=null)
		{
			if (GameManager.softInfo.masterType == EMasterPackageType.NormalDecompress)
			{
				// The structure file in the asset path is written only at the end of
				// nextDecompress, so its presence means the copy already finished on an earlier
				// launch.
				if (!File.Exists(FileUtil.AssetPath + fileStructureName))
				{
					// The partial config is read before the master structure; when it cannot be
					// read, only a log line is written and the copy still goes ahead.
					FileUtil.LoadTextFromStreamAssets("partialconfig.bin", onPartial);
					return;
				}
			}
			checkVersion();
		}
		else
		{
			GameSeerUIManager.ShowMessageBox("本地文件损坏，请重新安装游戏！", GameManager.Quit);
		}
	}

	void onPartial(bool bl, string text)
	{
		if (bl)
		{
			SDKManager.SubChannelFlag = text;
			Debug.Log("SubChannelFlag::" + text);
			// The flag text is stored under DataPath, not AssetPath.
			File.WriteAllText(FileUtil.DataPath+ "partialconfig.bin", text);
		}
		else
		{
			Debug.Log("SubChannelFlag::NULL");
		}

		FileUtil.LoadBytesFromStreamAssets(fileStructureName, onMasterFileSturecture);
	}

	void onMasterFileSturecture(bool bl, byte[] bytes)
	{
		if (bl)
		{
			Log.Debug("On get master file structure from streaming~!");
			ushort fv;
			// The format version comes back through out and is kept so the structure can be
			// written back unchanged.
			dicMasterFileSturecture = FileUtil.ReadFileStructure(bytes,out fv);
			curMasterSturectureFV = fv;
			// An empty master structure has nothing to copy, so the flow goes straight to the
			// version check.
			if (dicMasterFileSturecture.Count > 0)
			{
				// Copied into a list so the copy can advance by index across asynchronous load
				// callbacks.
				listLocalFileStructure = new List<FileHead>(dicMasterFileSturecture.Count);
				foreach (KeyValuePair<string, FileHead> kp in dicMasterFileSturecture)
				{
					listLocalFileStructure.Add(kp.Value);
				}
				decompressCount = listLocalFileStructure.Count;
				curDecompressIndex = -1;

				updatePanel = GameSeerUIManager.OpenUpdateLoadingPanel();
				updatePanel.ShowProgress();
				updatePanel.SetTip("首次运行解压文件,解压不消耗流量！");
				updatePanel.SetProgress(0);

				// Starts the chain; each step starts the next, either directly or from
				// onGetFileFromStreaming.
				nextDecompress();
			}
			else
			{
				dicMasterFileSturecture = null;
				checkVersion();
			}
		}
		else
		{
			GameSeerUIManager.ShowMessageBox("本地文件已损坏，请重新安装游戏！", GameManager.Quit);
		}
	}

	/// <summary>
	/// Advances one entry per call. Entries that need no copy call this method again synchronously,
	/// so a run of such entries nests that many calls. After the last entry it writes the structure
	/// file and moves on to checkVersion.
	/// </summary>
	void nextDecompress()
	{
		curDecompressIndex++;

		if (curDecompressIndex < decompressCount)
		{
			FileHead fh = listLocalFileStructure[curDecompressIndex];
			// Only entries still marked InStreamingPath are copied; all others only move the
			// progress bar.
			if (fh.StructureType == EFileStructure.InStreamingPath)
			{
				// A file already in the asset path is marked InAssetPath and is not read again.
				if (File.Exists(FileUtil.AssetPath+ fh.relativeFilePath))
				{
					fh.StructureType = EFileStructure.InAssetPath;
					// For example, with 20 entries, index 5 shows 5/20 = 0.25.
					updatePanel.SetProgress(curDecompressIndex*1.0f/decompressCount);
					nextDecompress();
				}
				else
				{
					FileUtil.LoadBytesFromStreamAssets(fh.relativeFilePath, onGetFileFromStreaming);
				}
			}
			else
			{
				updatePanel.SetProgress(curDecompressIndex* 1.0f / decompressCount);
				nextDecompress();
			}
		}else
		{
			if (listLocalFileStructure != null)
			{
				listLocalFileStructure = null;
			}

			updatePanel.SetProgress(1);

			// Written with the updated StructureType values; this file is what makes
			// checkMasterCompress skip copying next time.
			FileUtil.WriteFileStructure(dicMasterFileSturecture, FileUtil.AssetPath + fileStructureName,curMasterSturectureFV);

			dicMasterFileSturecture = null;

			checkVersion();
		}
	}

	/// <summary>
	/// Finds its entry through curDecompressIndex, which holds because only one streaming load is
	/// pending at a time.
	/// </summary>
	void onGetFileFromStreaming(bool bl, byte[] bytes)
	{
		FileHead fh = listLocalFileStructure[curDecompressIndex];
		if (bl)
		{
			updatePanel.SetProgress(curDecompressIndex * 1.0f / decompressCount);

			fh.StructureType = EFileStructure.InAssetPath;

			string savePath = FileUtil.AssetPath + fh.relativeFilePath;
			string folder = FileUtil.GetParentDirectory(savePath);
			// Nested relative paths need their parent folders created before WriteAllBytes.
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllBytes(savePath, bytes);

			nextDecompress();
		}
		else
		{
			GameSeerUIManager.ShowMessageBox(fh.relativeFilePath + "无法解压，请重启后再试！", GameManager.Quit);
		}
	}


	void checkVersion()
	{
		masterAsVersion = GameManager.softInfo;

		// The name is relative, so File.Exists and File.Delete resolve it against the process
		// working directory.
		string clearFile = string.Format("{0}-{1}-{2}.setup", "elravex", SDKManager.CurChanelId.ToString(), masterAsVersion.softwareVersion);
		if (File.Exists(clearFile))
		{
			File.Delete(clearFile);
		}

		Debug.Log(string.Format("Master-PackageId:{0},Master-SoftwareVersion:{1},Master-AssetVersion:{2}", masterAsVersion.packageId,
			 masterAsVersion.softwareVersion, masterAsVersion.assetVersion));

		// A Full master never contacts the server; the callback runs at once and no update panel
		// is opened.
		if (GameManager.softInfo.masterType == EMasterPackageType.Full)
		{
			GameManager.curAssetVersion = masterAsVersion;
			if (completeCallBack != null)
			{
				System.Action<bool> completeAction = completeCallBack;
				completeCallBack = null;
				completeAction(true);
			}
		}
		else
		{
			FileUtil.WebRequestBytes(FileUtil.GetUrl(cdnURL + versionName, 2),
				 null, null, onGetServerVersion);

			// Any earlier timer is killed so only one delayed panel can be pending; the panel then
			// shows only when the server takes longer than one second.
			if (delayOpenPanelHandle != 0)
			{
				Events.KillInvoke(delayOpenPanelHandle);
			}
			delayOpenPanelHandle = Events.AddTimeInvoke(1.0f, delayOpenUpdatePanel);
		}
	}

	void delayOpenUpdatePanel()
	{
        // Cleared so onGetServerVersion does not try to kill an invoke that has already run.
        this.delayOpenPanelHandle = 0;

        updatePanel = GameSeerUIManager.OpenUpdateLoadingPanel();
		updatePanel.ShowProgress();
		updatePanel.SetTip("正在连接更新服...");
	}

	void onGetServerVersion(bool bl, byte[] bytes)
	{
		// A reply within one second cancels the panel timer, so fast checks never show the panel.
		if (delayOpenPanelHandle != 0)
		{
			Events.KillInvoke(delayOpenPanelHandle);
            delayOpenPanelHandle = 0;
        }

		if (bl)
		{
			Log.Debug("On get server version file~!");
			serverAsVersion = new AssetVersion(bytes);
			Debug.Log(string.Format("ServerPackageId:{0},ServerSoftwareVersion:{1},ServerAssetVersion:{2}", serverAsVersion.packageId,
 serverAsVersion.softwareVersion, serverAsVersion.assetVersion));

			// Assets cannot bridge a different package or software version, so the player is sent
			// to the install flow.
			if (masterAsVersion.packageId != serverAsVersion.packageId || masterAsVersion.softwareVersion != serverAsVersion.softwareVersion)
			{
                GameSeerUIManager.ShowMessageBox("客户端已太旧，请重新安装最新版游戏！", loadInstallSoftware);
                return;
			}

            string localVersionPath = FileUtil.AssetPath + versionName;

            if (File.Exists(localVersionPath))
			{
                Log.Debug("Load local version from asset path~!");

                localAsVersion = new AssetVersion(localVersionPath);
				Debug.Log(string.Format("LocalAsset-PackageId:{0},LocalAsset-SoftwareVersion:{1},LocalAsset-AssetVersion:{2}", localAsVersion.packageId,
localAsVersion.softwareVersion, localAsVersion.assetVersion));
				// A local version file counts only when its package and software version match the
				// master; otherwise the master's version stands.
				if (localAsVersion.packageId == masterAsVersion.packageId && localAsVersion.softwareVersion == masterAsVersion.softwareVersion)
				{
					GameManager.curAssetVersion = localAsVersion;
				}
				else
				{
					GameManager.curAssetVersion = masterAsVersion;
				}
			}
			else
			{
				GameManager.curAssetVersion = masterAsVersion;
			}

			// GameManager.curAssetVersion is set on every branch above, and compareVersion reads
			// it.
			compareVersion();
		}
		else
		{
			GameSeerUIManager.ShowMessageBox("无法连接到更新服,请退出重启再试！", GameManager.Quit);
		}
	}

    void loadInstallSoftware()
    {
        FileUtil.WebRequestBytes(FileUtil.GetUrl(cdnURL + "softwebsite.bin", 2),
            null, null, onGetSoftWebsite);
    }

    /// <summary>
    /// The entry is chosen by channel id. Option NULL returns without quitting, Open opens the URL
    /// and quits after 0.5 s, and DownLoad stores the URL, which is then opened below. A failed
    /// request or a missing entry leaves installUrl null, so the game only logs and quits.
    /// </summary>
    void onGetSoftWebsite(bool success, byte[] bytes)
    {
        // Reset so a URL from an earlier reply cannot be opened.
        installUrl = null;

        if (success)
        {
            SoftWebsite sw = SoftWebsite.ReadData(bytes, SDKManager.CurChanelId);
            if (sw != null)
            {
                Debug.Log(string.Format("website option type:{0}", sw.option));
                if (sw.option == ESoftWebsiteOption.NULL)
                {
                    return;
                }
                else if (sw.option == ESoftWebsiteOption.Open)
                {
                    Debug.Log("InstallUrl:" + sw.url);
                    Application.OpenURL(sw.url);

                    Events.AddTimeInvoke(0.5f, GameManager.Quit);

                    return;
                }else if (sw.option==ESoftWebsiteOption.DownLoad)
                {
                    installUrl = sw.url;
                }
            }
        }

        if (string.IsNullOrEmpty(installUrl))
        {
            Debug.Log("Install IOS URL:NULL");
        }
        else
        {
            Debug.Log("Install IOS URL:" + installUrl);
            Application.OpenURL(installUrl);
        }

        Events.AddTimeInvoke(0.5f, GameManager.Quit);
    }

    /// <summary>
    /// Builds the package path under DataPath/install. A package already there is installed at
    /// once; otherwise the folder is cleared and the network type decides between downloading now
    /// and asking first.
    /// </summary>
    void beginLoadInstallFile()
    {
        string downloadFolder = FileUtil.DataPath + "install";
        savePath = string.Format("{0}/{1}-{2}-{3}.apk", downloadFolder, "elravex", SDKManager.CurChanelId.ToString().ToLower(), serverAsVersion.softwareVersion);

        updatePanel = GameSeerUIManager.OpenUpdateLoadingPanel();
        updatePanel.SetLocalAssetVersion(0);
        updatePanel.SetServerAssetVersion(0);

        if (File.Exists(savePath))
        {
            SDKManager.InstallAPK(savePath);
            Events.AddTimeInvoke(0.2f, GameManager.Quit);
        }
        else
        {
            if (Directory.Exists(downloadFolder))
            {
                // Removes any other files in the folder before a fresh download.
                Directory.Delete(downloadFolder,true);
            }

            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    loadInstallFile();
                    break;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    // On a carrier network, this blocking request of up to 5 s reads only
                    // ContentLength to show the size, then aborts. For example, 52428800 bytes /
                    // 1048576 gives "50.00" MB.
                    try
                    {
                        curTryRequestCount++;
                        HttpWebRequest request = WebRequest.Create(FileUtil.GetUrl(installUrl, 2)) as HttpWebRequest;
                        request.Timeout = 5000;
                        HttpWebResponse myHttpWebResponse = request.GetResponse() as HttpWebResponse;
                        long fileSize = myHttpWebResponse.ContentLength;
                        request.Abort();
                        myHttpWebResponse.Close();
                        myHttpWebResponse.Dispose();
                        request = null;
                        float curSizeMB = (float)(fileSize / 1048576.0);
                        string sizeStr = curSizeMB.ToString("0.00");
                        GameSeerUIManager.ShowMessageBox("下载文件总计" + sizeStr + "MB,你目前正在使用移动网络，是否继续下载？", loadInstallFile, GameManager.Quit);
                    }
                    catch (Exception)
                    {
                        // Any exception, such as a timeout, retries only while curTryRequestCount
                        // is below maxTryRequestCount.
                        if (curTryRequestCount < maxTryRequestCount)
                        {
                            beginLoadInstallFile();
                        }
                        else
                        {
                            GameSeerUIManager.ShowMessageBox("无法下载到资源,请退出重启再试！", GameManager.Quit);
                        }
                    }
                    break;
                default:
                    // Confirming this box runs the whole check again.
                    GameSeerUIManager.ShowMessageBox("没有检测到可用网络，请开启网络连接后再试！", beginLoadInstallFile);
                    break;
            }
        }
    }

   
    /// <summary>
    /// Relies on updatePanel having been opened in beginLoadInstallFile; the download is tried up
    /// to 5 times.
    /// </summary>
    void loadInstallFile()
    {
        LoadFileInfo installLoadFileInfo = new LoadFileInfo(installUrl, savePath);
        installLoadFileInfo.needEncryptUrl = true;
        installLoadFileInfo.maxTryLoadTimes = 5;

        updatePanel.ShowProgress();
        updatePanel.SetProgress(0);

        installDownLoadTask = new DownLoadTask(installLoadFileInfo, onInstallFileLoadComplete, onInstallFileProgress, 1);
        installDownLoadTask.Start();
    }

    /// <summary>
    /// Both branches dispose the task. A failure quits; a success installs the package and quits
    /// 0.3 s later.
    /// </summary>
    void onInstallFileLoadComplete(DownLoadTask downLoadTask)
    {
        if (downLoadTask.State == EDownLoadState.Exception)
        {
            //网络或文件被破坏
            installDownLoadTask.Dispose();
            installDownLoadTask = null;
            GameSeerUIManager.ShowMessageBox("资源下载失败，请重启后再试！", GameManager.Quit);
            return;
        }
        else
        {
            installDownLoadTask.Dispose();
            installDownLoadTask = null;
            Debug.Log("Install file load complete~!");
            updatePanel.HideProgress();
            SDKManager.InstallAPK(savePath);
            Events.AddTimeInvoke(0.3f, GameManager.Quit);
        }
    }

    void onInstallFileProgress(float progress)
    {
        //刷新一次文件大小
        if (installDownLoadTask.TotalFileSize < 10)
        {
            installDownLoadTask.RefreshTotalSize();
            float curSizeMB = (float)(installDownLoadTask.TotalFileSize / 1048576.0);
            installSizeStr = curSizeMB.ToString("0.00");
        }

        updatePanel.SetProgress(progress);

        float loadSizeMB = (float)(installDownLoadTask.TotalLoadedSize / 1048576.0);
        updatePanel.SetTip(string.Format("正在下载安装文件{0}MB/{1}MB", loadSizeMB.ToString("0.00"), installSizeStr));
    }

    /// <summary>
    /// 比较资源版本.
    /// </summary>
    void compareVersion()
	{
		Log.Debug("Compare asset version~!");

		AssetVersion curAsVersion = GameManager.curAssetVersion;
		if (curAsVersion.assetVersion == serverAsVersion.assetVersion)
		{
			GameSeerUIManager.CloseUpdateLoadingPanel();
			if (completeCallBack!=null)
			{
				System.Action<bool> completeAction = completeCallBack;
				completeCallBack = null;
				completeAction(true);
			}
		}
		else
		{
			updatePanel = GameSeerUIManager.OpenUpdateLoadingPanel();
			updatePanel.SetLocalAssetVersion(curAsVersion.assetVersion);
			updatePanel.SetServerAssetVersion(serverAsVersion.assetVersion);

			Log.Debug("Begin to load local file structure ~!");
            string localSructureFile = FileUtil.AssetPath + fileStructureName;
            if (File.Exists(localSructureFile))
			{
                ushort fv;
                // The format version is read here but not kept; the server's is used when writing.
                dicLocalFileStructure = FileUtil.ReadFileStructure(File.ReadAllBytes(localSructureFile),out fv);
                Log.Debug("Request server filehead~!");
                FileUtil.WebRequestBytes(FileUtil.GetUrl(cdnURL + fileHeadName, 2), null,
                    null, onGetServerFileHead);
            }
			else
			{
				Log.Debug("Load local file structure from streaming path~!");
                FileUtil.LoadBytesFromStreamAssets(fileStructureName, onGetLocalFileSturucture);
            }
		}
	}

	void onGetLocalFileSturucture(bool bl, byte[] bytes)
	{
		if (bl)
		{
			Log.Debug("On get local file structure from streaming~!");
            ushort fv;
            dicLocalFileStructure = FileUtil.ReadFileStructure(bytes,out fv);
			loadServerFileHead();
		}
		else
		{
			GameSeerUIManager.ShowMessageBox("本地文件已损坏，请重新安装游戏！", GameManager.Quit);
		}
	}

	void loadServerFileHead()
	{
		Log.Debug("Request server filehead~!");
        FileUtil.WebRequestBytes(FileUtil.GetUrl(cdnURL + fileHeadName, 2), null,
            null, onGetServerFileHead);
    }

	void onGetServerFileHead(bool bl, byte[] bytes)
	{
		if (bl)
		{
			Log.Debug("On get server file header file!");
            dicServerAllFileHead = FileUtil.ReadFileHead(bytes,ref serverBinFormatVersion);

			compareFileHead();
		}
		else
		{
			GameSeerUIManager.ShowMessageBox("无法连接到更新服,请退出重启再试！", GameManager.Quit);
		}
	}

	/// <summary>
	/// Classifies each server entry: unchanged files keep their local location, files that are not
	/// local and have loadType above 0 are left for in-game loading, and the rest are queued for
	/// download. The queue then goes to loading, to decompression alone, or straight to
	/// updateFinish.
	/// </summary>
	void compareFileHead()
	{
		Log.Debug("compare file structure~!");
		List<LoadFileInfo> needLoadFileAry = new List<LoadFileInfo>();

		dicServerOutterFileHead = new Dictionary<string, FileHead>(dicServerAllFileHead.Count);
		listDecompre7Z = new List<MetaFile>();

		foreach (KeyValuePair<string, FileHead> kp in dicServerAllFileHead)
		{
			// Paths that resolve outside the asset folder are skipped and never written or
			// deleted.
			if (!isUnderAssetPath(kp.Key))
			{
				Debug.LogError(kp.Key + "::Invalid file path~!");
				continue;
			}

			bool needUpdate = true;
			FileHead localFh;
			FileHead serverFh = kp.Value;

			if (dicLocalFileStructure.TryGetValue(kp.Key, out localFh))
			{
				//存储于streaming或asset中的资源
				if (serverFh.md5Code == localFh.md5Code)
				{
					needUpdate = false;
					serverFh.StructureType = localFh.StructureType;
				}
			}
			else
			{
				// These entries stay out of dicServerOutterFileHead; needInGameLoad makes
				// updateFinish keep the full file head for later loading.
				if (serverFh.loadType>0)
				{
					needInGameLoad = true;
					continue;
				}
			}
			// Every entry kept for startup gets loadType 0 before it is stored.
			serverFh.loadType = 0;

			dicServerOutterFileHead.Add(kp.Key, serverFh);

			if (needUpdate)
			{
				serverFh.StructureType = EFileStructure.InAssetPath;
				string filePath = FileUtil.AssetPath + kp.Key;
				// Empty files are created directly and never downloaded or hashed.
				if (serverFh.fileSize == 0)
				{
					FileUtil.SaveFile(filePath, null);
				}else
				{
                    MetaFile mf = new MetaFile(filePath + ".meta");
                    // The meta file beside the target records a download's MD5, state and size. If
                    // it has the server MD5 and at least SavedInFolder, the file counts as already
                    // downloaded; otherwise the stale file is deleted and the meta is reset.
                    bool isLoadedTemp = mf.fileMd5 == serverFh.md5Code && mf.fileState >= EFileState.SavedInFolder;
                    if (!isLoadedTemp)
                    {
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                        mf.fileMd5 = serverFh.md5Code;
                        mf.webFileState = serverFh.webFileState;
                        mf.webFileSize = serverFh.fileSize;
                    }

                    // 7z entries are collected even when already downloaded, so an interrupted
                    // unpack still runs.
                    if (mf.webFileState == EWebFileState.CompressWith7Z)
                    {
                        listDecompre7Z.Add(mf);
                    }

                    LoadFileInfo lfi;
                    lfi = new LoadFileInfo(cdnURL + kp.Key, filePath, mf);
                    lfi.needEncryptUrl = true;
                    // The head size is in MB, so it is scaled to bytes; for example, 1.5 gives
                    // 1572864.
                    lfi.fileSize = (long)(kp.Value.fileSize * 1048576.0);
                    lfi.maxTryLoadTimes = 5;
                    lfi.haveLoaded = isLoadedTemp;

                    needLoadFileAry.Add(lfi);
                }
            }
		}

		// Removing before adding keeps the quit handler registered once. curLoadCount restarts
		// because it counts download rounds.
		if (needLoadFileAry.Count > 0)
		{
            curLoadCount = 0;
            Events.ApplicationQuitEvent -= onAppQuit;
            Events.ApplicationQuitEvent += onAppQuit;

            loadAssets(needLoadFileAry);
		}
		else
		{
			// Nothing to download but 7z files pending means earlier downloads still need
			// unpacking.
			if (listDecompre7Z.Count>0)
			{
				decompressAssets(listDecompre7Z);
			}
			else
			{
				updateFinish();
			}
		}
	}

	/// <summary>
	/// 加载资源.
	/// </summary>
	/// <param name="waitLoadFilesAry">Wait load files ary.</param>
	void loadAssets(List<LoadFileInfo> waitLoadFilesAry)
	{
        assetLoader = new DownLoadTask(waitLoadFilesAry, onAssetsLoadCompleted, onLoadProgress, 6);
		// The total is refreshed before checkNet so the carrier-network prompt can show the size.
		assetLoader.RefreshTotalSize();

		checkNet();
	}

	/// <summary>
	/// A LAN connection starts at once, a carrier network asks first with the size in MB, and no
	/// network shows a box whose confirmation checks again.
	/// </summary>
	void checkNet()
	{
		switch (Application.internetReachability)
		{
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				beginLoadAssets();
				break;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
                totalUpdateFileSize = (float)(assetLoader.TotalFileSize / 1048576.0);
                string sizeStr = totalUpdateFileSize.ToString("0.00");
                GameSeerUIManager.ShowMessageBox("更新文件总计"+ sizeStr + "MB,你目前正在使用移动网络，是否继续更新？", beginLoadAssets, GameManager.Quit);
				break;
			default:
				GameSeerUIManager.ShowMessageBox("没有检测到可用网络，请开启网络连接后再试！", checkNet);
				break;
		}
	}

	void beginLoadAssets()
	{
        // Counts download rounds; calculateMd5Complete allows a re-download only while this is
        // below 3.
        curLoadCount++;
 
        updatePanel = GameSeerUIManager.OpenUpdateLoadingPanel();
        updatePanel.ShowProgress();
        // Recomputed here because the LAN path skips the computation in checkNet.
        totalUpdateFileSize = (float)(assetLoader.TotalFileSize / 1048576.0);
        assetLoader.Start();
    }

    void onLoadProgress(float progress)
    {
        updatePanel.SetProgress(progress);
        float loadSizeMB =(float)(assetLoader.TotalLoadedSize / 1048576.0);
        updatePanel.SetTip(string.Format(updateAssetTip, loadSizeMB.ToString("0.00"), totalUpdateFileSize.ToString("0.00")));
    }

    /// <summary>
    /// The loader is disposed either way. An exception quits; otherwise the flow unpacks pending 7z
    /// files or goes straight to verification.
    /// </summary>
    void onAssetsLoadCompleted(DownLoadTask loadTask)
	{
		if (loadTask.State== EDownLoadState.Exception)
		{
			//网络或文件被破坏
			assetLoader.Dispose();
			assetLoader = null;
			GameSeerUIManager.ShowMessageBox("资源更新失败，请重启后再试！", GameManager.Quit);
		}
		else
		{
			assetLoader.Dispose();
			assetLoader = null;
			if (listDecompre7Z.Count>0)
			{
				decompressAssets(listDecompre7Z);
			}
			else
			{
				verifyAssets();
			}
		}
	}

	/// <summary>
	/// Waits three frames so the panel can draw before the work starts, then unpacks all listed
	/// files in one task.
	/// </summary>
	async void decompressAssets(List<MetaFile> listAssets)
	{
		updatePanel = GameSeerUIManager.OpenUpdateLoadingPanel();
		updatePanel.ShowProgress();
		updatePanel.SetProgress(0);
		updatePanel.SetTip("正在解压资源，请稍等...");

		await AsyncDelay.WaitFrames(3);

		List<SeventZipDecompressItem> listDecompressItems = new List<SeventZipDecompressItem>(listAssets.Count);

		for (int i = 0, imax = listAssets.Count; i < imax; ++i)
		{
			SeventZipDecompressItem item = new SeventZipDecompressItem(listAssets[i]);
			listDecompressItems.Add(item);
		}

		decompressTask = new SevenZipDecompressTask(listDecompressItems, 6);
		decompressTask.Start(decompressProgress, decompressComplete);
	}

	void decompressProgress(float progress)
	{
		updatePanel.SetProgress(progress);
	}

	/// <summary>
	/// Verification always follows unpacking.
	/// </summary>
	void decompressComplete()
	{
		decompressTask.Dispose();
		decompressTask = null;

		verifyAssets();
	}

	/// <summary>
	/// Hashes only non-empty files stored in the asset path; files still in streaming assets are
	/// not checked. The three-frame wait lets the tip show first.
	/// </summary>
	async void verifyAssets()
	{
		updatePanel = GameSeerUIManager.OpenUpdateLoadingPanel();
		updatePanel.SetTip("正在校验资源完整性...");

		await AsyncDelay.WaitFrames(3);

		listMd5fileinfos = new List<IThreadTaskItem>(dicServerOutterFileHead.Count);

		foreach (KeyValuePair<string, FileHead> kp in dicServerOutterFileHead)
		{
			if (kp.Value.fileSize == 0)
			{
				continue;
			}
			if (kp.Value.StructureType != EFileStructure.InAssetPath)
			{
				continue;
			}
			CalculateMd5FileInfo cmfi = new CalculateMd5FileInfo(FileUtil.AssetPath + kp.Key, kp.Key, kp.Value.md5Code);
			listMd5fileinfos.Add(cmfi);
		}

		md5CalculateTask = new ThreadTask(listMd5fileinfos, calculateM5dProgress, calculateMd5Complete, 6);
		md5CalculateTask.Start();
	}

	void calculateM5dProgress(float progress)
	{
		updatePanel.SetProgress(progress);
	}

	/// <summary>
	/// A hash mismatch deletes the file and its meta, writes a fresh meta from the server head, and
	/// queues the file for download again. A full match deletes the leftover meta files and
	/// finishes.
	/// </summary>
	void calculateMd5Complete()
	{
		md5CalculateTask.Destroy();
		md5CalculateTask = null;

		updatePanel.SetProgress(1);

		List<LoadFileInfo> listDownLoadFileInfo = new List<LoadFileInfo>();
		// Reset so the next round unpacks only the 7z files that are downloaded again.
		listDecompre7Z = new List<MetaFile>();
		List<string> listClearFile = new List<string>();

		for (int i = 0, imax = listMd5fileinfos.Count; i < imax; ++i)
		{
			CalculateMd5FileInfo fileInfo = (CalculateMd5FileInfo)listMd5fileinfos[i];

			if (fileInfo.correctMd5 != fileInfo.md5Code)
			{
				FileHead fileHead;
				if (dicServerOutterFileHead.TryGetValue(fileInfo.releativeFilePath, out fileHead) && isUnderAssetPath(fileHead.relativeFilePath))
				{
					fileHead.StructureType = EFileStructure.InAssetPath;
					string filePath = FileUtil.AssetPath + fileHead.relativeFilePath;
					Debug.LogError(filePath + "::File is bad,need redownloap~!");

					string fileTempPath = filePath + ".meta";
					if (File.Exists(fileTempPath))
					{
						File.Delete(fileTempPath);
					}

					MetaFile  file = new MetaFile(fileTempPath);
					file.webFileState = fileHead.webFileState;
					file.fileMd5 = fileHead.md5Code;
					file.webFileSize = fileHead.fileSize;

					if (file.webFileState == EWebFileState.CompressWith7Z)
					{
						listDecompre7Z.Add(file);
					}

					if (File.Exists(filePath))
					{
						File.Delete(filePath);
					}
					LoadFileInfo lfi;
					lfi = new LoadFileInfo(cdnURL + fileHead.relativeFilePath, filePath, file);
					lfi.needEncryptUrl = true;
					lfi.fileSize = (long)(fileHead.fileSize * 1048576.0);
					lfi.maxTryLoadTimes = 5;

					listDownLoadFileInfo.Add(lfi);
				}
			}
			else
            {
                // Matching meta files are queued for deletion only until the first mismatch; the
                // queue is used only when no mismatch occurs.
                if (listDownLoadFileInfo.Count == 0)
				{
					string metaFile = FileUtil.AssetPath + fileInfo.releativeFilePath + ".meta";
					if (File.Exists(metaFile))
					{
						listClearFile.Add(metaFile);
					}
				}
			}
		}
		listMd5fileinfos = null;

		if (listDownLoadFileInfo.Count > 0)
		{
			// For example, after the first download round curLoadCount is 1, and a mismatch starts
			// round 2 through loadAssets and checkNet; mismatches after round 3 log each URL and
			// quit.
			if (curLoadCount < 3)
			{
				loadAssets(listDownLoadFileInfo);
			}
			else
			{
				for (int j=0;j< listDownLoadFileInfo.Count;j++)
                {
					Log.Error(listDownLoadFileInfo[j].url + " 无法更到最新！");
                }
				GameSeerUIManager.ShowMessageBox("无法下载到正确的资源文件，请重启后尝试修复！", GameManager.Quit);
			}
		}
		else
		{
			listMd5fileinfos = null;
			for (int i = 0, imax = listClearFile.Count; i < imax; ++i)
			{
				File.Delete(listClearFile[i]);
			}
			listClearFile = null;

			updateFinish();
		}
	}

    /// <summary>
    /// Resolves both the asset folder and the joined path to full paths. A separator is appended to
    /// the base so a sibling folder sharing its prefix fails, and the longer-length test rejects
    /// the folder itself. For example, with base /d/a/, "ui/x.ab" gives /d/a/ui/x.ab and passes,
    /// while "../b.ab" gives /d/b.ab and fails. Any exception, such as from invalid characters,
    /// returns false.
    /// </summary>
    private static bool isUnderAssetPath(string relativePath)
    {
        if (string.IsNullOrEmpty(relativePath))
        {
            return false;
        }
        try
        {
            string assetPath = FileUtil.AssetPath;
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(assetPath) ? "." : assetPath);
            char last = basePath[basePath.Length - 1];
            if (last != Path.DirectorySeparatorChar && last != Path.AltDirectorySeparatorChar)
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(assetPath + relativePath);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal) && fullPath.Length > basePath.Length;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// 应用程序退出消息.
    /// </summary>
    private void onAppQuit()
    {
        UnityEngine.Debug.Log("更新中断，退出了应用~！");
        Events.ApplicationQuitEvent -= onAppQuit;

        if (assetLoader != null)
        {
            assetLoader.Dispose();
            assetLoader = null;
        }

        if (md5CalculateTask != null)
        {
            md5CalculateTask.Destroy();
            md5CalculateTask = null;
        }

        if (decompressTask != null)
        {
            decompressTask.Dispose();
            decompressTask = null;
        }
    }

    /// <summary>
    /// Deletes asset-path files the server no longer lists, then writes the new structure and
    /// version files. It keeps the full file head only when files remain for in-game loading, and
    /// deletes it otherwise. It then clears the update state, closes the panel and reports success.
    /// </summary>
    void updateFinish()
	{
		Log.Debug("update assets finish~!");

		//清理过期资源
		foreach (KeyValuePair<string, FileHead> loacalFileKp in dicLocalFileStructure)
		{
			if (!dicServerAllFileHead.ContainsKey(loacalFileKp.Key))
			{
				// Only files in the asset path are deleted; entries marked as streaming-path are
				// left untouched.
				if (loacalFileKp.Value.StructureType == EFileStructure.InAssetPath && isUnderAssetPath(loacalFileKp.Key))
				{
					string filePath = FileUtil.AssetPath + loacalFileKp.Key;
					if (File.Exists(filePath))
					{
						File.Delete(filePath);
					}
					continue;
				}
			}
		}
        string savePath;

        savePath = FileUtil.AssetPath + fileStructureName;

        FileUtil.WriteFileStructure(dicServerOutterFileHead, savePath, serverBinFormatVersion);

		savePath = FileUtil.AssetPath + versionName;

		serverAsVersion.Save(savePath);

		savePath = FileUtil.AssetPath + fileHeadName;

		if (needInGameLoad)
		{
			// The full head, including in-game entries, is kept so those files can be found and
			// loaded later.
			FileUtil.WriteFileHead(dicServerAllFileHead, savePath, serverBinFormatVersion);
		}
		else
		{
			if (File.Exists(savePath))
			{
				File.Delete(savePath);
			}
		}

        Events.ApplicationQuitEvent -= onAppQuit;

        // The server version becomes current only after all three files are written.
        GameManager.curAssetVersion = serverAsVersion;
		serverAsVersion = null;
		localAsVersion = null;
		masterAsVersion = null;
		dicServerOutterFileHead = null;
		dicServerAllFileHead = null;
		dicLocalFileStructure = null;

		if (assetLoader != null)
		{
			assetLoader.Dispose();
			assetLoader = null;
		}

		listMd5fileinfos = null;

		if (md5CalculateTask != null)
		{
			md5CalculateTask.Destroy();
			md5CalculateTask = null;
		}

		if (decompressTask != null)
        {
			decompressTask.Dispose();
			decompressTask = null;
        }

		GameSeerUIManager.CloseUpdateLoadingPanel();
        if (completeCallBack != null)
        {
			System.Action<bool> completeAction = completeCallBack;
			completeCallBack = null;
			completeAction(true);
        }

    }
}
