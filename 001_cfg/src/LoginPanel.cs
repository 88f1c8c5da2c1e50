/*
 * Binds the prefab's collector slots to fields and wires the buttons when the panel shows. On
 * login it checks both inputs, keeps them on PlayerDataHolder and sends them through NetManager.
 * The reply callback parses the JSON, stores the role slots and server list, saves the account,
 * then closes the panel and dispatches SHOW_ROUTE. Remembered accounts live in one PlayerPrefs
 * string, and the dropdown rebuilds from it each time it opens, reusing rows cloned from a hidden
 * template.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Account login: signs in on the web login service with account and password, keeps the role
/// slots and the server list it returns, and hands over to the route select. Registers accounts
/// (AccountPanel), recovers passwords (PasswordPanel), shows notices and remembers the accounts
/// that signed in on this device.
/// </summary>
public class LoginPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/loginpanel/loginpanel.prefab";
    /// <summary>
    /// PlayerPrefs key of the remembered accounts, joined by '|', last used first.
    /// </summary>
    private const string AccountListKey = "LoginAccountList";

    public ReferenceCollector collector;
    public TMP_InputField m_ITxt_Account;
    public TMP_InputField m_ITxt_Password;
    public CustomButton m_Btn_Login;
    public CustomButton m_Btn_Register;
    public CustomButton m_Btn_Forget;
    public CustomButton m_Btn_Notice;
    public CustomButton m_Btn_AccountList;
    public GameObject m_Obj_AccountList;
    public Com_LoginAccount m_Com_LoginAccount;

    /// <summary>
    /// Rows cloned from the template so far; row i shows the i-th remembered account. Rows are
    /// reused across openings and destroyed only in OnDestroy.
    /// </summary>
    private readonly List<Com_LoginAccount> m_AccountItems = new List<Com_LoginAccount>();

    public LoginPanel() : base(EUILayer.Bottom, EUIRepelType.None, EUIRepelType.None)
    {
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // When the object has no ReferenceCollector, nothing is bound and every field stays null.
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Slot order in ReferenceMap is fixed: 0 account, 1 password, 2 to 6 the five buttons, 7
        // the list object, 8 the template row. Reordering the prefab makes these "as" casts yield
        // null without any error.
        Object[] objs = collector.ReferenceMap;
        m_ITxt_Account = objs[0] as TMP_InputField;
        m_ITxt_Password = objs[1] as TMP_InputField;
        m_Btn_Login = objs[2] as CustomButton;
        m_Btn_Register = objs[3] as CustomButton;
        m_Btn_Forget = objs[4] as CustomButton;
        m_Btn_Notice = objs[5] as CustomButton;
        m_Btn_AccountList = objs[6] as CustomButton;
        m_Obj_AccountList = objs[7] as GameObject;
        // The template row's own binding; RefreshAccountList clones its collector's game object.
        m_Com_LoginAccount = new Com_LoginAccount();
        m_Com_LoginAccount.InitGeneralObjects(objs[8] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        // Clears the template row's bindings while the reference is still set, before it is
        // dropped.
        m_Com_LoginAccount.ClearGeneralObjects();
        m_Com_LoginAccount = null;
        collector = null;
        m_ITxt_Account = null;
        m_ITxt_Password = null;
        m_Btn_Login = null;
        m_Btn_Register = null;
        m_Btn_Forget = null;
        m_Btn_Notice = null;
        m_Btn_AccountList = null;
        m_Obj_AccountList = null;
    }

    protected override void OnShow()
    {
        TrustEventHandle(Manager<LoginManager>.Instance.OnEvent.Add(OnEvent));
        m_Btn_Login.onClick.AddListener(OnClickLogin);
        m_Btn_Register.onClick.AddListener(() => UIManager.GetUIPanel<AccountPanel>().Open());
        m_Btn_Forget.onClick.AddListener(() => UIManager.GetUIPanel<PasswordPanel>().Open());
        m_Btn_Notice.onClick.AddListener(() => Manager<LoginManager>.Instance.OpenNoticePanel());
        m_Btn_AccountList.onClick.AddListener(OnClickAccountList);

        // The template row stays hidden; rows are copies of it.
        m_Com_LoginAccount.collector.gameObject.SetActive(false);
        m_Obj_AccountList.SetActive(false);
        // Prefills the most recently used account, which is first in the stored list; the password
        // always starts empty.
        List<string> accounts = GetAccounts();
        m_ITxt_Account.text = accounts.Count > 0 ? accounts[0] : "";
        m_ITxt_Password.text = "";

        Manager<LoginManager>.Instance.AutoShowNotice();
    }

    protected override void OnDestroy()
    {
        // Only clones are in this list; the template row is part of the prefab and is not
        // destroyed here.
        foreach (Com_LoginAccount item in m_AccountItems)
        {
            Object.Destroy(item.collector.gameObject);
            item.ClearGeneralObjects();
        }
        m_AccountItems.Clear();
    }

    private void OnEvent(LOGIN_TYPE_EVENT type, object _obj)
    {
        // A new account or a changed password is filled in, ready to log in.
        if (type == LOGIN_TYPE_EVENT.UPDATE_ACCOUNT)
        {
            // On UPDATE_ACCOUNT the fields are copied from PlayerDataHolder, whichever code set
            // it.
            m_ITxt_Account.text = PlayerDataHolder.account;
            m_ITxt_Password.text = PlayerDataHolder.password;
        }
    }

    private void OnClickLogin()
    {
        // Only the account is trimmed; the password is sent exactly as typed, so its spaces count.
        string account = m_ITxt_Account.text.Trim();
        string password = m_ITxt_Password.text;
        if (string.IsNullOrEmpty(account))
        {
            Manager<NotifyManager>.Instance.Tip("账号不能为空");
            return;
        }
        if (string.IsNullOrEmpty(password))
        {
            Manager<NotifyManager>.Instance.Tip("密码不能为空");
            return;
        }
        // Stored before the request, because OnLoginCallback saves the account by reading it back
        // from PlayerDataHolder.
        PlayerDataHolder.account = account;
        PlayerDataHolder.password = password;
        Manager<NetManager>.Instance.LoginGetToken("login", account, password, OnLoginCallback);
    }

    /// <summary>
    /// Reply: state "1" with the role slots ("roles") and the server groups ("serverList"); state
    /// "0" with the refusal in "msg".
    /// </summary>
    private void OnLoginCallback(bool flg, string json)
    {
        // A false flg means the service never answered, as opposed to a refusal inside the JSON.
        if (!flg)
        {
            Manager<NotifyManager>.Instance.Tip("服务器连接失败");
            return;
        }
        JObject reply;
        try
        {
            // Malformed JSON is caught and shown as a tip instead of propagating.
            reply = JObject.Parse(json);
        }
        catch (JsonException)
        {
            Manager<NotifyManager>.Instance.Tip("请联系客服(解析失败)");
            return;
        }
        // Any state other than the string "1", including a missing one, counts as a refusal. For
        // example, state "0" shows msg as the tip.
        if ((string)reply["state"] != "1")
        {
            Manager<NotifyManager>.Instance.Tip((string)reply["msg"]);
            return;
        }
        // Missing or null "roles" and "serverList" become empty lists rather than null.
        DataCenterHotfix.Instance.Account = reply["roles"]?.ToObject<List<SignInRole>>() ?? new List<SignInRole>();
        DataCenterHotfix.serverList.ListServer = reply["serverList"]?.ToObject<List<ServerGroupInfo>>() ?? new List<ServerGroupInfo>();
        // Saved only after a successful reply, so a refused login never enters the remembered
        // list.
        SaveAccount(PlayerDataHolder.account);

        Close();
        Manager<LoginManager>.Instance.OnEvent.Dispatch(LOGIN_TYPE_EVENT.SHOW_ROUTE);
    }

    #region 记住账号

    private void OnClickAccountList()
    {
        // Toggles the dropdown; rows are rebuilt only on opening.
        bool show = !m_Obj_AccountList.activeSelf;
        m_Obj_AccountList.SetActive(show);
        if (show)
        {
            RefreshAccountList();
        }
    }

    private void RefreshAccountList()
    {
        List<string> accounts = GetAccounts();
        for (int i = 0; i < accounts.Count; i++)
        {
            // Rows grow on demand. With 3 accounts and 1 existing row, two clones are made; rows
            // are never removed, only hidden.
            if (i >= m_AccountItems.Count)
            {
                // The clone sits beside the template under the same parent and copies its inactive
                // state; SetActive below shows it.
                GameObject go = Object.Instantiate(m_Com_LoginAccount.collector.gameObject, m_Com_LoginAccount.collector.transform.parent);
                Com_LoginAccount item = new Com_LoginAccount();
                item.InitGeneralObjects(go);
                item.SetSelectCallback(OnSelectAccount, OnDeleteAccount);
                m_AccountItems.Add(item);
            }
            m_AccountItems[i].collector.gameObject.SetActive(true);
            m_AccountItems[i].SetData(accounts[i]);
        }
        // Rows past the account count, such as after a delete, are hidden and kept for reuse.
        for (int i = accounts.Count; i < m_AccountItems.Count; i++)
        {
            m_AccountItems[i].collector.gameObject.SetActive(false);
        }
    }

    private void OnSelectAccount(string account)
    {
        m_ITxt_Account.text = account;
        // Choosing a remembered account clears the password, because only account names are
        // stored.
        m_ITxt_Password.text = "";
        m_Obj_AccountList.SetActive(false);
    }

    private void OnDeleteAccount(string account)
    {
        List<string> accounts = GetAccounts();
        // List.Remove drops the first match only. SaveAccount removes any earlier copy before
        // inserting, so a name saved through it appears once.
        accounts.Remove(account);
        // An emptied list is stored as "", which GetAccounts reads back as no accounts.
        PlayerPrefs.SetString(AccountListKey, string.Join("|", accounts));
        RefreshAccountList();
    }

    private static List<string> GetAccounts()
    {
        List<string> accounts = new List<string>();
        // Empty pieces are skipped: "" splits into one empty string, and "a||b" yields a and b.
        foreach (string account in PlayerPrefs.GetString(AccountListKey, "").Split('|'))
        {
            if (account.Length > 0)
            {
                accounts.Add(account);
            }
        }
        return accounts;
    }

    private static void SaveAccount(string account)
    {
        List<string> accounts = GetAccounts();
        // Moves the account to the front. With "b|a", saving a gives "a|b" and saving c gives
        // "c|b|a".
        accounts.Remove(account);
        accounts.Insert(0, account);
        PlayerPrefs.SetString(AccountListKey, string.Join("|", accounts));
    }

    #endregion
}
