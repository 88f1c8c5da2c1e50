// Engine stand-in (not Unity): Application (paths under the repo's assets/ and the run folder), Screen, SystemInfo, platform enums.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event Action quitting;

        /// <summary>Test override of the folder that holds assets/ (null = search).</summary>
        internal static string RootOverride;
        /// <summary>Test override of the run folder (null = current directory).</summary>
        internal static string RunOverride;

        /// <summary>The first folder holding assets/, walking up from the program's folder, then from the current directory.</summary>
        internal static string RepoRoot
        {
            get
            {
                if (RootOverride != null) return RootOverride;
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "assets"))) return d.FullName;
                return Directory.GetCurrentDirectory();
            }
        }
        private static string RunDir(string sub)
        {
            string p = Path.Combine(RunOverride ?? Directory.GetCurrentDirectory(), "run", sub);
            Directory.CreateDirectory(p);
            return p.Replace('\\', '/');
        }

        public static string dataPath => Path.Combine(RepoRoot, "assets").Replace('\\', '/');
        public static string streamingAssetsPath => Path.Combine(RepoRoot, "assets", "StreamingAssets").Replace('\\', '/');
        public static string persistentDataPath => RunDir("persistent");
        public static string temporaryCachePath => RunDir("temp");

        /// <summary>
        /// Always Android, whatever the host, unlike Unity, which reports the platform it runs on;
        /// version, identifier, productName and internetReachability below are also fixed values
        /// rather than read from player settings or the device.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0.0";
        public static string identifier => "com.standin.game";
        public static string productName => "Game";
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; } = true;

        /// <summary>
        /// Only logs the URL, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>The player ends after this frame (OnApplicationQuit, then quitting).</summary>
        public static void Quit() { PlayerLoopStandIn.QuitRequested = true; }

        internal static void RaiseQuitting() { quitting?.Invoke(); }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        private static ScreenOrientation s_Orientation = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// Width and height start at 1334 by 750 and change only from inside this assembly, unlike
        /// Unity, which reports the real screen; safeArea is always the whole screen.
        /// </summary>
        public static int width { get; internal set; } = 1334;
        public static int height { get; internal set; } = 750;
        public static Rect safeArea => new Rect(0, 0, width, height);
        /// <summary>Reads back the device's orientation (landscape) when set to AutoRotation.</summary>
        public static ScreenOrientation orientation
        {
            get { return s_Orientation == ScreenOrientation.AutoRotation ? ScreenOrientation.LandscapeLeft : s_Orientation; }
            set { s_Orientation = value; }
        }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; } = -2;
    }

    public enum BatteryStatus { Unknown, Charging, Discharging, NotCharging, Full }

    public static class SystemInfo
    {
        /// <summary>
        /// Device, battery, memory and graphics values are fixed, unlike Unity, which reads them
        /// from the hardware; only operatingSystem and processorCount come from the host.
        /// </summary>
        public static string deviceUniqueIdentifier => "standin-device-0001";
        public static float batteryLevel => 1f;
        public static BatteryStatus batteryStatus => BatteryStatus.Full;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "x86_64";
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static string graphicsDeviceName => "Null Device";
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
