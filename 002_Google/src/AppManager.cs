/*
 * Static application state that Init sets up once. Init records the screen size and sets frame
 * rate, vsync, background running and landscape-only autorotation. It then hooks updateOrientation
 * into Events.UpdateEvent and computes the notch insets. updateOrientation polls
 * Screen.orientation every half second and raises OnOrientationChanged when it changes. Each notch
 * total is the safe-area inset for the current orientation plus a custom offset kept in
 * PlayerPrefs; the SetNotchOffset methods change and save the offsets, then raise
 * OnNotchAreaChanged. The remaining helpers return a Unix-style timestamp and device identifiers.
 */
using System;
using System.Net.NetworkInformation;
using UnityEngine;
using Screen = UnityEngine.Screen;


/// <summary>
/// 应用程序单例,启动应用程序时必须先走Init方法
/// </summary>
public class AppManager
{
    /// <summary>
    /// Epoch base that GetTimeStamp subtracts from DateTime.UtcNow.
    /// </summary>
    private static readonly DateTime _startDate = DateTime.Parse("1970-1-1");
    /// <summary>
    /// Makes Init a one-time call: later calls return before anything runs, so handlers such as
    /// updateOrientation are never subscribed twice.
    /// </summary>
    private static bool              isInit     = false;

    /// <summary>
    /// Design-time reference size. CameraManager scales PPU by ScreenHeight / StandardScreenHeight,
    /// so a 1080-pixel-high screen gives a factor of 1.44.
    /// </summary>
    public static int StandardScreenWidth { get; private set; } = 1334;

    public static int StandardScreenHeight { get; private set; } = 750;

    public static string AppVersion => Application.version;

    public static string ProductName { get; private set; }

    /// <summary>
    /// 当前设备的屏幕像素宽度(在Android平台上因为异型屏存在,该宽度不包括黑色状态栏区域)
    /// </summary>
    public static int ScreenWidth { get; private set; }

    /// <summary>
    /// 当前设备的屏幕像素高度(在Android平台上因为异型屏存在,该高度不包括黑色状态栏区域)
    /// </summary>
    public static int ScreenHeight { get; private set; }

    /// <summary>
    /// 当前屏幕方向
    /// </summary>
    public static ScreenOrientation CurOrientation { get; private set; }

    /// <summary>
    /// 屏幕方向发生变化时的事件
    /// </summary>
    public static event Action OnOrientationChanged;

    /// <summary>
    /// Seconds accumulated since the last orientation check; reset to 0 whenever a check runs.
    /// </summary>
    private static float orientationCheckPassTime = 0;

    private static float resolutionCheckPassTime;

    /// <summary>
    /// 顶部黑条大小(在非全面屏手机上为0，全面屏手机自动获取，在应用运行时发生变化)
    /// </summary>
    public static float PhoneTopNotchSize { get; private set; } = 0;

    /// <summary>
    /// 底部黑条大小(在非全面屏手机上为0，全面屏手机自动获取，在应用运行时发生变化)
    /// </summary>
    public static float PhoneBottomNotchSize { get; private set; } = 0;

    /// <summary>
    /// 顶部黑条自定义偏移值
    /// </summary>
    public static float TopNotchCustomOffset { get; private set; }

    /// <summary>
    /// 底部黑条自定义偏移值
    /// </summary>
    public static float BottomNotchCustomOffset { get; private set; }

    /// <summary>
    /// 顶部黑条大小(Phone+Custom)
    /// </summary>
    public static float TopNotchSize { get; private set; }

    /// <summary>
    /// 底部黑条大小(Phone+Custom)
    /// </summary>
    public static float BottomNotchSize { get; private set; }

    /// <summary>
    /// 顶部/底部安全间距变化时的事件
    /// </summary>
    public static event Action OnNotchAreaChanged;

    public static void Init()
    {
        if (isInit)
            return;
        isInit       = true;
        ScreenWidth  = Screen.width;
        ScreenHeight = Screen.height;
        Debug.Log($"设备分辨率:{ScreenWidth}x{ScreenHeight}");
        // -1 is written straight to Screen.sleepTimeout and keeps the screen awake, per the
        // method's own doc comment.
        SetScreenSleepType(-1);
        SetFrameRate(60);
        QualitySettings.vSyncCount = 1;
        Application.runInBackground = true;
        // AutoRotation, combined with only the two landscape flags set below, lets the device turn
        // between left and right landscape but never into portrait.
        Screen.orientation = ScreenOrientation.AutoRotation;

        Screen.autorotateToLandscapeRight    = Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToPortrait          = false;
        Screen.autorotateToPortraitUpsideDown = false;

        ProductName     = Application.productName;
        // Must be set before initNotchArea, which chooses its inset formula by CurOrientation.
        CurOrientation  = Screen.orientation;
        Events.UpdateEvent += updateOrientation;
        // The notch insets are computed here once; updateOrientation does not recompute them.
        initNotchArea();
    }

