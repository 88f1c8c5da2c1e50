/*
 * Resets an account password by phone verification: the user requests an SMS code for a phone
 * number, types the code and a new password twice, then submits. The code cooldown is stored
 * through NetManager as a Unix end time for the phone and MessageCode.XGMM, so reopening the panel
 * resumes the countdown. A one-second Timer rereads that time each tick, updates the label and
 * re-enables input when it runs out. Submitting validates the fields locally and calls
 * ChangePassword; on success the new credentials go into PlayerDataHolder, the cooldown is
 * cleared, and a CLOSE_PASSWORD event makes this panel close itself through its own listener.
 */
using System.Collections.Generic;
using Hotfix.Core;
using JetBrains.Annotations;
using Moli;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

[UsedImplicitly]
public class PasswordPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/loginpanel/passwordpanel.prefab";
    public ReferenceCollector collector;
    public TMP_InputField m_ITxt_Phone;
    public TMP_InputField m_ITxt_Verification;
    public CustomButton m_Btn_VerificationCode;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Countdown;
    public TMP_InputField m_ITxt_Password1;
    public TMP_InputField m_ITxt_Password2;
    public CustomButton m_Btn_Return;
    public CustomButton m_Btn_Register;

    /// <summary>
    /// Ticks OnTimeCall; created in OnShow, restarted when a cooldown begins and destroyed in
    /// OnDestroy.
    /// </summary>
    private Timer m_Timer;
    private int m_Count;

    #region 模板方法

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var _Collector = collectorObj.GetComponent<ReferenceCollector>();
        if (_Collector != null)
        {
            InitGeneralObjects(_Collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_ITxt_Phone = objs[0] as TMP_InputField;
        m_ITxt_Verification = objs[1] as TMP_InputField;
        m_Btn_VerificationCode = objs[2] as CustomButton;
        m_Txt_Name = objs[3] as TextMeshProUGUI;
        m_Txt_Countdown = objs[4] as TextMeshProUGUI;
        m_ITxt_Password1 = objs[5] as TMP_InputField;
        m_ITxt_Password2 = objs[6] as TMP_InputField;
        m_Btn_Return = objs[7] as CustomButton;
        m_Btn_Register = objs[8] as CustomButton;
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
        m_Btn_Return = null;
        m_Btn_Register = null;
    }

    #endregion

    public PasswordPanel() : base(EUILayer.Center, EUIRepelType.None, EUIRepelType.None)
    {
    }

    protected override void OnShow()
    {
        // The same login event source later carries CLOSE_PASSWORD, which closes this panel.
        TrustEventHandle(Manager<LoginManager>.Instance.OnEvent.Add(OnEvent));

        m_Btn_Register.onClick.AddListener(OnClickRegister);
        m_Btn_Return.onClick.AddListener(Close);
        m_Btn_VerificationCode.onClick.AddListener(OnClickVerificationCode);

        m_Txt_Name.gameObject.SetActive(true);
        m_Txt_Countdown.gameObject.SetActive(false);

        // The remembered phone is restored so a cooldown still running from an earlier request
        // keeps the input locked.
        m_Timer = Timer.Create(OnTimeCall, 1f, -1);
        m_ITxt_Phone.text = Manager<NetManager>.Instance.GetTel(MessageCode.XGMM);
        if (!string.IsNullOrEmpty(m_ITxt_Phone.text) && m_ITxt_Phone.text.Length == 11)
        {
            // Remaining seconds are the stored end time minus now, e.g. end 1000 and now 970 show
            // 30.
            var leftTime = Manager<NetManager>.Instance.GetTelCodeTime(m_ITxt_Phone.text, MessageCode.XGMM) -
                          System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (leftTime > 0)
            {
                m_ITxt_Phone.interactable = false;
                m_Btn_VerificationCode.interactable = false;

                m_Txt_Name.gameObject.SetActive(false);
                m_Txt_Countdown.gameObject.SetActive(true);

                m_Txt_Countdown.text = $"重新获取({leftTime})";
                m_Timer.ReStart();
            }
        }
    }

    protected override void OnDestroy()
    {
        // Inputs, including both passwords, are blanked so a later show does not start with old
        // values.
        m_ITxt_Password1.text = m_ITxt_Password2.text = m_ITxt_Phone.text = m_ITxt_Verification.text = "";
        if (m_Timer != null)
        {
            m_Timer.Destroy();
            m_Timer = null;
        }
    }

    /// <summary>
    /// 事件监听
    /// </summary>
    private void OnEvent(LOGIN_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case LOGIN_TYPE_EVENT.CLOSE_PASSWORD:
                Close();
                break;
        }
    }

    /// <summary>
    /// 计时回调
    /// </summary>
    private void OnTimeCall()
    {
        // The time is recomputed from the stored end time each tick, not counted down in memory,
        // then lowered by one: end minus now of 5 shows 4, and 0 becomes -1, which unlocks the
        // inputs.
        var tel = Manager<NetManager>.Instance.GetTel(MessageCode.XGMM);
        var leftTime = Manager<NetManager>.Instance.GetTelCodeTime(tel, MessageCode.XGMM) -
                      System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        leftTime--;
        if (leftTime < 0)
        {
            m_ITxt_Phone.interactable = true;
            m_Btn_VerificationCode.interactable = true;

            m_Txt_Name.gameObject.SetActive(true);
            m_Txt_Countdown.gameObject.SetActive(false);

            // Stops ticking until a new code request or a later show restarts it.
            m_Timer.Stop();
        }
        else
        {
            m_Txt_Countdown.text = $"重新获取({leftTime})";
        }
    }

    /// <summary>
    /// 注册点击
    /// </summary>
    private void OnClickRegister()
    {
        // Checks run in this order and the first failure shows its tip and stops.
        if (string.IsNullOrWhiteSpace(m_ITxt_Password1.text))
        {
            Manager<NotifyManager>.Instance.Tip("密码不能为空");
            return;
        }

        if (m_ITxt_Password2.text.Length < 6)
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

        if (m_ITxt_Phone.text.Length < 11)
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

        // Compared with string.Equals, so the match is exact and case-sensitive.
        if (!m_ITxt_Password1.text.Equals(m_ITxt_Password2.text))
        {
            Manager<NotifyManager>.Instance.Tip("两次密码不一致");
            return;
        }

        Manager<NetManager>.Instance.ChangePassword(m_ITxt_Phone.text, m_ITxt_Password1.text, m_ITxt_Phone.text,
            m_ITxt_Verification.text, OnRegisterCallback);
    }
    
    /// <summary>
    /// 验证码回调
    /// </summary>
    private void OnTelCodeCallback(bool flg, string json)
    {
        // The button is re-enabled first so a failed request can be retried; a successful one
        // disables it again below.
        m_Btn_VerificationCode.interactable = true;
        if (flg)
        {
            // The response is read as a flat JSON object of strings, with "state" "0" for failure
            // and "1" for success, each with a "msg".
            var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            if (data["state"].Equals("0"))
            {
                Manager<NotifyManager>.Instance.Tip(data["msg"]);
            }
            else if (data["state"].Equals("1"))
            {
                Manager<NotifyManager>.Instance.Tip(data["msg"]);
                Manager<NetManager>.Instance.SetTel(MessageCode.XGMM, m_ITxt_Phone.text);
                // The cooldown ends 60 seconds from now, which matches the starting label below
                // and what OnShow and OnTimeCall read back.
                Manager<NetManager>.Instance.SetTelCodeTime(m_ITxt_Phone.text, MessageCode.XGMM,
                    System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);

                m_ITxt_Phone.interactable = false;
                m_Btn_VerificationCode.interactable = false;

                m_Txt_Name.gameObject.SetActive(false);
                m_Txt_Countdown.gameObject.SetActive(true);

                m_Txt_Countdown.text = "重新获取(60)";
                m_Timer.ReStart();
            }
        }
    }

    /// <summary>
    /// 验证码点击
    /// </summary>
    private void OnClickVerificationCode()
    {
        // The number must be exactly 11 characters and pass LoginManager's check before a code is
        // requested.
        if (m_ITxt_Phone.text.Length == 11 && Manager<LoginManager>.Instance.ValidateMobileNumber(m_ITxt_Phone.text))
        {
            Manager<NetManager>.Instance.SendCode(MessageCode.XGMM, m_ITxt_Phone.text, "", OnTelCodeCallback);
            // Disabled while the request is pending; OnTelCodeCallback decides whether it stays
            // disabled.
            m_Btn_VerificationCode.interactable = false;
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("手机号码不对哟！");
        }
    }

    /// <summary>
    /// 注册回调，
    /// </summary>
    private void OnRegisterCallback(bool flg, string json)
    {
        if (flg)
        {
            var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            if (data["state"].Equals("0"))
            {
                Manager<NotifyManager>.Instance.Tip(data["msg"], false);
            }
            else if (data["state"].Equals("1"))
            {
                Manager<NotifyManager>.Instance.Tip("找回密码成功", false);
                // Clearing the stored phone and cooldown means the next show starts with no
                // countdown.
                Manager<NetManager>.Instance.SetTel(MessageCode.XGMM, "");
                Manager<NetManager>.Instance.SetTelCodeTime(m_ITxt_Phone.text, MessageCode.XGMM, 0);
                PlayerDataHolder.account = m_ITxt_Phone.text;
                PlayerDataHolder.password = m_ITxt_Password1.text;
                // UPDATE_ACCOUNT is dispatched after PlayerDataHolder holds the new credentials,
                // and CLOSE_PASSWORD comes last; this panel's OnEvent closes it.
                Manager<LoginManager>.Instance.OnEvent.Dispatch(LOGIN_TYPE_EVENT.UPDATE_ACCOUNT);
                m_ITxt_Password1.text = m_ITxt_Password2.text = m_ITxt_Phone.text = m_ITxt_Verification.text = "";
                Manager<LoginManager>.Instance.OnEvent.Dispatch(LOGIN_TYPE_EVENT.CLOSE_PASSWORD);
            }
        }
    }
}
