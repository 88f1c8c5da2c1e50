/*
 * Holds static platform settings and helpers. InitChanelId maps the running application identifier
 * to a channel, and ReadSubChanelFlag loads an optional flag string from a file under the data
 * path. Two helpers hand work to native Android code and to the gallery picker. The methods share
 * only static fields, and none of them depends on another being called first.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;

public class SDKManager
{
    static public EChanelId CurChanelId = EChanelId.None;

    static public Dictionary<string, EChanelId> ChanelMap = new()
    {
        ["com.telsarel.none"] = EChanelId.None,
        ["com.telsarel.kefu"] = EChanelId.KeFu,

        ["com.elravex.new"] = EChanelId.Official,
        ["com.elravex.new"] = EChanelId.Advanced
    };

    public static string SubChannelFlag;

    public static void InitChanelId()
    {
        string appId = Application.identifier;
        // Identifiers missing from the map fall back to Official, not None.
        if (ChanelMap.ContainsKey(appId))
        {
            CurChanelId = ChanelMap[appId];
        }
        else
        {
            CurChanelId = EChanelId.Official;
        }
    }

    public static void ReadSubChanelFlag()
    {
        var fileFullName = FileUtil.DataPath + "partialconfig.bin";
        if (File.Exists(fileFullName))
        {
            // The whole file text is stored as it is, with no trimming. When the file is missing,
            // SubChannelFlag keeps its previous value, which is null if it was never set.
            SubChannelFlag = File.ReadAllText(fileFullName);
            Debug.Log("SubChannelFlag::" + SubChannelFlag);
        }
        else
        {
            Debug.Log("SubChannelFlag::NULL");
        }
    }

    private const string Permission = "android.permission.READ_EXTERNAL_STORAGE";

    public static void InstallAPK(string apkPath)
    {
        Debug.Log("Call java install apk:" + apkPath);
        AndroidJavaObject ajo = new AndroidJavaObject("com.nordalia.extra.ExtraEntry");
        ajo.Call("InstallApk", apkPath);
    }

    public static void SelectPhoto(Action<string> callBack)
    {
        if (callBack == null)
            return;
        // The callback's Invoke becomes the picker's result handler. A null callback returns
        // early, so no picker opens.
        NativeGallery.GetImageFromGallery(callBack.Invoke);
    }
}
