/*
 * A verification-code dialog for a phone number. Open(obj) stores a VerificationMessageData, and
 * OnShow subscribes to notify events, starts a timer bound to OnTimeCall, fills texts from the
 * data and the phone field from the account, and locks the phone field and get-code button while
 * an earlier request's cooldown is still running. Get-code checks the number and sends it through
 * NetManager. OnTelCodeCallback reads the JSON reply, and on success it stores the phone and an
 * expiry 60 seconds ahead and restarts the timer. Each tick recomputes the remaining time from
 * that stored expiry and unlocks the controls once it runs out. Submit passes the typed code to
 * the data's callback and closes.
 */
using System;
using System.Collections.Generic;
using Hotfix.Core;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class messageCodePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/messagecodepanel.prefab";
    
    public ReferenceCollector collector;
    //窗口关闭按钮
    public CustomButton m_Btn_Bg;
    //提示信息
    public TextMeshProUGUI m_Txt_Message;
    //输入框
    public TMP_InputField m_ITxt_PhoneNumber; 
    public TMP_InputField m_ITxt_CodeNumber; 
    //取消按钮
    public CustomButton m_Btn_Cancel;
    public TextMeshProUGUI m_Txt_CancelText;
    //确定按钮
    public CustomButton m_Btn_Submit;
    public TextMeshProUGUI m_Txt_SubmitText;
    //获取验证码按钮
    public CustomButton m_Btn_GetCode;
    /// <summary>
    /// Used as the window title by SetTitle.
    /// </summary>
    public TextMeshProUGUI m_Txt_SubTitle;
    
    
        public string GetResPath()
        {
            return RESPATH;
        }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        
        var go = collector.ReferenceMap;
        m_Btn_Bg = go[0] as CustomButton;
        m_Txt_Message = go[1] as TextMeshProUGUI;
        m_ITxt_PhoneNumber = go[2] as TMP_InputField;
        m_ITxt_CodeNumber = go[3] as TMP_InputField;
        m_Btn_Cancel = go[4] as CustomButton;
        m_Txt_CancelText = go[5] as TextMeshProUGUI;
        m_Btn_Submit = go[6] as CustomButton;
        m_Txt_SubmitText = go[7] as TextMeshProUGUI;
        m_Btn_GetCode = go[8] as CustomButton;
        m_Txt_SubTitle = go[9] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Txt_Message = null;
        m_ITxt_PhoneNumber = null;
        m_ITxt_CodeNumber = null;
        m_Btn_Cancel = null;
        m_Txt_CancelText = null;
        m_Btn_Submit = null;
        m_Txt_SubmitText = null;
        m_Btn_GetCode = null;
        m_Txt_SubTitle = null;
        
    }
    
        public messageCodePanel() : base(EUILayer.Top, EUIRepelType.None)
        {
        }
        
        /// <summary>
        /// Invoked and cleared on hide; only OnCancel assigns it.
        /// </summary>
        private Action m_CancelCallback;
        /// <summary>
        /// Set from the data's _callback in OnShow and given the entered code.
        /// </summary>
        public Action<string> m_SubmitCallback;
        
        /// <summary>
        /// 打开
        /// </summary>
        public void Open(object _obj)
        {
            // OnShow dereferences this, so the object must be a VerificationMessageData.
            m_messageBoxData = _obj as VerificationMessageData;
            Open();
        }
        
        private MEventHandle m_EventHandle;
        
        private Timer m_Timer;
        private VerificationMessageData m_messageBoxData;
        
        protected override void OnShow()
        {
            m_EventHandle = Manager<NotifyManager>.Instance.OnEvent.Add(OnEvent);
            m_Timer = Timer.Create(OnTimeCall, 1f, -1, true, 1);
            string tel = Manager<NetManager>.Instance.GetTel(m_messageBoxData.type);
            // Remaining seconds are the stored expiry minus now: expiry 1000 and now 970 give 30,
            // shown as 重新获取(30) with the controls locked.
            long lastTimespan = Manager<NetManager>.Instance.GetTelCodeTime(tel, m_messageBoxData.type) - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (lastTimespan > 0)
            {
                m_Btn_GetCode.Title.text = string.Format("重新获取({0})",lastTimespan);
                m_ITxt_PhoneNumber.interactable = false;
                m_Btn_GetCode.interactable = false;
            }
            // Started even with no cooldown; the first tick then finds the time expired and
            // unlocks the controls.
            m_Timer.Start();
            m_Btn_GetCode.onClick.AddListener(OnClickGetCode);
            m_Btn_Submit.onClick.AddListener(OnClickSubmit);
            m_Btn_Cancel.onClick.AddListener(OnClickHide);
            m_Btn_Bg.onClick.AddListener(OnClickHide);
            // The code field is cleared on each show, and the phone field is refilled from the
            // account below.
            m_ITxt_CodeNumber.text = "";
            
            SetType(MessageBoxType.Confirm);
            SetTitle(m_messageBoxData.winTitle);
            SetContent(m_messageBoxData.msgContent);
            SetButtonText(m_messageBoxData.txtBtnSubmit,m_messageBoxData.txtBtnCancel);
            // Stores the data's callback as the submit handler.
            OnConfirm(m_messageBoxData._callback);
            m_ITxt_PhoneNumber.text = PlayerDataHolder.account;
        }
    
        protected override void OnDestroy()
        {
            // Unsubscribes with the handle saved in OnShow, then destroys the timer.
            Manager<NotifyManager>.Instance.OnEvent.Remove(m_EventHandle);
            m_EventHandle = null;
            m_Btn_Submit.interactable = true;
            if (m_Timer != null) {
                m_Timer.Destroy();
                m_Timer = null;
            }
        }
        
        private void OnClickSubmit()
        {
            if (string.IsNullOrEmpty(m_ITxt_CodeNumber.text))
            {
                Manager<NotifyManager>.Instance.Tip("验证码不能为空");
                return;
            }
            // Receives the raw text, and the panel closes whatever the callback does.
            m_SubmitCallback?.Invoke(m_ITxt_CodeNumber.text);
            Close();
        }
        
        private void OnClickGetCode()
        {
            // The number must be exactly 11 characters and pass LoginManager's check, and the
            // button stays disabled until the reply arrives.
            if (m_ITxt_PhoneNumber.text.Length == 11 && Manager<LoginManager>.Instance.ValidateMobileNumber(m_ITxt_PhoneNumber.text))
            {
                Manager<NetManager>.Instance.SendCode(m_messageBoxData.type, m_ITxt_PhoneNumber.text, m_messageBoxData.m_Uid, OnTelCodeCallback);
                m_Btn_GetCode.interactable = false;
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("非法的手机号码");
            }
        }
        
        private void OnClickHide()
        {
            m_CancelCallback?.Invoke();
            m_CancelCallback = null; // 清除回调
            // The phone field is cleared so the next show starts from the account value.
            m_ITxt_PhoneNumber.text = "";
            Close();
        }
        private void OnEvent(NOTIFY_TYPE_EVENT type , object _obj)
        {
            // Another SHOW_MESSAGEBOX while open reopens the panel with the new data.
            if(type == NOTIFY_TYPE_EVENT.SHOW_MESSAGEBOX)
            {
                Open(_obj);
            }
        }
        
        private void SetType(MessageBoxType type)
        {
            switch (type)
            {
                    case  MessageBoxType.Confirm:
                    m_Btn_Cancel.gameObject.SetActive(true);
                    break;
                    case MessageBoxType.Hint:
                    m_Btn_Cancel.gameObject.SetActive(false);
                    break;
            }
        }
        private void SetTitle(string str)
        {
            // Only an exactly empty string gets the default title; any other value is used as
            // given.
            if (str == "")
            {
                m_Txt_SubTitle.text = "温馨提示";
                return;
            }
            m_Txt_SubTitle.text = str;
        }
        private void SetContent(string content)
        {
            m_Txt_Message.text = content;
        }
        private void SetButtonText(string confirmText , string cancelText)
        {
            m_Txt_SubmitText.text = confirmText;
            m_Txt_CancelText.text = cancelText;
        }
        private void OnConfirm( Action<string> callback)
        {
            m_SubmitCallback = callback;
        }
        private void OnCancel( Action callback)
        {
            m_CancelCallback = callback;
        }
        /// <summary>
        /// 获取验证码回调
        /// </summary>
        /// <param name="flg">是否发送成功</param>
        /// <param name="json">返回消息</param>
        private void OnTelCodeCallback(bool flg, string json)
        {
            // Re-enabled first; the success branch locks it again for the cooldown.
            m_Btn_GetCode.interactable = true;
            if (flg)
            {
                // The reply is read as a flat string dictionary with state and msg keys, where
                // state 0 only shows msg and state 1 also starts the cooldown.
                var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                if (data["state"].Equals("0"))
                {
                    Manager<NotifyManager>.Instance.Tip(data["msg"]);
                }
                else if (data["state"].Equals("1"))
                {
                    Manager<NotifyManager>.Instance.Tip(data["msg"]);
                    Manager<NetManager>.Instance.SetTel(m_messageBoxData.type, m_ITxt_PhoneNumber.text);
                    // The expiry is stored per phone and type, so reopening the panel resumes the
                    // countdown through OnShow.
                    Manager<NetManager>.Instance.SetTelCodeTime(m_ITxt_PhoneNumber.text, m_messageBoxData.type, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
                    m_ITxt_PhoneNumber.interactable = false;
                    m_Btn_GetCode.interactable = false;
                    m_Btn_GetCode.Title.text = string.Format("重新获取({0})", 60);
                    m_Timer.ReStart();
                }
            }
        }
        
        /// <summary>
        /// Works from the stored expiry on every tick instead of keeping a local counter.
        /// </summary>
        private void OnTimeCall(){
            string tel = Manager<NetManager>.Instance.GetTel(m_messageBoxData.type);
            long lastTimespan = Manager<NetManager>.Instance.GetTelCodeTime(tel, m_messageBoxData.type) - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Example: expiry 1060 and now 1000 give 60, shown as 59; once the difference reaches
            // 0 it becomes -1, the controls unlock and the timer stops.
            lastTimespan--;
            if (lastTimespan < 0)
            {
                m_ITxt_PhoneNumber.interactable = true;
                m_Btn_GetCode.interactable = true;
                m_Btn_GetCode.Title.text = "获取验证码";
                m_Timer.Stop();
            }
            else
            {
                m_Btn_GetCode.Title.text = string.Format("重新获取({0})", lastTimespan);
                m_ITxt_PhoneNumber.interactable = false;
                m_Btn_GetCode.interactable = false;
            }
        }
}
