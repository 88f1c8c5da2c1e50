/*
 * Shows a pet's attributes after a refinement roll and lets the player lock single attribute
 * slots. InitGeneralObjects binds the widgets by position, and OnInit then wires five lock
 * buttons. SetData stores the uid and pet info and fills the view. PlayAnimation replays the
 * unlocked bars and calls the caller's action 0.25 seconds later. The lock flags live on
 * m_Info.ResetInfo, which both the click handlers and SetLock read and write, so SetData must run
 * before any lock button is used. Index 0 to 4 means Vital, Str, Tgh, Quick and Magic in every
 * array and switch here.
 */
using System;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Moli;
using Hotfix_Moli_AutoGen;
using TMPro;

public class Com_RefinementAfterBg : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_refinementafterbg.prefab";
    public ReferenceCollector collector;
	public UnityEngine.GameObject m_Obj_Show;
	public Com_PetHead m_Com_PetHead;
	public TMPro.TextMeshProUGUI m_Txt_Name;
	public TMPro.TextMeshProUGUI m_Txt_LuckValue;
	public TMPro.TextMeshProUGUI m_Txt_TotalGears;
	public Com_PetAttrStatus m_Com_PetAttrStatus;
	public Com_AttributeBar2 m_Com_AttributeBarPhysical;
	public Com_AttributeBar2 m_Com_AttributeBarStrength;
	public Com_AttributeBar2 m_Com_AttributeBarAttack;
	public Com_AttributeBar2 m_Com_AttributeBarSpeed;
	public Com_AttributeBar2 m_Com_AttributeBarMagic;
	public UnityEngine.GameObject m_Obj_Hide;

    //Code Gen Start

    private UnityEngine.UI.Button[] m_Btn_Locks;
    private UnityEngine.GameObject[] m_Obj_Locks;
    private Proto_PetInfo m_Info;
    private string m_Uid;
    /// <summary>
    /// Scratch copy of the five ResetInfo lock flags, refilled from m_Info before each use rather
    /// than kept in sync.
    /// </summary>
    private bool[] m_LockInfos;
    /// <summary>
    /// Action passed to PlayAnimation, invoked once by OnComplete and then dropped.
    /// </summary>
    private Action m_Callback;
    /// <summary>
    /// True from PlayAnimation until OnComplete, and gates OnUpdate so the bars tick only while an
    /// animation runs.
    /// </summary>
    private bool m_AniFlag;

	/// <summary>
	/// Runs at the end of InitGeneralObjects, after the bars exist, because it reads each bar's
	/// lock button and select object.
	/// </summary>
	private void OnInit()
    {
        m_LockInfos = new bool[5];
        m_Btn_Locks = new Button[5];
        m_Btn_Locks[0] = m_Com_AttributeBarPhysical.m_Btn_Lock;
        m_Btn_Locks[1] = m_Com_AttributeBarStrength.m_Btn_Lock;
        m_Btn_Locks[2] = m_Com_AttributeBarAttack.m_Btn_Lock;
        m_Btn_Locks[3] = m_Com_AttributeBarSpeed.m_Btn_Lock;
        m_Btn_Locks[4] = m_Com_AttributeBarMagic.m_Btn_Lock;
       m_Obj_Locks = new UnityEngine.GameObject[5];
       m_Obj_Locks[0] = m_Com_AttributeBarPhysical.m_Obj_Select;
	   m_Obj_Locks[1] = m_Com_AttributeBarStrength.m_Obj_Select;
	   m_Obj_Locks[2] = m_Com_AttributeBarAttack.m_Obj_Select;
	   m_Obj_Locks[3] = m_Com_AttributeBarSpeed.m_Obj_Select;
	   m_Obj_Locks[4] = m_Com_AttributeBarMagic.m_Obj_Select;

        for (int i = 0; i < m_Btn_Locks.Length; i++)
        {
            // Copy of the loop variable, because a C# for-loop variable is shared by all closures.
            // Capturing i directly would make every listener see 5 and index out of range.
            int index = i;
            m_Btn_Locks[i].onClick.AddListener(() =>
            {
                // Reloads the flags from the pet info so the count below includes locks set by
                // earlier clicks or by the latest SetData.
                m_LockInfos[0] = m_Info.ResetInfo.VitalLock;
                m_LockInfos[1] = m_Info.ResetInfo.StrLock;
                m_LockInfos[2] = m_Info.ResetInfo.TghLock;
                m_LockInfos[3] = m_Info.ResetInfo.QuickLock;
                m_LockInfos[4] = m_Info.ResetInfo.MagicLock;

                // A hidden marker means the slot is unlocked, so this click tries to lock it.
                // Unlocking, in the else branch, is never limited.
                if (!m_Obj_Locks[index].activeSelf)
                {
                    int num = 0;
                    for (int j = 0; j < m_LockInfos.Length; j++)
                    {
                        if (m_LockInfos[j])
                            num++;
                    }
                    // Locking is refused when it would exceed UnlockNum. Example: with UnlockNum 2
                    // and two slots already locked, 2 + 1 > 2, so a tip quoting 2 is shown.
                    // UnlockNum 0 gets its own tip instead of a count.
                    if (num + 1 > m_Info.ResetInfo.UnlockNum)
                    {
                        if (m_Info.ResetInfo.UnlockNum == 0)
                        {
                            Manager<NotifyManager>.Instance.Tip("您当前尚不能锁档哟");
                            return;
                        }
                        Manager<NotifyManager>.Instance.Tip(string.Format("您当前只能锁{0}个档哟！", m_Info.ResetInfo.UnlockNum));
                        return;
                    }

                    // SetLock updates the info and sends the request, and the marker is then shown
                    // locally without waiting for a reply.
                    SetLock(index, true);
                    m_Obj_Locks[index].SetActive(true);
                }
                else
                {
                    SetLock(index, false);
                    m_Obj_Locks[index].SetActive(false);
                }
            });
        }
    }

    /// <summary>
    /// Drops references and animation state. ClearGeneralObjects calls this first, before the child
    /// widgets are cleared.
    /// </summary>
    private void OnClear()
    {
        m_Btn_Locks = null;
        m_Obj_Locks = null;
        m_LockInfos = null;
        m_Info = null;

        m_LockInfos = null;
        m_Callback = null;
        m_AniFlag = false;
    }

    #region 外部接口

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var com = collectorObj.GetComponent<ReferenceCollector>();
        if (com != null)
        {
            InitGeneralObjects(com);
        }
    }

	/// <summary>
	/// Binds widgets by their position in the collector's ReferenceMap, so slots 0 to 11 must keep
	/// this order in the prefab. Child widgets are built from their ExportUI entries before OnInit
	/// wires the lock buttons.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;

		var objs = collector.ReferenceMap;
		this.m_Obj_Show = objs[0] as UnityEngine.GameObject;
       this.m_Com_PetHead = new Com_PetHead();
       m_Com_PetHead.InitGeneralObjects(objs[1] as ExportUI);
       this.m_Txt_Name = objs[2] as TMPro.TextMeshProUGUI;
       this.m_Txt_LuckValue = objs[3] as TMPro.TextMeshProUGUI;
       this.m_Txt_TotalGears = objs[4] as TMPro.TextMeshProUGUI;
       this.m_Com_PetAttrStatus = new Com_PetAttrStatus();
       m_Com_PetAttrStatus.InitGeneralObjects(objs[5] as ExportUI);
       this.m_Com_AttributeBarPhysical = new Com_AttributeBar2();
       m_Com_AttributeBarPhysical.InitGeneralObjects(objs[6] as ExportUI);
       this.m_Com_AttributeBarStrength = new Com_AttributeBar2();
       m_Com_AttributeBarStrength.InitGeneralObjects(objs[7] as ExportUI);
       this.m_Com_AttributeBarAttack = new Com_AttributeBar2();
       m_Com_AttributeBarAttack.InitGeneralObjects(objs[8] as ExportUI);
       this.m_Com_AttributeBarSpeed = new Com_AttributeBar2();
       m_Com_AttributeBarSpeed.InitGeneralObjects(objs[9] as ExportUI);
       this.m_Com_AttributeBarMagic = new Com_AttributeBar2();
       m_Com_AttributeBarMagic.InitGeneralObjects(objs[10] as ExportUI);
       this.m_Obj_Hide = objs[11] as UnityEngine.GameObject;

        OnInit();
	}

    /// <summary>
    /// Clears its own state through OnClear first, then has each child widget release its objects
    /// before the reference is nulled.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;
        this.m_Obj_Show = null;
        m_Com_PetHead.ClearGeneralObjects();
        this.m_Com_PetHead = null;
        this.m_Txt_Name = null;
        this.m_Txt_LuckValue = null;
        this.m_Txt_TotalGears = null;
        m_Com_PetAttrStatus.ClearGeneralObjects();
        this.m_Com_PetAttrStatus = null;
        m_Com_AttributeBarPhysical.ClearGeneralObjects();
        this.m_Com_AttributeBarPhysical = null;
        m_Com_AttributeBarStrength.ClearGeneralObjects();
        this.m_Com_AttributeBarStrength = null;
        m_Com_AttributeBarAttack.ClearGeneralObjects();
        this.m_Com_AttributeBarAttack = null;
        m_Com_AttributeBarSpeed.ClearGeneralObjects();
        this.m_Com_AttributeBarSpeed = null;
        m_Com_AttributeBarMagic.ClearGeneralObjects();
        this.m_Com_AttributeBarMagic = null;
        this.m_Obj_Hide = null;
    }

    #endregion

    // 更改锁定状态并发包通知
    private void SetLock(int index, bool flg)
    {
        switch (index)
        {
            case 0:
                m_Info.ResetInfo.VitalLock = flg;
                break;
            case 1:
                m_Info.ResetInfo.StrLock = flg;
                break;
            case 2:
                m_Info.ResetInfo.TghLock = flg;
                break;
            case 3:
                m_Info.ResetInfo.QuickLock = flg;
                break;
            case 4:
                m_Info.ResetInfo.MagicLock = flg;
                break;
        }

        Manager<PetManager>.Instance.SendResetFile(
            m_Uid, "宠物锁档", m_Info.Index, m_Info.ResetInfo.VitalLock, m_Info.ResetInfo.StrLock,
            m_Info.ResetInfo.TghLock, m_Info.ResetInfo.QuickLock, m_Info.ResetInfo.MagicLock,
            -2, -2, -2, -2, -2);
    }

    // 刷新Lock列表
    private void RefreshLock()
    {
        m_LockInfos[0] = m_Info.ResetInfo.VitalLock;
        m_LockInfos[1] = m_Info.ResetInfo.StrLock;
        m_LockInfos[2] = m_Info.ResetInfo.TghLock;
        m_LockInfos[3] = m_Info.ResetInfo.QuickLock;
        m_LockInfos[4] = m_Info.ResetInfo.MagicLock;

        for (int i = 0; i < m_LockInfos.Length; i++)
        {
            m_Obj_Locks[i].SetActive(m_LockInfos[i]);
        }
    }

    // 开始执行动画
    public void PlayAnimation(Action _callback)
    {
        // Stored for OnComplete, which runs after the 0.25 second delay scheduled below.
        m_Callback = _callback;
        m_Obj_Hide.SetActive(false);
        m_Obj_Show.SetActive(true);

        // The flags read here decide which bars animate. Locked slots keep what SetData drew and
        // get no SetPlay call.
        RefreshLock();

        m_Com_PetHead.SetData(m_Info);

        m_Txt_Name.text = m_Info.Name;
        m_Txt_LuckValue.text = m_Info.ResetInfo.Luck.ToString();

        if (!m_LockInfos[0])
        {
            // Each unlocked bar receives the rolled base value and the pet's maximum for that
            // attribute.
            m_Com_AttributeBarPhysical.SetPlay(m_Info.ResetInfo.Vitalbase, m_Info.Maxvitalbase);
        }
        if (!m_LockInfos[1])
        {
            m_Com_AttributeBarStrength.SetPlay(m_Info.ResetInfo.Strbase, m_Info.Maxstrbase);
        }
        if (!m_LockInfos[2])
        {
            m_Com_AttributeBarAttack.SetPlay(m_Info.ResetInfo.Tghbase, m_Info.Maxtghbase);
        }
        if (!m_LockInfos[3])
        {
            m_Com_AttributeBarSpeed.SetPlay(m_Info.ResetInfo.Quickbase, m_Info.Maxquickbase);
        }
        if (!m_LockInfos[4])
        {
            m_Com_AttributeBarMagic.SetPlay(m_Info.ResetInfo.Magicbase, m_Info.Maxmagicbase);
        }
        CommonUtils.DelaySecondDoAction(0.25f, () => OnComplete());

        // Raised after scheduling so that OnUpdate starts advancing the bars. OnComplete clears
        // it.
        m_AniFlag = true;
    }

    // 结束执行动画回调
    private void OnComplete()
    {
        // Null-conditional invoke, so a null callback just ends the animation.
        m_Callback?.Invoke();
        m_Callback = null;
        m_AniFlag = false;
    }

    // 刷新UI
    public void SetData(string uid, Proto_PetInfo info)
    {
        m_Uid = uid;
        m_Info = info;
        // With no reset info, or with UseFlag false, only the hide object is shown and the rest of
        // the view is left as it was. m_Uid and m_Info are still stored first.
        if (info.ResetInfo == null || !info.ResetInfo.UseFlag)
        {
            m_Obj_Hide.SetActive(true);
            m_Obj_Show.SetActive(false);
            return;
        }

        m_Obj_Hide.SetActive(false);
        m_Obj_Show.SetActive(true);

        //刷新锁按钮可见
        RefreshLock();

        m_Com_PetHead.SetData(info);

        m_Txt_Name.text = info.Name;
        m_Txt_LuckValue.text = info.ResetInfo.Luck.ToString();

        // Rolled base values plus stars gained since the initial values. Example: rolled bases 10,
        // 12, 8, 9 and 11 sum to 50, and star gains of 1, 0, 2, 0 and 0 add 3, giving 53.
        int rolledTotal = info.ResetInfo.Vitalbase + info.ResetInfo.Strbase + info.ResetInfo.Tghbase +
            info.ResetInfo.Quickbase + info.ResetInfo.Magicbase +
            info.NowVitalStar + info.NowStrStar + info.NowTghStar + info.NowQuickStar + info.NowMagicStar -
            info.Initvitalstar - info.Initstrstar - info.Inittghstar - info.Initquickstar - info.Initmagicstar;
        int baseTotal = Manager<PetManager>.Instance.GetPetTotalBaseValue(info);

        // With a PetManager total of 60 the text reads 53/60, and the status widget receives 53 −
        // 60 = −7 together with info.Rare.
        m_Txt_TotalGears.text = $"{rolledTotal}/{baseTotal}";

        m_Com_PetAttrStatus.SetData(rolledTotal - baseTotal, info.Rare);

        // The third argument compares the rolled base with the current one: 0 when equal, 2 when
        // higher and 1 when lower, so rolled 12 against current 10 gives 2. The last argument is
        // the star gain, current minus initial.
        m_Com_AttributeBarPhysical.SetData(info.ResetInfo.Vitalbase,info.Maxvitalbase, info.ResetInfo.Vitalbase == info.Nowvitalbase ? 0 : info.ResetInfo.Vitalbase > info.Nowvitalbase ? 2 : 1, info.NowVitalStar - info.Initvitalstar);
        m_Com_AttributeBarStrength.SetData(info.ResetInfo.Strbase, info.Maxstrbase, info.ResetInfo.Strbase == info.Nowstrbase ? 0 : info.ResetInfo.Strbase > info.Nowstrbase ? 2 : 1, info.NowStrStar - info.Initstrstar);
        m_Com_AttributeBarAttack.SetData(info.ResetInfo.Tghbase, info.Maxtghbase, info.ResetInfo.Tghbase == info.Nowtghbase ? 0 : info.ResetInfo.Tghbase > info.Nowtghbase ? 2 : 1, info.NowTghStar - info.Inittghstar);
        m_Com_AttributeBarSpeed.SetData(info.ResetInfo.Quickbase, info.Maxquickbase, info.ResetInfo.Quickbase == info.Nowquickbase ? 0 : info.ResetInfo.Quickbase > info.Nowquickbase ? 2 : 1, info.NowQuickStar - info.Initquickstar);
        m_Com_AttributeBarMagic.SetData(info.ResetInfo.Magicbase, info.Maxmagicbase, info.ResetInfo.Magicbase == info.Nowmagicbase ? 0 : info.ResetInfo.Magicbase > info.Nowmagicbase ? 2 : 1, info.NowMagicStar - info.Initmagicstar);
    }

    /// <summary>
    /// Does nothing unless an animation is running, and then advances all five bars, locked ones
    /// included.
    /// </summary>
    public void OnUpdate()
    {
        if (!m_AniFlag)
        {
            return;
        }

        m_Com_AttributeBarPhysical.OnUpdate();
        m_Com_AttributeBarStrength.OnUpdate();
        m_Com_AttributeBarAttack.OnUpdate();
        m_Com_AttributeBarSpeed.OnUpdate();
        m_Com_AttributeBarMagic.OnUpdate();
    }
}
