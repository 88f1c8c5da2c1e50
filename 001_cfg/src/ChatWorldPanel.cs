/*
 * A dialog for writing a paid world broadcast for the player identified by the uid passed to Open.
 * OnShow wires the input and button listeners, clears the input and sets up the money display for
 * the crystal cost m_Num. Typing updates the remaining-character counter. Send checks that the
 * player can pay and that the text has no color tag, then hands the text to NotifyManager and
 * closes. Preview runs the same tag check and shows the message locally through BroadcastAdd,
 * without any payment check.
 */
using Moli;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;


public class ChatWorldPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/chatworldpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_BackGround;
    public TextMeshProUGUI m_Txt_Count;
    public Com_Money m_Com_Money;
    public TMP_InputField m_ITxt_Input;
    public CustomButton m_Btn_Close;
    public CustomButton m_Btn_Preview;
    public CustomButton m_Btn_Send;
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

    /// <summary>
    /// The slot order is fixed: background button, counter text, money component, input field, then
    /// the Close, Preview and Send buttons at slots 4 to 6.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] mMap = collector.ReferenceMap;
        {
            this.m_Btn_BackGround = mMap[0] as Button;
        }
        {
            this.m_Txt_Count = mMap[1] as TextMeshProUGUI;
        }
        {
            {
                Com_Money com = new Com_Money();
                com.InitGeneralObjects(mMap[2] as Moli.ExportUI);
                this.m_Com_Money = com;
            }
        }
        {
            this.m_ITxt_Input = mMap[3] as TMP_InputField;
        }
        {
            this.m_Btn_Close = mMap[4] as CustomButton;
        }
        {
            this.m_Btn_Preview = mMap[5] as CustomButton;
        }
        {
            this.m_Btn_Send = mMap[6] as CustomButton;
        }
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Btn_BackGround = null;
        this.m_Txt_Count = null;
        this.m_Com_Money.ClearGeneralObjects();
        this.m_Com_Money = null;
        this.m_ITxt_Input = null;
        this.m_Btn_Close = null;
        this.m_Btn_Preview = null;
        this.m_Btn_Send = null;
    }
    /// <summary>
    /// Both values are set by Open(string, int) and reset in OnDestroy, so Open must be called
    /// before the panel shows.
    /// </summary>
    private string m_Uid;
    private int m_Num;
    public ChatWorldPanel() : base(EUILayer.Dialog, EUIRepelType.empty, EUIRepelType.empty)
    {
    }

    public void Open(string uid, int num)
    {
        m_Uid = uid;
        m_Num = num;
        this.Open();
    }

    protected override void OnShow()
    {
        // Both the Close button and the background button close the dialog.
        m_ITxt_Input.onValueChanged.AddListener(OnInputChangedCallback);
        m_Btn_Send.onClick.AddListener(OnClickSend);
        m_Btn_Preview.onClick.AddListener(OnClickPreview);
        m_Btn_Close.onClick.AddListener(this.Close);
        m_Btn_BackGround.onClick.AddListener(this.Close);
        this.m_ITxt_Input.text = "";
        // Passes the sender uid, the combined crystal currency, the cost m_Num, a true flag and a
        // green hex color to the money component, which later reports IsFlag for the Send check.
        m_Com_Money.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, m_Num, true, "#008000");
    }

    protected override void OnDestroy()
    {
        m_Uid = "";
        m_Num = 0;
    }
    void OnInputChangedCallback(string value)
    {
        // The remaining count is characterLimit minus the current length; a limit of 50 with 12
        // characters typed shows 38. With a limit of 0 the result is negative, for example -5 for
        // five characters.
        int num = m_ITxt_Input.characterLimit - m_ITxt_Input.text.Length;
        m_Txt_Count.text = string.Format("还剩下<color=#39ff9b>{0}</color>个字", num);
    }

    void OnClickSend()
    {
        // IsFlag from the money component decides whether the send goes ahead. When it is false, a
        // missing-currency tip is shown for the component's m_Num and the dialog stays open.
        if (m_Com_Money.IsFlag == true)
        {
            // Text containing the "<color=#" substring is rejected: a tip is shown, the input is
            // cleared and the dialog stays open without sending.
            if (m_ITxt_Input.text.IndexOf("<color=#") != -1)
            {
                Manager<NotifyManager>.Instance.Tip("请勿输入非法字符");
                this.m_ITxt_Input.text = "";
                return;
            }
            Manager<NotifyManager>.Instance.SendBroadcast(m_Uid, m_ITxt_Input.text);
            Close();
        }
        else
        {
            Manager<NotifyManager>.Instance.NotCurrencyTip(PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, m_Com_Money.m_Num);
        }
    }
    void OnClickPreview()
    {
        // Uses the same color-tag check as Send, but with no currency check; an empty input shows
        // a prompt instead of a preview.
        if (m_ITxt_Input.text.IndexOf("<color=#") != -1)
        {
            Manager<NotifyManager>.Instance.Tip("请勿输入非法字符");
            this.m_ITxt_Input.text = "";
            return;
        }
        if (m_ITxt_Input.text.Length > 0)
        {
            PlayerData mPlayerData = PlayerDataHolder.GetPlayerFromUid(m_Uid);
            // The sender name comes from the uid's player data and is wrapped in a fixed cyan
            // color tag before being passed on with the typed text.
            Manager<NotifyManager>.Instance.BroadcastAdd("<color=#02d3d2>" + mPlayerData.name + "</color>", m_ITxt_Input.text, 0, 1, 1);
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("请输入内容再预览");
        }
    }
}
