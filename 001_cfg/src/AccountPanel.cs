/*
 * Popup panel that registers a new account from a phone number, an SMS verification code, a
 * repeated password and a QQ number. InitGeneralObjects binds the widgets by position from a
 * ReferenceCollector; OnShow then wires the buttons, listens to LoginManager events and creates
 * the timer that drives the resend countdown. The code's expiry time lives in NetManager, keyed by
 * phone and message code, and each timer tick reads it back rather than keeping it in the panel. A
 * successful code request stamps that expiry 60 seconds ahead; a successful registration clears
 * it, stores the credentials in PlayerDataHolder and dispatches UPDATE_ACCOUNT and then
 * CLOSE_ACCOUNT.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AccountPanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab path for this panel, returned by GetResPath.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/loginpanel/accountpanel.prefab";
    public ReferenceCollector collector;
    public TMP_InputField m_ITxt_Phone;
    public TMP_InputField m_ITxt_Verification;
    public CustomButton m_Btn_VerificationCode;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Countdown;
    public TMP_InputField m_ITxt_Password1;
    public TMP_InputField m_ITxt_Password2;
    public TMP_InputField m_ITxt_QQInfo;
    public CustomButton m_Btn_Return;
    public CustomButton m_Btn_Register;
    /// <summary>
    /// Created in OnShow and destroyed in OnDestroy; OnTelCodeCallback restarts it and OnTimeCall
    /// stops it once the expiry has passed.
    /// </summary>
    private Timer m_Timer;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing if the object carries no ReferenceCollector, which leaves every widget field
    /// unset.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Widgets are bound by position, so indices 0–9 must match the order in the prefab's
    /// collector. An entry of another type becomes null through `as`, and a map with fewer than ten
    /// entries throws.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] objs = collector.ReferenceMap;
        m_ITxt_Phone = objs[0] as TMP_InputField;
        m_ITxt_Verification = objs[1] as TMP_InputField;
        m_Btn_VerificationCode = objs[2] as CustomButton;
        m_Txt_Name = objs[3] as TextMeshProUGUI;
        m_Txt_Countdown = objs[4] as TextMeshProUGUI;
        m_ITxt_Password1 = objs[5] as TMP_InputField;
        m_ITxt_Password2 = objs[6] as TMP_InputField;
        m_ITxt_QQInfo = objs[7] as TMP_InputField;
        m_Btn_Return = objs[8] as CustomButton;
        m_Btn_Register = objs[9] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_ITxt_Phone = null;
        m_ITxt_Verification = null;
        m_Btn_VerificationCode = null;
        m_Txt_Name = null;
        m_Txt_Countdown = null;
        m_ITxt_Password1 = null;
        m_ITxt_Password2 = null;
        m_ITxt_QQInfo = null;
        m_Btn_Return = null;
        m_Btn_Register = null;
    }

    public AccountPanel() : base(EUILayer.Popup, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    protected override void OnShow()
    {
        // This subscription is how a successful registration closes the panel: OnRegisterCallback
        // dispatches CLOSE_ACCOUNT, and OnEvent answers it.
        TrustEventHandle(Manager<LoginManager>.Instance.OnEvent.Add(OnEvent));
        m_Btn_Register.onClick.AddListener(OnClickRegister);
        m_Btn_Return.onClick.AddListener(Close);
        m_Btn_VerificationCode.onClick.AddListener(OnClickVerificationCode);

        m_Txt_Name.gameObject.SetActive(true);
        m_Txt_Countdown.gameObject.SetActive(false);
        m_Timer = Timer.Create(OnTimeCall, 1f, -1, true, 1f);
        // Prefills the phone number saved by the last successful code request, which is the same
        // number OnTimeCall uses to look up the countdown.
        m_ITxt_Phone.text = Manager<NetManager>.Instance.GetTel(MessageCode.CJZH);
    }

    protected override void OnDestroy()
    {
        // Empties all five inputs, both passwords included, before the timer is released.
        m_ITxt_Password1.text = m_ITxt_Password2.text = m_ITxt_Phone.text = m_ITxt_Verification.text = m_ITxt_QQInfo.text = "";

        if (m_Timer != null)
        {
            m_Timer.Destroy();
            m_Timer = null;
        }
    }

    /// <summary>
    /// Only CLOSE_ACCOUNT is handled; other event types and the payload are ignored.
    /// </summary>
    private void OnEvent(LOGIN_TYPE_EVENT type, object _obj)
    {
        if (type == LOGIN_TYPE_EVENT.CLOSE_ACCOUNT)
        {
            Close();
        }
    }

    private void OnTimeCall()
    {
        var account = Manager<NetManager>.Instance.GetTel(MessageCode.CJZH);
        // Remaining seconds are the stored expiry minus the current Unix time, less one. For
        // example, after an expiry of now+60, a tick one second later gives 59 − 1 = 58 on the
        // label.
        long time = Manager<NetManager>.Instance.GetTelCodeTime(account, MessageCode.CJZH) - System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        time -= 1;
        // Once the remaining time goes negative, the phone field and code button unlock, the label
        // switches back and the timer stops. Because the expiry is read fresh on every tick, a
        // stale expiry unlocks the panel on its first tick.
        if (time < 0)
        {
            m_ITxt_Phone.interactable = true;
            m_Btn_VerificationCode.interactable = true;

            m_Txt_Name.gameObject.SetActive(true);
            m_Txt_Countdown.gameObject.SetActive(false);
            m_Timer.Stop();
            return;
        }

        // While time remains, the phone field and code button stay locked, so the number cannot
        // change during the countdown.
        m_ITxt_Phone.interactable = false;
        m_Btn_VerificationCode.interactable = false;
        m_Txt_Name.gameObject.SetActive(false);
        m_Txt_Countdown.gameObject.SetActive(true);
        m_Txt_Countdown.text = string.Format("重新获取({0})", time);
    }

    /// <summary>
    /// 验证QQ号码的合法性。
    /// </summary>
    /// <param name="qqNumber">QQ号码</param>
    /// <returns>是否合法</returns>
    private bool IsValidQQ(string qqNumber)
    {
        // 正则表达式解释：
        // ^[1-9] 开头不能为0，后面跟随4位到10位数字
        return System.Text.RegularExpressions.Regex.IsMatch(qqNumber, @"^[1-9][0-9]{4,10}$");
    }

    /// <summary>
    /// The checks run in this order, and the first one that fails shows a tip and returns. The
    /// phone number must have at least 11 characters, the code at least 4, and the second password
    /// at least 6. The passwords are compared with exact, case-sensitive string equality.
    /// RegisterAccount is sent only after every check passes.
    /// </summary>
    private void OnClickRegister()
    {
        if (string.IsNullOrWhiteSpace(m_ITxt_Password1.text))
        {
            Manager<NotifyManager>.Instance.Tip("密码不能为空");
            return;
        }

        if(m_ITxt_Password2.text.Length < 6)
        {
            Manager<NotifyManager>.Instance.Tip("密码长度不能小于6位");
            return;
        }

        if (string.IsNullOrWhiteSpace(m_ITxt_Password2.text))
        {
            Manager<NotifyManager>.Instance.Tip("重复密码不能为空");
            return;
        }

        if (string.IsNullOrWhiteSpace(m_ITxt_Phone.text))
        {
            Manager<NotifyManager>.Instance.Tip("手机号码不能为空");
            return;
        }

        if(m_ITxt_Phone.text.Length < 11)
        {
            Manager<NotifyManager>.Instance.Tip("手机号码长度不能小于11位");
            return;
        }

        if (string.IsNullOrWhiteSpace(m_ITxt_Verification.text))
        {
            Manager<NotifyManager>.Instance.Tip("验证码不能为空");
            return;
        }

        if (m_ITxt_Verification.text.Length < 4)
        {
            Manager<NotifyManager>.Instance.Tip("验证码长度不能小于4位");
            return;
        }

        if (!m_ITxt_Password1.text.Equals(m_ITxt_Password2.text))
        {
            Manager<NotifyManager>.Instance.Tip("两次密码不一致");
            return;
        }

        if (string.IsNullOrEmpty(m_ITxt_QQInfo.text))
        {
            Manager<NotifyManager>.Instance.Tip("QQ号不能为空");
            return;
        }

        // IsValidQQ needs a nonzero first digit followed by 4 to 10 more digits, so 5 to 11 digits
        // in total: "10001" passes and "01234" fails.
        if (!IsValidQQ(m_ITxt_QQInfo.text))
        {
            Manager<NotifyManager>.Instance.Tip("请输入有效的QQ号");
            return;
        }

        // The phone text goes in both the first and third argument positions. The reply is handled
        // by OnRegisterCallback.
        Manager<NetManager>.Instance.RegisterAccount(m_ITxt_Phone.text, m_ITxt_Password1.text, m_ITxt_Phone.text, m_ITxt_QQInfo.text, m_ITxt_Verification.text, "", OnRegisterCallback);
    }

    /// <summary>
    /// The button is re-enabled first, so a failed request (flg false) allows a retry. The reply is
    /// read as a flat string dictionary. A missing "state" or "msg" key throws, and any state other
    /// than "0" or "1" is ignored.
    /// </summary>
    private void OnTelCodeCallback(bool flg, string json)
    {
        m_Btn_VerificationCode.interactable = true;
        if (flg)
        {
            Dictionary<string, string> result = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

            if(result["state"].Equals("0"))
            {
                Manager<NotifyManager>.Instance.Tip(result["msg"]);
            }
            else if(result["state"].Equals("1")){
                Manager<NotifyManager>.Instance.Tip(result["msg"]);
                Manager<NetManager>.Instance.SetTel(MessageCode.CJZH, m_ITxt_Phone.text);
                // Stores the expiry in Unix seconds, keyed by phone and message code. OnTimeCall
                // reads it back on every tick.
                Manager<NetManager>.Instance.SetTelCodeTime(m_ITxt_Phone.text, MessageCode.CJZH, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);

                m_ITxt_Phone.interactable = false;
                m_Btn_VerificationCode.interactable = false;

                m_Txt_Name.gameObject.SetActive(false);
                m_Txt_Countdown.gameObject.SetActive(true);
                m_Txt_Countdown.text = "重新获取(60)";
                // Resumes ticking on the timer that OnTimeCall stopped earlier.
                m_Timer.ReStart();
            }
        }
    }

    /// <summary>
    /// The phone must be exactly 11 characters and pass LoginManager's check. The button stays
    /// disabled until OnTelCodeCallback runs, which blocks repeated sends.
    /// </summary>
    private void OnClickVerificationCode()
    {
        if (m_ITxt_Phone.text.Length == 11 && Manager<LoginManager>.Instance.ValidateMobileNumber(m_ITxt_Phone.text))
        {
            Manager<NetManager>.Instance.SendCode(MessageCode.CJZH, m_ITxt_Phone.text, "", OnTelCodeCallback);
            m_Btn_VerificationCode.interactable = false;
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("手机号码不对哟！");
            return;
        }
    }

    /// <summary>
    /// On state "1", the saved phone and expiry are cleared, then the phone and first password are
    /// copied into PlayerDataHolder. This must happen before the inputs are emptied, because
    /// SetTelCodeTime and PlayerDataHolder both read the field texts.
    /// </summary>
    private void OnRegisterCallback(bool flg, string json)
    {
        if (flg)
        {
            Dictionary<string, string> result = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

            if (result["state"].Equals("0"))
            {
                Manager<NotifyManager>.Instance.Tip(result["msg"]);
            }
            else if (result["state"].Equals("1"))
            {
                Manager<NotifyManager>.Instance.Tip("注册成功");
                Manager<NetManager>.Instance.SetTel(MessageCode.CJZH, "");
                Manager<NetManager>.Instance.SetTelCodeTime(m_ITxt_Phone.text, MessageCode.CJZH, 0);
                PlayerDataHolder.account = m_ITxt_Phone.text;
                PlayerDataHolder.password = m_ITxt_Password1.text;
                Manager<LoginManager>.Instance.OnEvent.Dispatch(LOGIN_TYPE_EVENT.UPDATE_ACCOUNT, null);
                // The inputs are cleared only after UPDATE_ACCOUNT has gone out, and before
                // CLOSE_ACCOUNT closes the panel through OnEvent.
                m_ITxt_Password1.text = m_ITxt_Password2.text = m_ITxt_Phone.text = m_ITxt_Verification.text = m_ITxt_QQInfo.text = "";

                Manager<LoginManager>.Instance.OnEvent.Dispatch(LOGIN_TYPE_EVENT.CLOSE_ACCOUNT, null);
            }
        }
    }
}
