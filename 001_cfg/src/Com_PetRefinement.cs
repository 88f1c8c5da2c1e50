/*
 * Runs the pet refinement tab. It binds prefab references, shows before and after views of the
 * pet, charges item stones or crystals, and sends refinement, replace and threshold requests
 * through PetManager. A refinement click may pass through a confirmation panel and then reaches
 * ResetPet, which sends one request via Refinement and locks the controls. PlayAnimation, called
 * from outside, plays the after-view animation and then runs OnComplete. OnComplete either
 * schedules another round on a 0.25 s timer or unlocks everything through OnClickCancel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_PetRefinement : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_petrefinement.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Show;
    public Com_RefinementBeforeBg m_Com_RefinementBeforeBg;
    public Com_RefinementAfterBg m_Com_RefinementAfterBg;
    public Toggle m_Tog_Continuous;
    public CustomButton m_Btn_Setting;
    public Toggle m_Tog_ShenMi;
    public CustomButton m_Btn_Replace;
    public GameObject m_Obj_Refinement;
    public Com_Money m_Com_Money;
    public CustomButton m_Btn_Refinement;
    public CustomButton m_Btn_Cancel;
    public CustomButton m_Btn_Tip;
    public Com_PetRefinementTips m_Com_PetRefinementTips;
    public GameObject m_Obj_Hide;
    public TextMeshProUGUI m_Txt_Hide;

    /// <summary>
    /// Owner id passed with every request and to child components; SetData sets it.
    /// </summary>
    string m_Uid;
    public Proto_PetInfo m_Info;
    /// <summary>
    /// Handle of the pending continuous-refinement timer; 0 means none is scheduled, and OnClear,
    /// OnComplete and OnTimeInvoke rely on that.
    /// </summary>
    int m_TimeId = 0;
    /// <summary>
    /// Set from the continuous toggle only when a request is actually sent; the toggle stays locked
    /// while a run is active.
    /// </summary>
    bool m_IsContinuous;
    /// <summary>
    /// Wires listeners to the fields, so InitGeneralObjects calls it only after every field is
    /// filled. The setting button only reveals the tips panel, which closes itself and sends
    /// threshold changes in its own OnUpdate.
    /// </summary>
    void OnInit()
    {
        m_Btn_Setting.onClick.AddListener(()=>
        {
            m_Com_PetRefinementTips.collector.gameObject.SetActive(true);
        });
        m_Btn_Replace.onClick.AddListener(OnClickReplace);
        m_Btn_Refinement.onClick.AddListener(OnClickRefinement);
        m_Btn_Cancel.onClick.AddListener(OnClickCancel);
        m_Tog_Continuous.isOn = false;
        m_Btn_Tip.onClick.AddListener(()=>{
            UIManager.GetUIPanel<PetRefrineNoticePanel>().Open(m_Info);
        });
        m_Tog_ShenMi.onValueChanged.AddListener(OnToggleShenMi);
    }

    /// <summary>
    /// Kills a pending timer so OnTimeInvoke cannot fire after the tab is cleared.
    /// </summary>
    void OnClear()
    {
        m_Uid = "";
        m_Info = null;
        if(m_TimeId>0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var rc = collectorObj.GetComponent<ReferenceCollector>();
        if(rc != null)
        {
            InitGeneralObjects(rc);
        }
    }

    /// <summary>
    /// ReferenceMap slots 0 to 14 must match the prefab's exported order; a mismatched slot makes
    /// the as cast yield null rather than throw.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
            m_Obj_Show = objs[0] as GameObject;
        m_Com_RefinementBeforeBg = new Com_RefinementBeforeBg();
        m_Com_RefinementBeforeBg.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_RefinementAfterBg = new Com_RefinementAfterBg();
        m_Com_RefinementAfterBg.InitGeneralObjects(objs[2] as ExportUI);
            m_Tog_Continuous = objs[3] as Toggle;
            m_Btn_Setting = objs[4] as CustomButton;
            m_Tog_ShenMi = objs[5] as Toggle;
            m_Btn_Replace = objs[6] as CustomButton;
            m_Obj_Refinement = objs[7] as GameObject;
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(objs[8] as ExportUI);
            m_Btn_Refinement = objs[9] as CustomButton;
            m_Btn_Cancel = objs[10] as CustomButton;
            m_Btn_Tip = objs[11] as CustomButton;
        m_Com_PetRefinementTips = new Com_PetRefinementTips();
        m_Com_PetRefinementTips.InitGeneralObjects(objs[12] as ExportUI);
            m_Obj_Hide = objs[13] as GameObject;
            m_Txt_Hide = objs[14] as TextMeshProUGUI;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        // OnClear runs first so the timer is stopped before the fields it uses are nulled.
        OnClear();
        this.collector = null;
        m_Obj_Show = null;
        m_Com_RefinementBeforeBg.ClearGeneralObjects();
        m_Com_RefinementBeforeBg = null;
        m_Com_RefinementAfterBg.ClearGeneralObjects();
        m_Com_RefinementAfterBg = null;
        m_Tog_Continuous = null;
        m_Btn_Setting = null;
        m_Tog_ShenMi = null;
        m_Btn_Replace = null;
        m_Obj_Refinement = null;
        m_Com_Money.ClearGeneralObjects();
        m_Com_Money = null;
        m_Btn_Refinement = null;
        m_Btn_Cancel = null;
        m_Btn_Tip = null;
        m_Com_PetRefinementTips.ClearGeneralObjects();
        m_Com_PetRefinementTips = null;
        m_Obj_Hide = null;
        m_Txt_Hide = null;

    }

    /// <summary>
    /// Common exit for every run. It clears continuous mode and unlocks the five controls that
    /// ResetPet locked. It then dispatches RESETING false and restores the idle button layout.
    /// </summary>
    public void OnClickCancel()
    {
        m_IsContinuous = false;
        m_Btn_Refinement.interactable = true;
        m_Btn_Replace.interactable = true;
        m_Tog_Continuous.interactable = true;
        m_Tog_ShenMi.interactable = true;
        m_Btn_Setting.interactable = true;
        Manager<PetManager>.Instance.OnEvent.Dispatch(PET_TYPE_EVENT.RESETING, false);
        RefreshBtn();
    }

    void OnToggleShenMi(bool ison)
    {
        RefreshMoney();
    }

    void OnClickReplace()
    {
        // 发送替换洗档请求
        Manager<PetManager>.Instance.SendResetFile(m_Uid, "替换洗档", m_Info.Index,false,false,false,false,false,-2,-2,-2,-2,-2);
    }

    /// <summary>
    /// While continuous, only Cancel is visible. Otherwise Replace shows only when
    /// ResetInfo.UseFlag is set, and the cost display is refreshed; m_Info must be set.
    /// </summary>
    void RefreshBtn()
    {
        if(m_IsContinuous)
        {
            m_Btn_Cancel.gameObject.SetActive(true);
            m_Obj_Refinement.SetActive(false);
            m_Btn_Replace.gameObject.SetActive(false);
        }
        else
        {
            m_Btn_Cancel.gameObject.SetActive(false);
            m_Btn_Replace.gameObject.SetActive(m_Info.ResetInfo.UseFlag);
            m_Obj_Refinement.SetActive(true);
            RefreshMoney();
        }
    }

    /// <summary>
    /// m_Tog_ShenMi picks the cost: on uses ResetInfo.StoneItem item stones, off uses
    /// ResetInfo.Crystal crystals. Refinement and OnComplete then read m_Com_Money.IsFlag.
    /// </summary>
    void RefreshMoney()
    {
        if(m_Tog_ShenMi.isOn)
        {
            m_Com_Money.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_ITEMSTONE, m_Info.ResetInfo.StoneItem, true, "#008000");
        }
        else
        {
            m_Com_Money.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, m_Info.ResetInfo.Crystal, true, "#008000");
        }
    }

    /// <summary>
    /// The confirmation panel is skipped when PlayerDataHolder.ResetPetTipFlag is set. Otherwise it
    /// shows the cost (last argument 1 for stones, 0 for crystals) and calls back into ResetPet.
    /// </summary>
    void OnClickRefinement()
    {
        if(!PlayerDataHolder.ResetPetTipFlag)
        {
            if (m_Tog_ShenMi.isOn)
            {
                UIManager.GetUIPanel<PetResetConfirmPanel>().Open(m_Info.Name, m_Info.ResetInfo.StoneItem, OnClickPetTipCallback, 1);
            }
            else
            {
                UIManager.GetUIPanel<PetResetConfirmPanel>().Open(m_Info.Name, m_Info.ResetInfo.Crystal, OnClickPetTipCallback, 0);
            }
        }
        else
        {
             ResetPet();
        }
    }

    void OnClickPetTipCallback()
    {
        ResetPet();
    }

    /// <summary>
    /// Controls lock only if a request went out; a failed send ends in OnClickCancel. RefreshBtn
    /// runs after Refinement has set m_IsContinuous, so Cancel appears for continuous runs.
    /// </summary>
    void ResetPet()
    {
        if (Refinement(true))
        {
            m_Btn_Refinement.interactable = false;
            m_Btn_Replace.interactable = false;
            m_Tog_Continuous.interactable = false;
            m_Btn_Setting.interactable = false;
            m_Tog_ShenMi.interactable = false;
            RefreshBtn();
            Manager<PetManager>.Instance.OnEvent.Dispatch(PET_TYPE_EVENT.RESETING, true);
        }
        else
        {
            OnClickCancel();
        }
    }

    /// <summary>
    /// Sends one request when m_Com_Money.IsFlag allows it. flg chooses whether a shortage shows a
    /// currency tip: true for a user click, false for timer repeats, which stop silently.
    /// </summary>
    bool Refinement(bool flg)
    {
        if (m_Com_Money.IsFlag)
        {
            if (m_Tog_Continuous.isOn)
            {
                m_IsContinuous = true;
            }
            else
            {
                m_IsContinuous = false;
            }
            if(m_Tog_ShenMi.isOn)
            {
                Manager<PetManager>.Instance.SendResetFile(m_Uid, "宠物洗档", m_Info.Index,"道具消耗");
            }
            else
            {
                Manager<PetManager>.Instance.SendResetFile(m_Uid, "宠物洗档", m_Info.Index,"魔晶消耗");
            }
            return true;
        }
        else
        {
            if(flg)
            {
                if(m_Tog_ShenMi.isOn)
                {
                    Manager<NotifyManager>.Instance.NotCurrencyTip(PROTO_CURRENCY.PROTO_CURRENCY_ITEMSTONE, m_Info.ResetInfo.StoneItem);
                }
                else
                {
                    Manager<NotifyManager>.Instance.NotCurrencyTip(PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL, m_Info.ResetInfo.Crystal);
                }
            }
            return false;
        }
    }

    /// <summary>
    /// OnComplete runs when the after-view animation finishes, which is what advances or ends a
    /// run.
    /// </summary>
    public void PlayAnimation()
    {
        m_Com_RefinementAfterBg.PlayAnimation(OnComplete);
    }

    void  OnTimeInvoke()
    {
        // Clears the handle first so the next OnComplete sees no pending timer.
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        if(m_IsContinuous)
        {
            if(Refinement(false) == false)
            {
                OnClickCancel();
            }
        }
        else
        {
            OnClickCancel();
        }
    }

    void OnComplete()
    {
        SetData(m_Uid, m_Info, true);
        if(m_IsContinuous)
        {
            // Each difference is a ResetInfo base minus the pet's max base, and the run continues
            // while any one is below its threshold. Example: Vitalbase 30 and Maxvitalbase 28 give
            // 2, and with VitalAuto 5 another round follows.
            var vital = m_Info.ResetInfo.Vitalbase - m_Info.Maxvitalbase;
            var str = m_Info.ResetInfo.Strbase - m_Info.Maxstrbase;
            var tgh = m_Info.ResetInfo.Tghbase - m_Info.Maxtghbase;
            var quick = m_Info.ResetInfo.Quickbase - m_Info.Maxquickbase;
            var magic = m_Info.ResetInfo.Magicbase - m_Info.Maxmagicbase;
            if(vital < m_Info.ResetInfo.VitalAuto || str < m_Info.ResetInfo.StrAuto || tgh < m_Info.ResetInfo.TghAuto || quick < m_Info.ResetInfo.QuickAuto || magic < m_Info.ResetInfo.MagicAuto)
            {
                if (m_Com_Money.IsFlag)
                {
                    // Only one round is ever pending.
                    if(m_TimeId!=0)
                    {
                        Timer.KillInvoke(m_TimeId);
                    }
                    m_TimeId = Timer.AddTimeInvoke(0.25f, OnTimeInvoke);
                }
                else
                {
                    OnClickCancel();
                }
            }
            else
            {
                OnClickCancel();
            }
        }
        else
        {
            OnClickCancel();
        }
    }

    /// <summary>
    /// If ResetInfo is null or IsReset is false, only the hide message is shown and the children
    /// are not refreshed. Wild above 1 also shows the hide message but still refreshes the
    /// children. flg decides whether the after view is refreshed too.
    /// </summary>
    public void SetData(string uid, Proto_PetInfo info, bool flg)
    {
        m_Uid = uid;
        m_Info = info;
        if(info.ResetInfo == null || !info.ResetInfo.IsReset)
        {
            m_Obj_Show.SetActive(false);
            m_Obj_Hide.SetActive(true);
            m_Txt_Hide.text = "该宠物暂时无法洗练哦！";
            return ;
        }
        if(info.Wild > 1)
        {
            m_Obj_Show.SetActive(false);
            m_Obj_Hide.SetActive(true);
            m_Txt_Hide.text = "宠物是野生宠物,无法洗炼";
        }
        else
        {
            m_Obj_Show.SetActive(true);
            m_Obj_Hide.SetActive(false);
        }
        m_Com_RefinementBeforeBg.SetData(info);
        if(flg)
        {
            m_Com_RefinementAfterBg.SetData(uid, info);
        }
        m_Com_PetRefinementTips.SetData(uid, info);
        RefreshBtn();
    }

    /// <summary>
    /// Forwards only while the tab root is active; the tips panel needs this to detect outside
    /// clicks.
    /// </summary>
    public void OnUpdate()
    {
        if(collector.gameObject.activeSelf)
        {
            m_Com_PetRefinementTips.OnUpdate();
            m_Com_RefinementAfterBg.OnUpdate();
        }
    }

}
