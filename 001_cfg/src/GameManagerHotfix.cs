using System;
using System.Collections.Generic;
using JalvaNor;
using UnityEngine;

/// <summary>
/// Entry of the hot-update part, added by the launcher once the resources are ready. It ticks the
/// timers, the frame beat and the panels, starts the managers (network first, then the tables, the
/// rest, the login last) and the processers, and starts over after a logout
/// (LOGIN_TYPE_EVENT.CLEAN).
/// </summary>
public class GameManagerHotfix : MonoBehaviour
{
    public static GameManagerHotfix instance;

    /// <summary>
    /// True while the logout reset tears the game down.
    /// </summary>
    public static bool IsCleaning;

    public BattleProcesser battleProcesser;

    private static readonly List<KeyValuePair<Action, Action>> s_Managers = new List<KeyValuePair<Action, Action>>();
    private readonly List<ProcesserBase> m_Processers = new List<ProcesserBase>();
    private bool m_ResetPending;

    /// <summary>
    /// Called by Manager&lt;T&gt; for each instance it creates: its OnDisConnect and its release.
    /// </summary>
    internal static void AddManager(Action onDisConnect, Action release)
    {
        s_Managers.Add(new KeyValuePair<Action, Action>(onDisConnect, release));
    }

    public void RegisterProcesser(ProcesserBase processer)
    {
        m_Processers.Add(processer);
    }

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        ElravexEntry.RegistHotfixAction(OnHotfixUpdate, null, null, null, null);
    }

    private void Start()
    {
        SingletonExt<EventCenter>.Instance.OnDisconnect.Add(OnDisconnect);
        Belteren.Framework.Netcore.NetworkManager.Client.OnClosed += OnClosed;
        SingletonExt<EventCenter>.Instance.BeginLoadMap.Add(OnBeginLoadMap);
        StartGame();
    }

    private void StartGame()
    {
        NetManager.Instance.Init();
        Manager<cfg.ConfigManager>.Instance.Init();
        Manager<ResourceManagerHotfix>.Instance.Init();
        Manager<NotifyManager>.Instance.Init();
        Manager<RoleManager>.Instance.Init();
        Manager<ItemManager>.Instance.Init();
        Manager<PetManager>.Instance.Init();
        Manager<SkillManager>.Instance.Init();
        Manager<SkinManager>.Instance.Init();
        Manager<TeamManager>.Instance.Init();
        Manager<ActivityManager>.Instance.Init();
        Manager<MakeManager>.Instance.Init();
        Manager<StallManager>.Instance.Init();
        Manager<FamilyManager>.Instance.Init();
        Manager<MiniMapManager>.Instance.Init();
        Manager<CollectionManager>.Instance.Init();
        Manager<TaskManager>.Instance.Init();
        Manager<ShopManager>.Instance.Init();
        Manager<LeaderboardManager>.Instance.Init();
        Manager<MercenaryManager>.Instance.Init();
        Manager<TradeManager>.Instance.Init();
        Manager<LuckManager>.Instance.Init();
        Manager<InputManager>.Instance.Init();
        Manager<EntityManager>.Instance.Init();
        Manager<FilterManager>.Instance.Init();
        Manager<RedDotManager>.Instance.Init();
        Manager<PlayerManager>.Instance.Init();
        Manager<NpcManager>.Instance.Init();
        Manager<ChatManager>.Instance.Init();
        Manager<BattleManager>.Instance.Init();
        Manager<BattleWatchManager>.Instance.Init();
        Manager<BattleRelpayManager>.Instance.Init();
        Manager<BountyOfferedManager>.Instance.Init();
        Manager<RechargeManager>.Instance.Init();
        Manager<GmManager>.Instance.Init();
        // The mission system outlives scene loads; its Start hands the mission library to the Lua state.
        DontDestroyOnLoad(MonoSingleton<MissionSystem>.instance.gameObject);

        new ChatProcesser(this);
        new UIProcesser(this);
        new MapProcesser(this);
        new EntityProcesser(this);
        battleProcesser = new BattleProcesser(this);
        foreach (ProcesserBase processer in m_Processers)
        {
            processer.OnInit();
        }

        Manager<LoginManager>.Instance.OnEvent.Add(OnLoginEvent);
    }

    private void OnHotfixUpdate(float deltaTime, float unscaledDeltaTime, int frameCount)
    {
        Timer.UpdateAll(deltaTime, unscaledDeltaTime);
        SingletonExt<EventCenter>.Instance.UpdateBeat.Dispatch();
        UIManager.Update();
        if (m_ResetPending)
        {
            m_ResetPending = false;
            ResetGame();
        }
    }

    private void OnLoginEvent(LOGIN_TYPE_EVENT type, object obj)
    {
        if (type == LOGIN_TYPE_EVENT.CLEAN)
        {
            m_ResetPending = true;
        }
    }

    /// <summary>
    /// A drop in game (not after a kick) starts NetManager's reconnect; when its retries give up and
    /// the player returns, the game starts over at the login.
    /// </summary>
    private void OnDisconnect()
    {
        foreach (var manager in s_Managers.ToArray())
        {
            manager.Key();
        }
        if (NetManager.Instance.IsClientLogin && !NetManager.Instance.IsKickFlag)
        {
            NetManager.Instance.ReConnect(success =>
            {
                if (!success)
                {
                    Manager<LoginManager>.Instance.OnEvent.Dispatch(LOGIN_TYPE_EVENT.CLEAN, null);
                }
            });
        }
    }

    /// <summary>
    /// A close on purpose: a line switch logs in again on the new line; a logout goes back to the
    /// login.
    /// </summary>
    private void OnClosed(CloseReason reason)
    {
        if (reason == CloseReason.SwitchRoute)
        {
            NetManager.Instance.SwitchRoute();
        }
        else if (reason == CloseReason.Logout || reason == CloseReason.Common || reason == CloseReason.Normal)
        {
            Manager<LoginManager>.Instance.OnEvent.Dispatch(LOGIN_TYPE_EVENT.CLEAN, null);
        }
    }

    /// <summary>
    /// The map load waits on the transition layer, so it is open from the first load on.
    /// </summary>
    private void OnBeginLoadMap(int floor)
    {
        ScreenTransitionPanel screen = UIManager.GetUIPanel<ScreenTransitionPanel>();
        if (screen.eUIState != EUIState.Open)
        {
            screen.Open();
        }
    }

    /// <summary>
    /// Logout: processers, panels and managers go (the managers last made first), then the game
    /// starts again at the login. A manager that a teardown step asks for again stays for the new
    /// start.
    /// </summary>
    private void ResetGame()
    {
        IsCleaning = true;
        foreach (ProcesserBase processer in m_Processers)
        {
            processer.OnDestroy();
        }
        m_Processers.Clear();
        battleProcesser = null;
        UIManager.CloseAll();
        var managers = s_Managers.ToArray();
        s_Managers.Clear();
        for (int i = managers.Length - 1; i >= 0; i--)
        {
            managers[i].Value();
        }
        IsCleaning = false;
        StartGame();
    }
}
