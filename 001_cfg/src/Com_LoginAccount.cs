/*
 * List entry for a saved account: it shows a masked phone number and fires a select or delete
 * callback carrying the unmasked account string. InitGeneralObjects binds the label and delete
 * button by position and then calls OnInit, which wires both buttons. SetData and
 * SetSelectCallback supply the account and the handlers afterwards.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_LoginAccount : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/loginpanel/com_loginaccount.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_PhoneNumber;
    public Button m_Btn_Delete;

    private System.Action<string> m_action;
    private System.Action<string> m_deleteAction;
    private string m_account;
    private Button m_button;

    private void OnInit()
    {
        // The clickable root Button is taken from the collector's own GameObject and must exist
        // there.
        m_button = collector.GetComponent<Button>();
        m_button.onClick.AddListener(OnClickAccountBtn);
        m_Btn_Delete.onClick.AddListener(OnClickDeleteBtn);
    }

    private void OnClear()
    {
        
    }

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
        Object[] objs = collector.ReferenceMap;
        m_Txt_PhoneNumber = objs[0] as TextMeshProUGUI;
        m_Btn_Delete = objs[1] as Button;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Txt_PhoneNumber = null;
        m_Btn_Delete = null;
    }

    /// <summary>
    /// Only ever called with 11 characters: "13812345678" becomes "138" + "*****" + "678", which is
    /// again 11 characters.
    /// </summary>
    private string MaskPhoneNumber(string phoneNumber)
    {
        return phoneNumber.Substring(0, 3) + "*****" + phoneNumber.Substring(8); // 只显示前3位和后3位
    }

    public void SetData(string account)
    {
        m_account = account;
        // Accounts of any other length are stored for the callbacks but leave the label text
        // unchanged.
        if (account.Length == 11)
        {
            string formattedPhoneNumber = MaskPhoneNumber(account);
            m_Txt_PhoneNumber.text = formattedPhoneNumber;
        }
    }

    public void SetSelectCallback(System.Action<string> action, System.Action<string> deleteAction)
    {
        m_action = action;
        m_deleteAction = deleteAction;
    }

    private void OnClickAccountBtn()
    {
        // Clicks made before SetSelectCallback has run do nothing, because of the null-conditional
        // call.
        m_action?.Invoke(m_account);
    }

    private void OnClickDeleteBtn()
    {
        m_deleteAction?.Invoke(m_account);
    }
}
