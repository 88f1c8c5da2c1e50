/*
 * Panel that lists the buffs of one selected player using Com_BuffListTemplate rows. OnShow
 * subscribes to screen effects and role events, starts a one-second timer and hands OnChangeUid to
 * the battle component. Choosing a uid caches that player's flags and buff data from RoleManager
 * and rebuilds the rows. A PLAYER_BUFF event re-reads the data for
 * PlayerDataHolder.SelectPlayerUid, and battle or map transitions close the panel. Rows are cloned
 * from the template once and then reused, and OnDestroy clears them along with the timer.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBuffPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/playersidebarpanel/playerbuffpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_BuffWin;
    public GameObject m_Obj_Main;
    public Com_BattleMulit m_Com_BattleMulit;
    public Com_BuffListTemplate m_Com_BuffListTemplate;
    public ScrollRect m_URollv_BuffListScrollView;

    /// <summary>
    /// Pool of cloned rows; row i shows m_Info[i], and rows past the end of the list stay hidden.
    /// </summary>
    private List<Com_BuffListTemplate> m_buffListTemp;
    private List<Proto_BuffInfo> m_Info;
    private bool m_CardFlag;
    private bool m_StoneSwitch;
    private bool m_PetExpPool;
    private bool m_BattleSpeedFlg;
    private Timer m_Time;
    private int m_TimeCount;
    private long m_petExpLeft;
    private long m_petExpLimit;
    private string m_Uid;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var _data = collector.ReferenceMap;
        m_Btn_BuffWin = _data[0] as Button;
        m_Obj_Main = _data[1] as GameObject;
        m_Com_BattleMulit = new();
        // Nested views are built from the ExportUI entries in slots 2 and 3; the template row
        // built here is the source that every list row is cloned from.
        m_Com_BattleMulit.InitGeneralObjects(_data[2] as ExportUI);
        m_Com_BuffListTemplate = new();
        m_Com_BuffListTemplate.InitGeneralObjects(_data[3] as ExportUI);
        m_URollv_BuffListScrollView = _data[4] as ScrollRect;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_BuffWin = null;
        m_Obj_Main = null;
        m_Com_BattleMulit.ClearGeneralObjects();
        m_Com_BattleMulit = null;
        m_Com_BuffListTemplate.ClearGeneralObjects();
        m_Com_BuffListTemplate = null;
        m_URollv_BuffListScrollView = null;
    }

    public PlayerBuffPanel() : base(EUILayer.UI, EUIRepelType.None, EUIRepelType.None)
    {
    }

    protected override void OnShow()
    {
        TrustEventHandle(SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnScreenEffectEvent));

        m_Btn_BuffWin.onClick.AddListener(Close);
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnEvent));

        // The pool is created here, so RefreshBuffListTemplate, reached through OnChangeUid or a
        // buff event, needs OnShow to have run first.
        m_buffListTemp = new();
        m_Time = Timer.Create(OnTimeCall, 1f, -1, true);
        m_Com_BattleMulit.SetBuffCallBack(OnChangeUid);
    }

    protected override void OnDestroy()
    {
        m_CardFlag = false;
        m_StoneSwitch = false;
        m_BattleSpeedFlg = false;
        m_TimeCount = 0;
        // Each row's ClearGeneralObjects also stops that row's countdown timer.
        if (m_buffListTemp != null)
        {
            foreach (var comBuffListTemplate in m_buffListTemp)
            {
                comBuffListTemplate.ClearGeneralObjects();
            }

            m_buffListTemp.Clear();
            m_buffListTemp = null;
        }

        m_Time?.Destroy();
        m_Time = null;
        m_Info = null;
    }

    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        // Stored globally because RefreshBuff and the rows' refill button read SelectPlayerUid.
        PlayerDataHolder.SelectPlayerUid = uid;
        m_CardFlag = PlayerDataHolder.GetPlayerFromUid(uid).cardStatus == 1;
        // True when the stored switch value is 0, the same inversion used for Petexppool below.
        m_StoneSwitch = (PlayerDataHolder.GetPlayerFromUid(uid).dropMagicStoneSwitch == 0);
        m_BattleSpeedFlg = PlayerDataHolder.GetPlayerFromUid(uid).SpeedUp;
        // Without an entry for this uid, m_Info and the pet fields keep their earlier values, and
        // the rows are rebuilt from those.
        if (Manager<RoleManager>.Instance.m_buffInfo.TryGetValue(m_Uid, out var value))
        {
            m_Info = new List<Proto_BuffInfo>(value.Info);
            m_PetExpPool = (value.Petexppool == 0);
            m_petExpLeft = value.Petexpleft;
            m_petExpLimit = value.Petexplimit;
        }

        RefreshBuffListTemplate();
    }

    void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        switch (type)
        {
            case SCREEN_EFFECT_TYPE.BATTLE_ENTER_FRONT:
            case SCREEN_EFFECT_TYPE.BATTLE_OUT_FRONT:
            case SCREEN_EFFECT_TYPE.MAP_FRONT:
                Close();
                break;
        }
    }

    void OnEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        if (type == ROLE_TYPE_EVENT.PLAYER_BUFF)
        {
            RefreshBuff();
        }
    }

    /// <summary>
    /// While the card flag is on, counts one per tick against PlayerDataHolder.playerData.cardTime;
    /// with a cardTime of 3, the third tick clears the flag. Rows are not redrawn here, so the
    /// change only shows at the next refresh.
    /// </summary>
    void OnTimeCall()
    {
        if (m_CardFlag)
        {
            m_TimeCount++;
            if (PlayerDataHolder.playerData.cardTime - m_TimeCount <= 0)
            {
                m_CardFlag = false;
            }
        }
    }

    void RefreshBuff()
    {
        // Only data for the selected player whose Type matches that exact string is taken; any
        // other update is ignored.
        if (Manager<RoleManager>.Instance.m_buffInfo.TryGetValue(PlayerDataHolder.SelectPlayerUid, out var value) &&
            value.Type == "玩家BUFF数据")
        {
            m_Info = new List<Proto_BuffInfo>(value.Info);
            m_CardFlag = PlayerDataHolder.GetPlayerFromUid(m_Uid).cardStatus == 1;
            m_StoneSwitch = (PlayerDataHolder.GetPlayerFromUid(m_Uid).dropMagicStoneSwitch == 0);
            m_BattleSpeedFlg = PlayerDataHolder.GetPlayerFromUid(m_Uid).SpeedUp;
            m_PetExpPool = (value.Petexppool == 0);
            m_petExpLeft = value.Petexpleft;
            m_petExpLimit = value.Petexplimit;
            // Restarts the card tick count because the card flag was just re-read.
            m_TimeCount = 0;
            RefreshBuffListTemplate();
        }
    }

    void RefreshBuffListTemplate()
    {
        // Hides all rows first: with 5 pooled rows and 3 buffs, rows 3 and 4 stay hidden, and a
        // null m_Info hides them all.
        foreach (var item in m_buffListTemp)
        {
            item.collector.gameObject.SetActive(false);
        }

        for (int i = 0; m_Info != null && i < m_Info.Count; i++)
        {
            var info = m_Info[i];
            Com_BuffListTemplate buffTemp;
            if (m_buffListTemp.Count > i)
            {
                buffTemp = m_buffListTemp[i];
            }
            else
            {
                buffTemp = new();
                // A missing row is cloned from the template's collector under the scroll view
                // content, so the pool only ever grows.
                var com = Object.Instantiate(m_Com_BuffListTemplate.collector, m_URollv_BuffListScrollView.content);
                buffTemp.InitGeneralObjects(com);
                m_buffListTemp.Add(buffTemp);
            }

            buffTemp.collector.gameObject.SetActive(true);
            buffTemp.SetData(info, m_Uid, m_CardFlag, m_StoneSwitch, m_PetExpPool, m_petExpLeft, m_petExpLimit, m_BattleSpeedFlg);
        }
    }
}