    private static void updateOrientation()
    {
        orientationCheckPassTime += Time.deltaTime;
        // At 60 fps, deltaTime is about 0.0167, so roughly 30 frames pass between real checks.
        if (orientationCheckPassTime < 0.5f) //降低一下检查频率
            return;

        orientationCheckPassTime = 0;
        if (CurOrientation != Screen.orientation)
        {
            CurOrientation = Screen.orientation;
            OnOrientationChanged?.Invoke();
        }
    }

    public static void initNotchArea()
    {
        // safeArea is in pixels. In landscape, "top" and "bottom" hold the two horizontal edge
        // insets.
        var safeArea = Screen.safeArea;
        Debug.Log($"设备异形区:xMin:{safeArea.xMin}; xMax:{safeArea.xMax}; yMin:{safeArea.yMin}; yMax:{safeArea.yMax}");
        // Example: in LandscapeLeft, width 2400 with safeArea xMin 80 and xMax 2320 gives top 80
        // and bottom 2400 - 2320 = 80. If the orientation matches no branch, the previous values
        // are kept.
        if (CurOrientation == ScreenOrientation.LandscapeLeft)
        {
            //全面屏手机横屏左边有黑条
            PhoneTopNotchSize    = safeArea.xMin;
            PhoneBottomNotchSize = Screen.width - safeArea.xMax;
        }
        else if (CurOrientation == ScreenOrientation.LandscapeRight)
        {
            //全面屏手机横屏右边有黑条
            PhoneTopNotchSize    = Screen.width - safeArea.xMax;
            PhoneBottomNotchSize = safeArea.xMin;
        }
        else if (CurOrientation == ScreenOrientation.Portrait)
        {
            //全面屏手机竖屏下边有黑条
            PhoneTopNotchSize    = Screen.height - Screen.safeArea.yMax;
            PhoneBottomNotchSize = Screen.safeArea.yMin;
        }
        else if (CurOrientation == ScreenOrientation.PortraitUpsideDown)
        {
            //全面屏手机竖屏上边有黑条
            PhoneTopNotchSize    = Screen.safeArea.yMin;
            PhoneBottomNotchSize = Screen.height - Screen.safeArea.yMax;
        }

        // The offsets are loaded only when both keys exist, and otherwise keep their current
        // values, which start at 0. SetNotchOffsetTop and SetNotchOffsetBottom each save only one
        // key, so a single saved key is ignored here.
        if (PlayerPrefs.HasKey("CustomPhoneTopNotchSize") && PlayerPrefs.HasKey("CustomPhoneBottomNotchSize"))
        {
            TopNotchCustomOffset    = PlayerPrefs.GetFloat("CustomPhoneTopNotchSize");
            BottomNotchCustomOffset = PlayerPrefs.GetFloat("CustomPhoneBottomNotchSize");
        }
        // Example: a phone inset of 80 plus a custom offset of -10 gives a TopNotchSize of 70.
        TopNotchSize    = PhoneTopNotchSize    + TopNotchCustomOffset;
        BottomNotchSize = PhoneBottomNotchSize + BottomNotchCustomOffset;
    }

    /// <summary>
    /// Saves both offsets and recomputes the totals from the phone insets last found by
    /// initNotchArea, then notifies listeners.
    /// </summary>
    public static void SetNotchOffset(float topOffset, float bottomOffset)
    {
        TopNotchCustomOffset    = topOffset;
        BottomNotchCustomOffset = bottomOffset;
        PlayerPrefs.SetFloat("CustomPhoneTopNotchSize",    TopNotchCustomOffset);
        PlayerPrefs.SetFloat("CustomPhoneBottomNotchSize", BottomNotchCustomOffset);
        TopNotchSize    = PhoneTopNotchSize    + TopNotchCustomOffset;
        BottomNotchSize = PhoneBottomNotchSize + BottomNotchCustomOffset;
        OnNotchAreaChanged?.Invoke();
    }

