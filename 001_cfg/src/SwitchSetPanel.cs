/*
 * Lets the player switch eight character flags with toggles and keeps the toggles in step with the
 * stored flags. Toggle i in m_Toggles maps to entry i of toggleFlagType. A user change sets or
 * clears that bit on the current etcFlag and sends the whole value through RoleManager.SendConfig.
 * A player data change for the main player rewrites every toggle, and sendFlag keeps those writes
 * from sending again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleJSON;


public class SwitchSetPanel : UIPanel, IUIGeneral
{

    public const string RESPATH = "assets/res/prefabs/ui/panels/switchsetpanel/switchsetpanel.prefab";

    public ReferenceCollector collector;
    public CustomToggle m_Tog_Battle;
    public CustomToggle m_Tog_Team;
    public CustomToggle m_Tog_Friend;
    public CustomToggle m_Tog_Trade;
    public CustomToggle m_Tog_Booth;
    public CustomToggle m_Tog_Filter;
    public CustomToggle m_Tog_Pet;
    public CustomToggle m_Tog_Look;
    private Toggle[] m_Toggles;
    /// <summary>
    /// True while OnPlayerDataChange writes isOn, so the value-changed listeners return early
    /// instead of sending.
    /// </summary>
    private bool sendFlag = false;
    private List<PROTO_CHAR_FS> toggleFlagType;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var c = collectorObj.GetComponent<ReferenceCollector>();
        if (c != null)
        {
            InitGeneralObjects(c);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
                m_Tog_Battle = objs[0] as CustomToggle;
                m_Tog_Team = objs[1] as CustomToggle;
                m_Tog_Friend = objs[2] as CustomToggle;
                m_Tog_Trade = objs[3] as CustomToggle;
                m_Tog_Booth = objs[4] as CustomToggle;
                m_Tog_Filter = objs[5] as CustomToggle;
                m_Tog_Pet = objs[6] as CustomToggle;
                m_Tog_Look = objs[7] as CustomToggle;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
                m_Tog_Battle = null;
                m_Tog_Team = null;
                m_Tog_Friend = null;
                m_Tog_Trade = null;
                m_Tog_Booth = null;
                m_Tog_Filter = null;
                m_Tog_Pet = null;
                m_Tog_Look = null;
    }
    public SwitchSetPanel() : base(EUILayer.Ui, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    protected override void OnShow()
    {
        // The order must match m_Toggles: index 2 (m_Tog_Friend) maps to PROTO_CHAR_FS_TRADECARD,
        // index 4 (m_Tog_Booth) to PROTO_CHAR_FS_SHIELDSTREET, and so on through index 7.
        toggleFlagType = new List<PROTO_CHAR_FS>()
        {
            PROTO_CHAR_FS.PROTO_CHAR_FS_DUEL,
            PROTO_CHAR_FS.PROTO_CHAR_FS_PARTY,
            PROTO_CHAR_FS.PROTO_CHAR_FS_TRADECARD,
            PROTO_CHAR_FS.PROTO_CHAR_FS_TRADEITEM,
            PROTO_CHAR_FS.PROTO_CHAR_FS_SHIELDSTREET,
            PROTO_CHAR_FS.PROTO_CHAR_FS_SHIELDPLAYER,
            PROTO_CHAR_FS.PROTO_CHAR_FS_SHIELDPET,
            PROTO_CHAR_FS.PROTO_CHAR_FS_STALL_ONE
        };
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChange;
        m_Toggles = new Toggle[8];
        m_Toggles[0] = m_Tog_Battle;
        m_Toggles[1] = m_Tog_Team;
        m_Toggles[2] = m_Tog_Friend;
        m_Toggles[3] = m_Tog_Trade;
        m_Toggles[4] = m_Tog_Booth;
        m_Toggles[5] = m_Tog_Filter;
        m_Toggles[6] = m_Tog_Pet;
        m_Toggles[7] = m_Tog_Look;
        for (int i = 0; i < m_Toggles.Length; ++i)
        {
            // Copies i so each lambda keeps its own index rather than the loop's final value.
            int index = i;
            m_Toggles[i].onValueChanged.AddListener((bool ison) => {
                if (sendFlag)
                {
                    return;
                }
                // Example: with flags DUEL|PARTY, turning toggle 2 on sends DUEL|PARTY|TRADECARD,
                // and turning toggle 0 off sends PARTY. The whole value is sent rather than one
                // bit, and the local playerData is left unchanged here.
                var tmp = PlayerDataHolder.playerData.etcFlag;
                if (!ison)
                {
                    tmp &= ~toggleFlagType[index];
                }
                else
                {
                    tmp |= toggleFlagType[index];
                }
                Manager<RoleManager>.Instance.SendConfig((int)tmp, PlayerDataHolder.SelectPlayerUid);
            });
        }
        // Fills the toggles from the current flags right away; sendFlag keeps this from sending.
        OnPlayerDataChange(PlayerDataHolder.MainPlayerUid);
    }

    protected override void OnDestroy()
    {
        toggleFlagType.Clear();
        toggleFlagType = null;
        // Unsubscribes so a closed panel stops receiving player data changes.
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChange;
        m_Toggles = null;
    }

    /// <summary>
    /// Ignores every uid except the main player's.
    /// </summary>
    private void OnPlayerDataChange(string uid)
    {
        if (uid == PlayerDataHolder.MainPlayerUid)
        {
            var flag = PlayerDataHolder.playerData.etcFlag;
            sendFlag = true;
            for(int i = 0; i < m_Toggles.Length; i++)
            {
                if (flag.HasFlag(toggleFlagType[i]))
                {
                    m_Toggles[i].isOn = true;
                }
                else
                {
                    m_Toggles[i].isOn = false;
                }

            }
            sendFlag = false;
        }
    }
}
