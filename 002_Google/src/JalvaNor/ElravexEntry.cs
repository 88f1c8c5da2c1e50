/*
 * Runs startup as a chain of callbacks: Start keeps the game-start callback and loads
 * softinfo.bin, then each step hands off to the next through a callback. The steps are subsystem
 * init and the DNS config, the runtime config downloaded from the CDN, overrides from
 * CustomGameConfig, the update check, and resource init. The final step, startGame, invokes the
 * kept callback once. Any failed step returns early, so the chain stops there. Update,
 * FixedUpdate, LateUpdate, pause and quit each forward to two sets of static delegates: those
 * stored through registEventsUpdate, which is handed to Events.Init, and those stored through
 * RegistHotfixAction.
 */
using JalvaNor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace JalvaNor
{
	/// <summary>
	/// 可热更新业务的入口类
	/// </summary>
	public class ElravexEntry
	{

		/// <summary>
		/// Each may be null until registered, which is why every forwarder below uses ?.Invoke.
		/// </summary>
		private static Action eventUpdate;
		private static Action eventFixedUpdate;
		private static Action eventLateUpdate;
		private static Action eventAppPause;
		private static Action eventAppResume;
		private static Action eventAppQuit;

		/// <summary>
		/// Cleared by startGame before it is invoked, so it runs at most once.
		/// </summary>
		private static Action startGameAction;

		/// <summary>
		/// Update passes these delegates delta time, unscaled delta time and frame count, in that
		/// order.
		/// </summary>
		private static Action<float,float,int> hotfixUpdate;
		private static Action hotfixFixedUpdate;
		private static Action hotfixLateUpdate;
		private static Action<bool> hotfixOnApplicationPause;
		private static Action hotfixApplicationQuit;

		/// <summary>
		/// Returns before anything loads; the game starts only when startGameCallBack is later
		/// invoked at the end of the chain.
		/// </summary>
		public static void Start(Action startGameCallBack)
		{
			startGameAction = startGameCallBack;

			FileUtil.LoadBytesFromStreamAssets("softinfo.bin", onGetSoftInfo);
		}
		/// <summary>
		/// 绑定基本事件
		/// </summary>
		/// <param name="update"></param>
		/// <param name="lateUpdate"></param>
		/// <param name="onAppPause"></param>
		/// <param name="onAppQuit"></param>
		private static void registEventsUpdate(Action update, Action fixedUpdate, Action lateUpdate, Action onAppPause, Action onAppResume, Action onAppQuit)
		{
			// Assignment replaces any earlier delegate rather than combining with it, and a null
			// argument turns that forwarder off.
			eventUpdate = update;
			eventFixedUpdate = fixedUpdate;
			eventLateUpdate = lateUpdate;
			eventAppPause = onAppPause;
			eventAppResume = onAppResume;
			eventAppQuit = onAppQuit;
		}

		public static void RegistHotfixAction(Action<float,float,int> update, Action fixedupdate, Action lateupdate, Action<bool> applicationPause,Action applicationQuit)
		{
			// Every call replaces all five hotfix delegates together.
			hotfixUpdate = update;
			hotfixFixedUpdate = fixedupdate;
			hotfixLateUpdate = lateupdate;
			hotfixOnApplicationPause = applicationPause;
			hotfixApplicationQuit = applicationQuit;
		}

		private static void onGetSoftInfo(bool bl, byte[] bytes)
		{
			// If softinfo.bin cannot be read, the error is only logged and startup goes no
			// further.
			if (bl)
			{
				SoftInfo softinfo = new SoftInfo(bytes);
				GameManager.softInfo = softinfo;
				FileUtil.Init();
				GlobalDefine.Init();
				Events.Init(
					registEventsUpdate
				);
				SDKManager.InitChanelId();
				SDKManager.ReadSubChanelFlag();

				UnityEngine.Debug.Log("DNS:" + softinfo.dnsConfigUrl);

				DNSConfig dnsConfig = new DNSConfig();
				// Continues in onDnsConfigGet.
				dnsConfig.LoadConfig(softinfo.dnsConfigUrl, onDnsConfigGet, 3);
			}
			else
			{
				UnityEngine.Debug.LogError("Can't find softinfo...");
			}
		}

		/// <summary>
		/// Handle of the delayed linking-panel timer; 0 means no timer is pending.
		/// </summary>
		static int openLinkingPanelHandle;
		private static void onDnsConfigGet(DNSConfig dnsConfig)
		{
			GameManager.dnsConfig = dnsConfig;

			string cdnUrl = dnsConfig.GetConfig( EDNSConfig.CdnDNS );
			// Without a CDN address the message box's confirm action quits the app and startup
			// ends here.
			if (string.IsNullOrEmpty(cdnUrl))
			{
				GameSeerUIManager.ShowMessageBox("CDN地址不正确！", UnityEngine.Application.Quit, null, "确定", "取消", "温馨提示", false);
				return;
			}
			// For example, cdnUrl "A" and runtimeConfigPath "b.bin" give "A/b.bin".
			string url = cdnUrl + "/" + GameManager.softInfo.runtimeConfigPath;

			// The panel opens only if the request takes longer than 1 second, because
			// onGetRuntimeConfig kills this timer.
			openLinkingPanelHandle = Events.AddTimeInvoke(1f, GameSeerUIManager.OpenLinkingPanel);
			FileUtil.WebRequestBytes(FileUtil.GetUrl(url, 2), null, null, onGetRuntimeConfig, null, null);

		}


		private static void onGetRuntimeConfig(bool bl, byte[] bytes)
		{
			// Cancels the timer so the panel cannot open after the response; CloseLinkingPanel
			// covers the case where it has already opened.
			if(openLinkingPanelHandle != 0)
			{
				Events.KillInvoke(openLinkingPanelHandle);
				openLinkingPanelHandle = 0;
			}
			GameSeerUIManager.CloseLinkingPanel();
			// A failed download still reaches sdkInit with haveRuntimeConfig false, but data that
			// RuntimeConfig.ReadData cannot parse returns here and stops startup.
			if (bl)
			{
				RuntimeConfig config = RuntimeConfig.ReadData(bytes);
				if (config == null)
				{
					return;
				}
				GameManager.SetRunTimeConfig(config);
				haveRuntimeConfig = true;
			}
			else
			{
				UnityEngine.Debug.LogError("Can't get runtime config:" + GameManager.softInfo.runtimeConfigPath);
			}

			sdkInit();
		}
		/// <summary>
		/// 设置平台地址与技术渠道
		/// </summary>
		static bool haveRuntimeConfig = false;
		/// <summary>
		/// Applies values from CustomGameConfig, then checks that server addresses are known before
		/// the resource update starts.
		/// </summary>
		private static void sdkInit()
		{
			string config;
			config = CustomGameConfig.Instance.getConfig("ThreadCountLimit");
			int val;
			// An empty or non-numeric ThreadCountLimit leaves MaxThreadCount unchanged.
			if (!string.IsNullOrEmpty(config) && int.TryParse(config, out val))
			{
				ThreadManager.MaxThreadCount = val;
			}

			config = CustomGameConfig.Instance.getConfig("cdnUrl");
			// Counts how many of cdnUrl, serverUrl and serverZone were supplied.
			int callbackCount = 0;
			if (!string.IsNullOrEmpty(config))
			{
				GameSetting.Instance.CDNUrl = config;
				callbackCount++;
			}

			config = CustomGameConfig.Instance.getConfig("serverUrl");
			if (!string.IsNullOrEmpty(config))
			{
				GameSetting.Instance.ServerUrl = config;
				callbackCount++;
			}

			config = CustomGameConfig.Instance.getConfig("serverZone");
			if (!string.IsNullOrEmpty(config))
			{
				GameSetting.Instance.ServerZone = config;
				callbackCount++;
			}


			config = CustomGameConfig.Instance.getConfig("logLevel");
			if (!string.IsNullOrEmpty(config) && int.TryParse(config, out val))
			{
				// The level is an integer cast to ELogLevel, so "2" becomes (ELogLevel)2.
				Log.CurLogLevel = (ELogLevel)val;
			}

			config = CustomGameConfig.Instance.getConfig("isMsgLog");
			// Only the exact lowercase "true" sets the flag.
			if (config == "true")
			{
				GameManager.IsMsgLog = true;
			}

			if (!haveRuntimeConfig)
			{
				// Without a runtime config all three addresses must come from custom config; for
				// example, cdnUrl and serverUrl set with no serverZone gives 2 < 3 and shows the
				// quit box.
				if (callbackCount < 3)
				{
					GameSeerUIManager.ShowMessageBox("无法连接到服务器，请确定网络连接正常!", UnityEngine.Application.Quit, null, "确定", "取消", "温馨提示", false);
					return;
				}
			}

			config = CustomGameConfig.Instance.getConfig("isPrintUrl");
			if (config == "true")
			{
				UnityEngine.Debug.Log("select server url:" + GameSetting.Instance.ServerUrl);
				UnityEngine.Debug.Log("select server zone:" + GameSetting.Instance.ServerZone);
				UnityEngine.Debug.Log("select cdn url:" + GameSetting.Instance.CDNUrl);
			}

			string partialConfig = FileUtil.DataPath + "partialconfig.bin";
			if (File.Exists(partialConfig))
			{
				// A partialconfig.bin in the data path overrides the flag read earlier by
				// SDKManager.ReadSubChanelFlag.
				SDKManager.SubChannelFlag = File.ReadAllText(partialConfig);
			}


			UpdateManager.Instance.CheckUpdate(updateResOver);
		}

		private static void updateResOver(bool updateSuccess)
		{
			// A failed update is only logged and startup stops.
			if (!updateSuccess)
			{
				UnityEngine.Debug.Log("update failed!");
				return;
			}
			// The IP fetch runs in the background; resource init does not wait for it.
			InitIp();

			ResourceManager.Instance.Init(resInitOver, FileUtil.LoadBytesFromStreamAssets, FileUtil.AssetPath, FileUtil.StreamingPath, GameSetting.Instance.ABInfoFileName);
		}

		private static void resInitOver(bool success)
		{
			if (!success) return;
			startGame();
		}

		private static void startGame()
		{
			ShaderManager.Init();
			// The callback is taken and cleared before it is invoked, so a second call logs and
			// returns.
			Action callback = startGameAction;
			startGameAction = null;
			if (callback == null)
			{
				UnityEngine.Debug.Log("哪里出错了，存在多次调用!");
				return;
			}
			callback();
		}
		public static void Update()
		{
			eventUpdate?.Invoke();
			// Each frame the event delegate runs first, then the hotfix delegate, then work queued
			// for the main thread.
			hotfixUpdate?.Invoke(UnityEngine.Time.deltaTime, UnityEngine.Time.unscaledDeltaTime,UnityEngine.Time.frameCount);
			SynchToMainThread.Instance.Update();
		}

		public static void FixedUpdate()
		{
			eventFixedUpdate?.Invoke();
			hotfixFixedUpdate?.Invoke();
		}

		public static void LateUpdate()
		{
			eventLateUpdate?.Invoke();
			hotfixLateUpdate?.Invoke();
		}

		public static void OnApplicationPause(bool pauseState)
		{
			// Event delegates are split into pause and resume, while the hotfix delegate receives
			// the raw flag.
			if (pauseState)
			{
				eventAppPause?.Invoke();
			}
			else
			{
				eventAppResume?.Invoke();
			}
			hotfixOnApplicationPause?.Invoke( pauseState );
		}

		public static void ApplicationQuit()
		{
			eventAppQuit?.Invoke();
			hotfixApplicationQuit?.Invoke();
		}

		#region IP

		public static void InitIp()
		{
			if (string.IsNullOrEmpty(AppManager.Ip))
			{
				GetIp();
				// The flag is set after GetIp, so the first request starts at once. Unity runs a
				// coroutine up to its first yield inside StartCoroutine, so only retries wait 1
				// second.
				m_StartIpFlag = true;
			}
		}

		/// <summary>
		/// The IP request in flight; OnWebCallback clears it.
		/// </summary>
		public static UnityEngine.Coroutine m_WebCoroutine = null;
		private static bool m_StartIpFlag = false;

		static void GetIp()
		{
			// Stops any earlier request so that only one runs.
			if (m_WebCoroutine != null)
			{
				GameManager.Launcher.StopCoroutine(m_WebCoroutine);
			}
			// No separator is added, so the request URL is CDNUrl followed directly by "ip.txt".
			m_WebCoroutine = GameManager.Launcher.StartCoroutine(_WebRequest(GameSetting.Instance.CDNUrl + "ip.txt", null, null, OnWebCallback));
		}

		static IEnumerator _WebRequest(string url, UnityEngine.WWWForm wwwParam = null, byte[] upData = null,
		Action<bool, string> completeCallBack = null,
		Action<ulong, float> progressCallBack = null)
		{
			if (m_StartIpFlag)
			{
				yield return new UnityEngine.WaitForSeconds(1f);
			}

			yield return FileUtil.WebRequestTextEx(url, null, upData, completeCallBack);
		}

		static void OnWebCallback(bool flg, string param)
		{
			m_WebCoroutine = null;

			// A failure calls GetIp again with no retry limit, and each retry is delayed by 1
			// second.
			if (flg)
			{
				AppManager.Ip = param;
			}
			else
			{
				GetIp();
			}
		}
		#endregion
	}

}