    /// <summary>
    /// Same as SetNotchOffset, but only for the top edge; the bottom values are left untouched.
    /// </summary>
    public static void SetNotchOffsetTop(float topOffset)
    {
        TopNotchCustomOffset = topOffset;
        PlayerPrefs.SetFloat("CustomPhoneTopNotchSize", TopNotchCustomOffset);
        TopNotchSize = PhoneTopNotchSize + TopNotchCustomOffset;
        OnNotchAreaChanged?.Invoke();
    }

    /// <summary>
    /// Bottom-edge counterpart of SetNotchOffsetTop.
    /// </summary>
    public static void SetNotchOffsetBottom(float bottomOffset)
    {
        BottomNotchCustomOffset = bottomOffset;
        PlayerPrefs.SetFloat("CustomPhoneBottomNotchSize", BottomNotchCustomOffset);
        BottomNotchSize = PhoneBottomNotchSize + BottomNotchCustomOffset;
        OnNotchAreaChanged?.Invoke();
    }

    /// <summary>
    /// 设置是否需要屏幕常亮
    /// </summary>
    /// <param name="type">-1设置常亮,-2使用系统设置</param>
    public static void SetScreenSleepType(int type)
    {
        Screen.sleepTimeout = type;
    }

    public static void SetFrameRate(int frame)
    {
        Application.targetFrameRate = frame;
    }


    /// <summary>
    /// 获取最小分辨率
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    private static void GetMinWidthHeight(out int width, out int height)
    {
        // Starts from the 1334x750 design size and lowers width and height independently to the
        // smallest values in PIXELS_PERFECT_RESOLUTIONS, so the two may come from different
        // entries. For example, entries 1280x800 and 1600x720 give 1280x720.
        width  = 1334;
        height = 750;
        for (int i = 0; i < GlobalDefine.PIXELS_PERFECT_RESOLUTIONS.Length; i++)
        {
            if (GlobalDefine.PIXELS_PERFECT_RESOLUTIONS[i][0] < width)
            {
                width = GlobalDefine.PIXELS_PERFECT_RESOLUTIONS[i][0];
            }

            if (GlobalDefine.PIXELS_PERFECT_RESOLUTIONS[i][1] < height)
            {
                height = GlobalDefine.PIXELS_PERFECT_RESOLUTIONS[i][1];
            }
        }
    }

    /// <summary>
    /// 设置客户端屏幕尺寸 由于PC端的窗口可自由调节大小，所以此处提供该接口以便客户端调整屏幕尺寸
    /// 本工程中适配方案为Arm,即需要设置的最小分辨率为1334 x 750
    /// </summary>
    /// <param name="width">屏幕宽</param>
    /// <param name="height">屏幕高</param>
    /// <param name="saveToPref">是否需要保存用户设置</param>
    public static void SetResolution(int width, int height, bool saveToPref = true)
    {
    }


    public static string GetUniqueID()
    {
        return SystemInfo.deviceUniqueIdentifier; //唯一siteIndex编码
    }

    public static uint GetTimeStamp()
    {
        // Whole seconds since the epoch, truncated to uint.
        return (uint)(DateTime.UtcNow - _startDate).TotalSeconds;
    }

    public static string GetMacInfo()
    {
        NetworkInterface[] nis  = NetworkInterface.GetAllNetworkInterfaces();
        string             mact = "";
        // Stops at the first interface whose Description is "en0" or whose address converts to a
        // non-empty string. An earlier interface that has an address therefore wins over a later
        // en0. BitConverter formats the address as dash-separated hex pairs, and an empty address
        // gives "".
        foreach (var t in nis)
        {
            if (t.Description == "en0")
            {
                mact = BitConverter.ToString(t.GetPhysicalAddress().GetAddressBytes());
                break;
            }

            mact = BitConverter.ToString(t.GetPhysicalAddress().GetAddressBytes());
            if (!string.IsNullOrEmpty(mact))
                break;
        }
        // The device identifier is always appended, so the result is not empty even when no
        // interface has an address.
        mact = mact + SystemInfo.deviceUniqueIdentifier;
        return mact;
    }

    public static string GetMacAddress()
    {
        // Hashes the combined address-plus-device-id string from GetMacInfo with ConvertUtils.Md5.
        return ConvertUtils.Md5(GetMacInfo());
    }

    public static string  Ip = "";
    
}
