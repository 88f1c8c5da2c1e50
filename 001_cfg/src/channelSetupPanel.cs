/*
 * A small pop-up of five toggles that edits the player's chat-channel bitmask. Each toggle index
 * maps to the same index in the static channel array. Turning a toggle on sets that flag bit in
 * PlayerDataHolder.Config.Channel, turning it off clears it, and the config is sent to the server
 * when the network is available. The panel closes on any click outside its main area and on
 * battle-enter, battle-exit and map screen effects.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using HotFix;
using Moli;
using System;
public class channelSetupPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/channelsetuppanel.prefab";
    public ReferenceCollector collector;
    public CustomButton m_Btn_Bg;
    public GameObject m_Obj_Main;
    public Toggle m_Tog_Menu1;
    public Toggle m_Tog_Menu2;
    public Toggle m_Tog_Menu3;
    public Toggle m_Tog_Menu4;
    public Toggle m_Tog_Menu5;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// The slot order is fixed: background button, main object, then Menu1 to Menu5 at slots 2 to
    /// 6.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] mMap = collector.ReferenceMap;
        {
            this.m_Btn_Bg = mMap[0] as CustomButton;
        }
        {
            this.m_Obj_Main = mMap[1] as GameObject;
        }
        {
            this.m_Tog_Menu1 = mMap[2] as Toggle;
        }
        {
            this.m_Tog_Menu2 = mMap[3] as Toggle;
        }
        {
            this.m_Tog_Menu3 = mMap[4] as Toggle;
        }
        {
            this.m_Tog_Menu4 = mMap[5] as Toggle;
        }
        {
            this.m_Tog_Menu5 = mMap[6] as Toggle;
        }
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Btn_Bg = null;
        this.m_Obj_Main = null;
        this.m_Tog_Menu1 = null;
        this.m_Tog_Menu2 = null;
        this.m_Tog_Menu3 = null;
        this.m_Tog_Menu4 = null;
        this.m_Tog_Menu5 = null;
    }
    /// <summary>
    /// Opens on the Toast layer and takes no part in repelling.
    /// </summary>
    public channelSetupPanel() : base(EUILayer.Toast, EUIRepelType.empty, EUIRepelType.empty)
    {
    }

    protected override void OnShow()
    {
        base.TrustEventHandle(SingletonExt<EventCenter>.Instance.ScreenEffect.Add(this.OnScreenEffectEvent));
        // The array is rebuilt on each show and dropped in OnDestroy. Position i must match
        // channel[i].
        m_Toggles = new Toggle[5];
        m_Toggles[0] = this.m_Tog_Menu1;
        m_Toggles[1] = this.m_Tog_Menu2;
        m_Toggles[2] = this.m_Tog_Menu3;
        m_Toggles[3] = this.m_Tog_Menu4;
        m_Toggles[4] = this.m_Tog_Menu5;
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            // A fresh copy of the loop index is taken so that each lambda captures its own value
            // and not the final value of i.
            int count = i;
            m_Toggles[i].onValueChanged.AddListener((ison) =>
           {
               var player = PlayerDataHolder.Config;
               if (ison)
               {
                   // This is a bit set or clear. If the channel bit were 2 and Channel were 5,
                   // turning on gives 5 | 2 = 7, and turning off gives 7 & ~2 = 5.
                   player.Channel |= (int)channel[count];
               }
               else
               {
                   player.Channel &= ~(int)channel[count];
               }
               // The server is told only when the network is available; the local config is
               // updated either way.
               if (NetworkManager.isAvaliable)
               {
                   Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_CONFIG_FUNC, player);
               }
               PlayerDataHolder.Config.Channel = player.Channel;
           });
        }
        Proto_PlayerFlg mFlag = PlayerDataHolder.Config;
        // The toggles are synced after the listeners are attached. Setting isOn invokes the
        // listener when the state actually changes, which re-applies the same bit and may send the
        // config message again.
        for (int j = 0; j < m_Toggles.Length; j++)
        {
            m_Toggles[j].isOn = ((MiniChannel)mFlag.Channel).HasFlag(channel[j]);
        }
        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        m_Toggles = null;
    }
    /// <summary>
    /// Any left-button press outside the main rect, as seen by the UI camera, closes the pop-up
    /// while it is active.
    /// </summary>
    protected override void Update()
    {
        if (gameObject.activeSelf == true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!RectTransformUtility.RectangleContainsScreenPoint(m_Obj_Main.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
                {
                    Close();
                }
            }
        }
    }
    private Toggle[] m_Toggles;
    /// <summary>
    /// The order here defines which toggle controls which flag; it must stay aligned with Menu1 to
    /// Menu5.
    /// </summary>
    public static MiniChannel[] channel = new MiniChannel[]
    {
        MiniChannel.system,
        MiniChannel.world,
        MiniChannel.family,
        MiniChannel.nearby,
        MiniChannel.team,
    };

    /// <summary>
    /// Closes on entering or leaving battle and on a map screen effect; every other effect type is
    /// ignored.
    /// </summary>
    private void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        switch (type)
        {
            case SCREEN_EFFECT_TYPE.BATTLE_ENTER_FRONT:
            case SCREEN_EFFECT_TYPE.BATTLE_OUT_FRONT:
            case SCREEN_EFFECT_TYPE.MAP_FRONT:
                Close();
                break;
            default:
                break;
        }
    }
}
