/*
 * Shows a battle skill picker built from three sub-widgets: a unit selector (Com_BattleMulit), a
 * skill list (Com_BattleSkill) and a second-stage tech list (Com_BattlePlayerTech). Open stores
 * the caller's uid, mode, result callback and starting tech. RefreshUI then feeds the selector,
 * whose callback fills the skill list; the skill list's callback either returns a Proto_TechData
 * through m_Callback or opens the tech list. Closing goes through MyClose, which starts a delayed
 * Close on a timer, and m_IsHideFlag and m_TimeId hold that pending close between calls. In
 * AUTO_ONE and AUTO_TWO a pick leaves the panel open.
 */
using System;
using System.Collections.Generic;
using Hotfix.Core;
using Moli;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Newtonsoft.Json;

public class BattleSkillPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/battleskillpanel.prefab";

    public ReferenceCollector collector;
    public RectTransform m_Tran_Main;
    
    public Com_BattleMulit m_Com_BattleMulit;
    public Com_BattleSkill m_Com_BattleSkill;
    public Com_BattlePlayerTech m_Com_BattlePlayerTech;

    private Action<Proto_TechData> m_Callback;
    private string m_Uid;
    private BATTLE_SKILL_OPERATION m_Type;

    private Proto_TechData m_Info;
    private MEventHandle m_Event;

    /// <summary>
    /// Stays false until the selector callback has run once after Open; while false the tech passed
    /// to Open is used as is.
    /// </summary>
    private bool m_FirstFlag = false;

    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
        {
            this.InitGeneralObjects(refer);
        }
    }
    /// <summary>
    /// Binds sub-widgets by index in the collector's ReferenceMap, so the prefab must keep this
    /// order: 0 main rect, 1 selector, 2 skill list, 3 tech list. A mismatched entry turns into
    /// null through the as cast.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var objs = collector.ReferenceMap;
        m_Tran_Main = objs[0] as RectTransform;
        m_Com_BattleMulit = new Com_BattleMulit();
        m_Com_BattleMulit.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_BattleSkill = new Com_BattleSkill();
        m_Com_BattleSkill.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_BattlePlayerTech = new Com_BattlePlayerTech();
        m_Com_BattlePlayerTech.InitGeneralObjects(objs[3] as ExportUI);
    }

    /// <summary>
    /// Calls ClearGeneralObjects on each sub-widget before dropping it, so InitGeneralObjects must
    /// have run first or these calls hit null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        
        this.m_Tran_Main = null;
        this.m_Com_BattleMulit.ClearGeneralObjects();
        this.m_Com_BattleMulit = null;
        this.m_Com_BattleSkill.ClearGeneralObjects();
        this.m_Com_BattleSkill = null;
        this.m_Com_BattlePlayerTech.ClearGeneralObjects();
        this.m_Com_BattlePlayerTech = null;
    }

    public BattleSkillPanel() : base(EUILayer.Info, EUIRepelType.None, EUIRepelType.None, onePanelStayMode:OnePanelStayMode.None)
    {
    
    }

    /// <summary>
    /// Resetting m_IsHideFlag cancels a MyClose delay that is still running: the timer still fires,
    /// but OnTimeCallback then sees the flag false and does not close. A panel that is already
    /// shown is only refreshed, not reopened.
    /// </summary>
    public void Open(string uid, BATTLE_SKILL_OPERATION type, Action<Proto_TechData> _callback, Proto_TechData info)
    {
        this.m_Callback = _callback;
        m_Uid = uid;
        m_Type = type;
        m_Info = info;
        m_FirstFlag = false;
        m_IsHideFlag = false;
        if (eUIState == EUIState.Showed)
        {
            RefreshUI();
        }
        else
        {
            this.Open();
        }
    }

    /// <summary>
    /// Click areas checked by Update; a click outside every active one closes the panel.
    /// </summary>
    private RectTransform[] m_RectTransforms; 
    /// <summary>
    /// Handle of the pending close timer; 0 means none is pending.
    /// </summary>
    private int m_TimeId;
    protected override void OnShow()
    {
        m_TimeId = 0;
        m_RectTransforms = new RectTransform[3];
        m_RectTransforms[0] = m_Com_BattleMulit.collector.GetComponent<RectTransform>();
        m_RectTransforms[1] = m_Com_BattlePlayerTech.collector.GetComponent<RectTransform>();
        m_RectTransforms[2] = m_Com_BattleSkill.collector.GetComponent<RectTransform>();
        
        this.TrustEventHandle(SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnScreenEffectEvent));
        this.TrustEventHandle(Manager<BattleManager>.Instance.OnEvent.Add(OnEvent));

        RefreshUI();

        NeedUpdate = true;
    }
    
    protected override void OnDestroy()
    {
        m_Uid = "";
        m_Callback = null;
        m_Info = null;
        Manager<BattleManager>.Instance.OnEvent.Remove(m_Event);
        m_Event = null;
        // Kills any pending close timer so OnTimeCallback cannot run after teardown, then tells
        // battle listeners the picker has closed.
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
        Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.SELECT_SKILL_CLOSE, null);
    }
    
    private void OnEvent(BATTLE_TYPE_EVENT type, object _obj)
    {
        // Only the manual PLAYER and PET pickers close when the battle starts running; auto-mode
        // pickers stay open.
        if (type == BATTLE_TYPE_EVENT.BATTLE_RUN)
        {
            if (m_Type == BATTLE_SKILL_OPERATION.PLAYER || m_Type == BATTLE_SKILL_OPERATION.PET)
            {
                MyClose();
            }
        }
    }
    
    private void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        if (type == SCREEN_EFFECT_TYPE.BATTLE_OUT_FRONT)
        {
            MyClose();
        }
    }

    private void RefreshUI()
    {
        m_Com_BattlePlayerTech.SetVisible(false);
        m_Com_BattleMulit.SetData(m_Uid, m_Type, OnMulitCallback);
    }

    /// <summary>
    /// Maps the mode to a skill kind. PLAYER gives 0 and PET gives 1; the auto modes ask
    /// BattleManager for the kind stored in slot 0 or 1 of m_Uid, and any other mode keeps 0. With
    /// kind 0 the picked object is either a finished Proto_TechData or a MagicData that needs a
    /// second choice. Any other kind is cast straight to Proto_TechData.
    /// </summary>
    private void OnSkillCallback(object _obj)
    {
        int type = 0;
        switch (m_Type)
        {
            case BATTLE_SKILL_OPERATION.PLAYER:
                type = 0;
                break;
            case BATTLE_SKILL_OPERATION.PET:
                type = 1;
                break;
            case BATTLE_SKILL_OPERATION.AUTO_ONE:
                type = Manager<BattleManager>.Instance.GetAutoSkillType(m_Uid, 0);
                break;
            case BATTLE_SKILL_OPERATION.AUTO_TWO:
                type = Manager<BattleManager>.Instance.GetAutoSkillType(m_Uid, 1);
                break;
        }

        if (type == 0)
        {
            if (_obj is Proto_TechData)
            {
                m_Callback?.Invoke((Proto_TechData) _obj);
                m_Com_BattlePlayerTech.SetVisible(false);
                if (m_Type != BATTLE_SKILL_OPERATION.AUTO_ONE && m_Type != BATTLE_SKILL_OPERATION.AUTO_TWO)
                {
                    MyClose();
                }
            }
            else
            {
                // A MagicData opens the tech list for m_Uid, with m_Info also passed in; the final
                // pick returns through OnPlayerTechCallback.
                m_Com_BattlePlayerTech.SetData(m_Uid, (MagicData)_obj, OnPlayerTechCallback, m_Info);
            }   
        }
        else
        {
            m_Callback?.Invoke((Proto_TechData) _obj);
            m_Com_BattlePlayerTech.SetVisible(false);
            if (m_Type != BATTLE_SKILL_OPERATION.AUTO_ONE && m_Type != BATTLE_SKILL_OPERATION.AUTO_TWO)
            {
                MyClose();
            }   
        }
    }

    /// <summary>
    /// Final step of the two-stage pick; like the direct path, it closes the panel only outside the
    /// auto modes.
    /// </summary>
    private void OnPlayerTechCallback(Proto_TechData info)
    {
        m_Callback?.Invoke(info);
        if (m_Type != BATTLE_SKILL_OPERATION.AUTO_ONE && m_Type != BATTLE_SKILL_OPERATION.AUTO_TWO)
        {
            MyClose();
        }
    }

    /// <summary>
    /// Called by the selector with the chosen unit's uid. The first call after Open keeps the
    /// m_Info given to Open. Later calls in AUTO_ONE or AUTO_TWO rebuild m_Info from
    /// BattleManager's auto config for the new unit, while PLAYER and PET keep the old value. In
    /// every case the skill list is refilled with m_Info.
    /// </summary>
    private void OnMulitCallback(string uid)
    {
        m_Uid = uid;
        m_Com_BattlePlayerTech.SetVisible(false);
        if (!m_FirstFlag)
        {
            m_FirstFlag = true;
        }
        else
        {
            Proto_BattleConfig config;
            // The riding check decides which auto config is read. The pet path reads
            // pet.battlePetID directly, so the uid must resolve to a PlayerData there.
            var ride = BattleRoleContainer.CheckRide(uid);
            switch (m_Type)
            {
                case BATTLE_SKILL_OPERATION.AUTO_ONE:
                    if (ride)
                    {
                        PlayerData pet = PlayerDataHolder.GetPlayerFromUid(uid);
                        config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 1, pet.battlePetID, 0);
                        m_Info = Manager<BattleManager>.Instance.GetSkill(m_Uid, 0, 1, config);
                    }
                    else
                    {
                        config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 0, 0, 0);
                        m_Info = Manager<BattleManager>.Instance.GetSkill(m_Uid, 0, 0, config);   
                    }
                    break;
                case BATTLE_SKILL_OPERATION.AUTO_TWO:
                    // AUTO_TWO works on slot 1. If the stored kind is 0, the non-pet config is
                    // read; otherwise the pet config is read, and its last argument is 1 only
                    // while riding.
                    var skill = Manager<BattleManager>.Instance.GetAutoSkillType(uid, 1);
                    if (skill == 0)
                    {
                        config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 0, 1, 0);
                        m_Info = Manager<BattleManager>.Instance.GetSkill(uid, 1, 0, config);
                    }
                    else
                    {
                        PlayerData pet = PlayerDataHolder.GetPlayerFromUid(uid);
                        if (ride)
                        {
                            config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 1, pet.battlePetID, 1);
                        }
                        else
                        {
                            config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 1, pet.battlePetID, 0);
                        }
                        m_Info = Manager<BattleManager>.Instance.GetSkill(uid, 1, 1, config);
                    }
                    break;
            }
        }
        m_Com_BattleSkill.SetData(uid, m_Type, OnSkillCallback, m_Info);
    }
    
    /// <summary>
    /// Runs once, GlobalDefine.HideTime after the last MyClose call. It clears the handle and
    /// closes only if Open has not cancelled the request in the meantime.
    /// </summary>
    private void OnTimeCallback()
    {
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        if (m_IsHideFlag)
        {
            m_IsHideFlag = false;
            this.Close();
        }
    }

    private bool m_IsHideFlag;
    /// <summary>
    /// Delays closing instead of closing at once. A second call kills the earlier timer and starts
    /// a new one, so the panel closes HideTime after the latest request.
    /// </summary>
    private void MyClose()
    {
        m_IsHideFlag = true;
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
        }
        m_TimeId = Timer.AddTimeInvoke(GlobalDefine.HideTime, OnTimeCallback);
    }

    protected override void Update()
    {
        // Reacts to a left-button press. Hits on inactive widgets do not count, so while the tech
        // list is hidden, a click over its area closes the panel.
        if (this.gameObject.activeSelf && Input.GetMouseButtonDown(0)) //鼠标点击
        {
            bool flag = false;
            for (int i = 0; i < m_RectTransforms.Length; i++)
            {
                if (m_RectTransforms[i].gameObject.activeSelf && RectTransformUtility.RectangleContainsScreenPoint(m_RectTransforms[i], Input.mousePosition, UIManager.UICamera))
                {
                    flag = true;
                    break;
                }
            }

            if (!flag)
            {
                MyClose();
            }
        }
    }
}
