/*
 * Drives one role slot in the route select panel. It binds prefab references by fixed index and
 * shows either a created role (name, job, level, model, online mark) or an empty slot with an add
 * button. For a role marked for deletion it runs a per-second countdown, and it sends delete and
 * restore requests whose replies update the slot. InitGeneralObjects must run before SetData;
 * ClearGeneralObjects undoes both. Login and create clicks go back to the owner through one
 * callback carrying the slot index.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Com_RoleList : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/routeselectpanel/com_rolelist.prefab";

    public ReferenceCollector collector;
    public GameObject m_Obj_Main;
    public CustomButton m_Btn_Delete;
    public GameObject m_Obj_DelTime;
    public TextMeshProUGUI m_Txt_DeleteTime;
    public Com_PetAnimator m_Com_Role;
    public GameObject m_Obj_Online;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Job;
    public TextMeshProUGUI m_Txt_Level;
    public TextMeshProUGUI m_Txt_Profession;
    public CustomButton m_Btn_Login;
    public CustomButton m_Btn_DeleteLine;
    public GameObject m_Obj_Add;
    public CustomButton m_Btn_Add;

    /// <summary>
    /// The role shown in this slot; null, or a face of 0, means the slot is empty.
    /// </summary>
    private SignInRole m_AccountItem;
    private int m_Index;
    /// <summary>
    /// Gets true when the empty slot's add button is clicked and false for login, plus m_Index so
    /// the owner knows which slot fired.
    /// </summary>
    private Action<bool, int> m_Callback;
    private UICharacterEntity mCharacterEntity;
    public string cdKey;
    /// <summary>
    /// Countdown timer, created on the first deletion display and reused after that; OnClear
    /// destroys it.
    /// </summary>
    private Timer m_Time;
    private string m_code;

    /// <summary>
    /// Runs at the end of InitGeneralObjects, after m_Com_Role has been bound, because the
    /// character entity wraps that component's displayer.
    /// </summary>
    private void OnInit()
    {
        // 初始化角色动画
        mCharacterEntity = new UICharacterEntity(m_Com_Role.ToCharacterDisplayer());
        m_Btn_Login.onClick.AddListener(OnClickLogin);
        m_Btn_Add.onClick.AddListener(OnClickCreate);
        m_Btn_Delete.onClick.AddListener(OnClickDelete);
        m_Btn_DeleteLine.onClick.AddListener(OnClickCancelDelete);
    }

    /// <summary>
    /// Called first from ClearGeneralObjects, while m_Com_Role is still set; it destroys the
    /// character entity and timer and drops the bound role and callback.
    /// </summary>
    private void OnClear()
    {
        mCharacterEntity.Destroy();
        mCharacterEntity = null;
        m_AccountItem = null;
        m_Callback = null;
        m_Time?.Destroy();

        m_Time = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    /// <summary>
    /// Each reference slot is read at a fixed position that must match the prefab's ReferenceMap
    /// order; a wrong type gives null through the as cast.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] refs = collector.ReferenceMap;
        m_Obj_Main = refs[0] as GameObject;
        m_Btn_Delete = refs[1] as CustomButton;
        m_Obj_DelTime = refs[2] as GameObject;
        m_Txt_DeleteTime = refs[3] as TextMeshProUGUI;
        // The role display is a nested component, bound from its own ExportUI at index 4.
        m_Com_Role = new Com_PetAnimator();
        m_Com_Role.InitGeneralObjects(refs[4] as ExportUI);
        m_Obj_Online = refs[5] as GameObject;
        m_Txt_Name = refs[6] as TextMeshProUGUI;
        m_Txt_Job = refs[7] as TextMeshProUGUI;
        m_Txt_Level = refs[8] as TextMeshProUGUI;
        m_Txt_Profession = refs[9] as TextMeshProUGUI;
        m_Btn_Login = refs[10] as CustomButton;
        m_Btn_DeleteLine = refs[11] as CustomButton;
        m_Obj_Add = refs[12] as GameObject;
        m_Btn_Add = refs[13] as CustomButton;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Obj_Main = null;
        m_Btn_Delete = null;
        m_Obj_DelTime = null;
        m_Txt_DeleteTime = null;
        m_Com_Role.ClearGeneralObjects();
        m_Com_Role = null;
        m_Obj_Online = null;
        m_Txt_Name = null;
        m_Txt_Job = null;
        m_Txt_Level = null;
        m_Txt_Profession = null;
        m_Btn_Login = null;
        m_Btn_DeleteLine = null;
        m_Obj_Add = null;
        m_Btn_Add = null;
    }

    #region Click

    /// <summary>
    /// 角色已经创建，点击登录游戏
    /// </summary>
    private void OnClickLogin()
    {
        // A created role of level 30 or more also has HotfixUpdateManager.Init called before the
        // owner is told to log in.
        if (m_AccountItem != null && m_AccountItem.face != 0 && m_AccountItem.lv >= 30)
        {
            Manager<HotfixUpdateManager>.Instance.Init();
            m_Callback?.Invoke(false, m_Index);
        }
        else
        {
            m_Callback?.Invoke(false, m_Index);
        }
    }

    /// <summary>
    /// 角色未创建，点击登录游戏
    /// </summary>
    private void OnClickCreate()
    {
        m_Callback?.Invoke(true, m_Index);
    }

    #endregion Click

    #region 设置UI信息

    /// <summary>
    /// Replaces the slot's role, index and callback and redraws. cdKey changes only for a non-null
    /// role, so an empty slot keeps the previous key. Returns true only when a created role is
    /// shown.
    /// </summary>
    public bool SetData(SignInRole info, int index, Action<bool, int> _callback)
    {
        m_AccountItem = info;
        m_Index = index;
        m_Callback = _callback;

        if (info != null)
        {
            cdKey = info.cdkey;
        }

        return RefreshData();
    }

    /// <summary>
    /// Only login and create change anything here: login toggles the login button and main group,
    /// and create toggles the add group.
    /// </summary>
    private void RefushUI(bool login = false, bool destory = false, bool restore = false, bool create = false)
    {
        m_Btn_Login.gameObject.SetActive(login);
        m_Obj_Main.SetActive(login);
        m_Obj_Add.SetActive(create);
    }

    /// <summary>
    /// Fills the slot from m_AccountItem and returns whether a created role is shown; a face of 0
    /// is handled the same as a null role.
    /// </summary>
    private bool RefreshData()
    {
        bool isActive = false;
        if (m_AccountItem != null && m_AccountItem.face != 0)
        {
            m_Txt_Name.text = m_AccountItem.name;

            m_Txt_Job.text = "";
            // The job text stays empty when the config has no entry for this job id.
            var job = Manager<cfg.ConfigManager>.Instance.GetTbJobsConfig().GetOrDefault(m_AccountItem.job);
            if (job != null)
            {
                m_Txt_Job.text = job.JOBSNAME;
            }

            m_Txt_Level.text = "Lv." + m_AccountItem.lv;

            m_Com_Role.collector.gameObject.SetActive(true);
            string mat = "";
            // The model gets a material only when the config entry exists and its Flag is 1;
            // otherwise an empty string is passed.
            var petMat = Manager<cfg.ConfigManager>.Instance.GetTbPefectPetMatConfig().GetOrDefault(m_AccountItem.face);
            if (petMat != null && petMat.Flag == 1)
            {
                mat = petMat.Material;
            }

            mCharacterEntity.SetRoleData(m_AccountItem.face, mat);

            SetOnlineIcon(false);

            RefushUI(true, true, false, false);

            // A positive deleteTime means deletion is pending, so the countdown view replaces the
            // normal buttons.
            if (m_AccountItem.deleteTime > 0)
            {
                RefreshDeleteChar(m_AccountItem.deleteTime);
            }
            else
            {
                RefreshCancelDeleteChar();
            }
            isActive = true;
        }
        else
        {
            // The timer is stopped so a countdown from an earlier role does not keep running on an
            // empty slot.
            m_Time?.Stop();
            m_Txt_Profession.text = "";
            m_Txt_Name.text = "";
            m_Txt_Level.text = "";
            m_Txt_Job.text = "";
            SetOnlineIcon(true);
            RefushUI(false, false, false, true);
            m_Com_Role.collector.gameObject.SetActive(false);
        }
        return isActive;
    }

    /// <summary>
    /// Shows the deletion view and starts the countdown from deltTime seconds. Zero fields at the
    /// front are dropped: 90061 gives 01天01时01分01秒, and 3599 gives 59分59秒.
    /// </summary>
    public void RefreshDeleteChar(int deltTime)
    {
        m_Btn_Login.gameObject.SetActive(false);
        m_Btn_DeleteLine.gameObject.SetActive(true);
        m_Obj_Online.gameObject.SetActive(false);
        m_Btn_Delete.gameObject.SetActive(false);
        TimeSpan time = TimeSpan.FromSeconds(deltTime);
        if (time.Days > 0)
        {
            m_Txt_DeleteTime.text = string.Format("{0:D2}天{1:D2}时{2:D2}分{3:D2}秒", time.Days, time.Hours, time.Minutes, time.Seconds);
        }
        else if (time.Hours > 0)
        {
            m_Txt_DeleteTime.text = string.Format("{0:D2}时{1:D2}分{2:D2}秒", time.Hours, time.Minutes, time.Seconds);
        }
        else
        {
            m_Txt_DeleteTime.text = string.Format("{0:D2}分{1:D2}秒", time.Minutes, time.Seconds);
        }

        m_Obj_DelTime.gameObject.SetActive(true);

        // The first call creates the timer; later calls reset its loop count to the new remaining
        // time before restarting.
        if (m_Time == null)
        {
            m_Time = Timer.Create(OnTimeCall, 1, deltTime, false);
        }
        else
        {
            m_Time.SetLoop(deltTime);
        }

        m_Time.ReStart();
    }

    /// <summary>
    /// Restores the normal view. It reads m_AccountItem.online, so a role must be bound.
    /// </summary>
    public void RefreshCancelDeleteChar()
    {
        m_Time?.Stop();
        m_Btn_Login.gameObject.SetActive(true);
        m_Btn_DeleteLine.gameObject.SetActive(false);
        m_Obj_Online.gameObject.SetActive(m_AccountItem.online == 0 ? false : true);
        m_Obj_DelTime.gameObject.SetActive(false);
        m_Btn_Delete.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each tick treats m_Time.CurLoopTimes as the seconds left and formats them the same way as
    /// RefreshDeleteChar.
    /// </summary>
    private void OnTimeCall()
    {
        TimeSpan time = TimeSpan.FromSeconds(m_Time.CurLoopTimes);
        if (time.Days > 0)
        {
            m_Txt_DeleteTime.text = string.Format("{0:D2}天{1:D2}时{2:D2}分{3:D2}秒", time.Days, time.Hours, time.Minutes, time.Seconds);
        }
        else if (time.Hours > 0)
        {
            m_Txt_DeleteTime.text = string.Format("{0:D2}时{1:D2}分{2:D2}秒", time.Hours, time.Minutes, time.Seconds);
        }
        else
        {
            m_Txt_DeleteTime.text = string.Format("{0:D2}分{1:D2}秒", time.Minutes, time.Seconds);
        }

        // The remaining time is written back to the role, so a later SetData with the same object
        // resumes from here.
        m_AccountItem.deleteTime = m_Time.CurLoopTimes;

        // When the count reaches zero, the select and route panels are left and the login panel
        // opens.
        if (m_Time.CurLoopTimes <= 0)
        {
            UIManager.GetUIPanel<SelectPlayerPanel>().Close();
            UIManager.GetUIPanel<RouteSelectPanel>().SetHide(true);
            UIManager.GetUIPanel<LoginPanel>().Open();
        }
    }

    /// <summary>
    /// Deletion is refused while any role on the account is online, even one in another slot.
    /// </summary>
    private void OnClickDelete()
    {
        bool flg = false;
        List<SignInRole> listRole = Singleton<DataCenterHotfix>.Instance.Account;
        for (int i = 0; i < listRole.Count; i++)
        {
            if (listRole[i].online != 0)
            {
                flg = true;
                break;
            }
        }

        if (flg)
        {
            Manager<NotifyManager>.Instance.Tip("请先将所有角色线下", false);
        }
        else
        {
            // The verification dialog supplies a code, which is forwarded with the role's cdkey
            // and pass.
            Manager<NotifyManager>.Instance.ShowVerificationMessage(MessageCode.SCRW, "", "您是否删除角色？", "温馨提示", "确 定", "取 消", (code) =>
            {
                Manager<NetManager>.Instance.SendDelRole(code, m_AccountItem.cdkey, m_AccountItem.pass, CompleteDelCallback);
            });
        }
    }

    private void OnClickCancelDelete()
    {
        Manager<NotifyManager>.Instance.ShowMessageBox("是否还原删除的角色？", null, DetRoleCallback);
    }

    /// <summary>
    /// Runs after the restore prompt is confirmed and sends the restore request for this role.
    /// </summary>
    private void DetRoleCallback()
    {
        Manager<NetManager>.Instance.SendResRole(m_AccountItem.cdkey, m_AccountItem.pass, CompleteResCallback);
    }

    /// <summary>
    /// 完成删除回调
    /// </summary>
    private void CompleteDelCallback(bool flg, string json)
    {
        // A failed request (flg false) is ignored. A reply must hold state, and also msg for state
        // 0 or cdkey and deltime for state 1; a missing key throws from the dictionary indexer.
        // The countdown starts only if the cdkey matches this slot's role.
        if (flg)
        {
            Dictionary<string, string> msgKV = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            if (msgKV["state"].Equals("0"))
            {
                Manager<NotifyManager>.Instance.Tip(msgKV["msg"], false);
            }
            else if (msgKV["state"].Equals("1"))
            {
                string cdkey = msgKV["cdkey"];
                int deltTime = msgKV["deltime"].ToInt();
                if (m_AccountItem.cdkey == cdkey)
                {
                    m_AccountItem.deleteTime = deltTime;
                    RefreshDeleteChar(deltTime);
                }
                else
                {
                    Manager<NotifyManager>.Instance.Tip("未知cdkey", false);
                }
            }
        }
    }

    /// <summary>
    /// 完成取消删除回调
    /// </summary>
    private void CompleteResCallback(bool flg, string json)
    {
        // Same reply handling as CompleteDelCallback, except that state 1 needs no deltime.
        if (flg)
        {
            Dictionary<string, string> msgKV = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            if (msgKV["state"].Equals("0"))
            {
                Manager<NotifyManager>.Instance.Tip(msgKV["msg"], false);
            }
            else if (msgKV["state"].Equals("1"))
            {
                string cdkey = msgKV["cdkey"];
                if (m_AccountItem.cdkey == cdkey)
                {
                    // Resetting deleteTime to 0 makes a later RefreshData take the normal path
                    // instead of the countdown.
                    m_AccountItem.deleteTime = 0;
                    RefreshCancelDeleteChar();
                }
                else
                {
                    Manager<NotifyManager>.Instance.Tip("未知cdkey", false);
                }
            }
        }
    }

    /// <summary>
    /// empty hides the mark without reading m_AccountItem, which may be null at that point.
    /// </summary>
    private void SetOnlineIcon(bool empty)
    {
        if (empty)
        {
            m_Obj_Online.gameObject.SetActive(false);
            return;
        }

        m_Obj_Online.gameObject.SetActive(m_AccountItem.online == 0 ? false : true);
    }
    #endregion
}
