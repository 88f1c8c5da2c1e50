using System.Collections.Generic;
using Hotfix.Core;
using UnityEngine;

/// <summary>
/// Watching other players' battles: asks for the maps and the battles on them, joins one as a
/// spectator, and sends and queues the barrage comments shown over the battle.
/// </summary>
public class BattleWatchManager : Manager<BattleWatchManager>
{
    private const string BULLET_SWITCH_KEY = "BulletSwitch";
    private const string BARRAGE_CONFIG_PATH = "Assets/Res/Prefabs/UI/ScriptableData/BarrageMessagePanel/BarrageConfig.asset";

    public MEvent<BATTLE_WATCH_TYPE_EVENT, object> OnEvent;

    /// <summary>
    /// Barrage comments received and not yet shown, oldest first.
    /// </summary>
    public Queue<Proto_SC_WatchBattle> m_BulletQue;

    /// <summary>
    /// Colours, sprites and prefab of the barrage comments.
    /// </summary>
    public BarrageConfig m_BarrageConfig;

    /// <summary>
    /// True from Open until its map list has opened SpectateMainPanel.
    /// </summary>
    private bool m_OpenRequested;

    /// <summary>
    /// 1 shows the barrage, 0 hides it; kept in PlayerPrefs.
    /// </summary>
    public int BulletSwitch
    {
        get { return PlayerPrefs.HasKey(BULLET_SWITCH_KEY) ? PlayerPrefs.GetInt(BULLET_SWITCH_KEY) : 1; }
        set { PlayerPrefs.SetInt(BULLET_SWITCH_KEY, value); }
    }

    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<BATTLE_WATCH_TYPE_EVENT, object>.Create();
        m_BulletQue = new Queue<Proto_SC_WatchBattle>();
        m_BarrageConfig = ResourceManager.Instance.LoadAsset(BARRAGE_CONFIG_PATH) as BarrageConfig;
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_WATCH_BATTLE_FUNC, OnWatchBattleCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_WATCH_BATTLE_FUNC);
        m_BulletQue.Clear();
        m_BulletQue = null;
        m_BarrageConfig = null;
        OnEvent.Destroy();
        OnEvent = null;
    }

    /// <summary>
    /// Asks for the maps that can be watched; the reply opens SpectateMainPanel.
    /// </summary>
    public void Open()
    {
        m_OpenRequested = true;
        SendWatch("地图信息", 0, 0);
    }

    /// <summary>
    /// type "地图信息" asks for the maps, "观战信息" for the battles on map mapIndex, "观战" joins
    /// battle index on that map.
    /// </summary>
    public void SendWatch(string type, int index, int mapIndex)
    {
        Proto_CS_WatchBattle proto = new Proto_CS_WatchBattle();
        proto.Type = type;
        proto.Index = index;
        proto.MapIndex = mapIndex;
        proto.KUid = PlayerDataHolder.MainPlayerUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_WATCH_BATTLE_FUNC, proto);
    }

    /// <summary>
    /// Sends a barrage comment to the battle being watched.
    /// </summary>
    public void SendWatchBullet(string msg)
    {
        Proto_CS_WatchBattle proto = new Proto_CS_WatchBattle();
        proto.Type = "弹幕";
        proto.Msg = msg;
        proto.KUid = PlayerDataHolder.MainPlayerUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_WATCH_BATTLE_FUNC, proto);
    }

    private void OnWatchBattleCallback(byte[] data)
    {
        Proto_SC_WatchBattle msg = NetManager.ReadMsg<Proto_SC_WatchBattle>(data);
        if (msg.Type == "弹幕")
        {
            m_BulletQue.Enqueue(msg);
            return;
        }
        if (msg.Type == "地图信息" && m_OpenRequested)
        {
            m_OpenRequested = false;
            SpectateMainPanel panel = UIManager.GetUIPanel<SpectateMainPanel>();
            if (panel.eUIState != EUIState.Open)
            {
                panel.Open(msg);
                return;
            }
        }
        OnEvent.Dispatch(BATTLE_WATCH_TYPE_EVENT.ONUPDATE_WATCH_BATTLE, msg);
    }
}
