/*
 * Collects a six-digit secondary security code through an on-screen number keypad and sends it as
 * a Proto_CS_Lock request through RoleManager. Open stores the target uid, mode, pet flag and slot
 * index. OnShow picks the prompt from the selected player's lockFlag and m_type, and wires the
 * code button to open SmallKeybordPanel. Keypad callbacks edit m_Txt_SecurityCode, closing the
 * keypad parses it into m_pass, and submit chooses between setting, unlocking or changing the
 * code.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SecurityCodePanel : UIPanel, IUIGeneral
{
    #region 模板方法

	public const string RESPATH = "assets/res/prefabs/ui/panels/securitycode/securitycodepanel.prefab";
	public ReferenceCollector collector;
	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
			InitGeneralObjects(collector);
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		UnityEngine.Object[] serializeReference = collector.ReferenceMap;
		this.m_Btn_Bg = serializeReference[0] as CustomButton;
		this.m_Txt_Message = serializeReference[1] as TMPro.TextMeshProUGUI;
		this.m_ITxt_SecurityCode = serializeReference[2] as TMPro.TMP_InputField;
		this.m_Btn_SecurityCode = serializeReference[3] as UnityEngine.UI.Button;
		this.m_Txt_SecurityCode = serializeReference[4] as TMPro.TextMeshProUGUI;
		this.m_Btn_Cancel = serializeReference[5] as CustomButton;
		this.m_Txt_CancelText = serializeReference[6] as TMPro.TextMeshProUGUI;
		this.m_Btn_Submit = serializeReference[7] as CustomButton;
		this.m_Txt_SubmitText = serializeReference[8] as TMPro.TextMeshProUGUI;
		this.m_Txt_SubTitle = serializeReference[9] as TMPro.TextMeshProUGUI;
	}

	public void ClearGeneralObjects()
	{
		this.collector = null;
		this.m_Btn_Bg = null;
		this.m_Txt_Message = null;
		this.m_ITxt_SecurityCode = null;
		this.m_Btn_SecurityCode = null;
		this.m_Txt_SecurityCode = null;
		this.m_Btn_Cancel = null;
		this.m_Txt_CancelText = null;
		this.m_Btn_Submit = null;
		this.m_Txt_SubmitText = null;
		this.m_Txt_SubTitle = null;
	}
	#endregion
	public CustomButton m_Btn_Bg;
	public TMPro.TextMeshProUGUI m_Txt_Message;
	public TMPro.TMP_InputField m_ITxt_SecurityCode;
	public UnityEngine.UI.Button m_Btn_SecurityCode;
	public TMPro.TextMeshProUGUI m_Txt_SecurityCode;
	public CustomButton m_Btn_Cancel;
	public TMPro.TextMeshProUGUI m_Txt_CancelText;
	public CustomButton m_Btn_Submit;
	public TMPro.TextMeshProUGUI m_Txt_SubmitText;
	public TMPro.TextMeshProUGUI m_Txt_SubTitle;

	private PlayerData m_playerData;
	private int m_haveIndex;
	private int m_type;
	private int m_pass;
	private bool m_isPet;
	private string m_uid;



	public SecurityCodePanel() : base(EUILayer.Popup, EUIRepelType.None, EUIRepelType.None, 0)
    {   }

	/// <summary>
	/// State is assigned before the parameterless Open() so it is in place for OnShow, which reads
	/// m_type; haveIndex is only sent in the unlock request.
	/// </summary>
	public void Open(string uid,int type, bool isPet,  int haveIndex = 0) {
		m_uid = uid;
		m_haveIndex = haveIndex;
		m_type = type;
		m_isPet = isPet;
		Open();
	}

	protected override void OnShow()
	{

		m_Btn_Bg.onClick.AddListener(Close);

		m_Btn_Submit.onClick.AddListener(OnClickSubmit);

		m_Btn_Cancel.onClick.AddListener(OnClickCancel);

		m_playerData = PlayerDataHolder.GetPlayerFromUid(PlayerDataHolder.SelectPlayerUid);

		// A lockFlag of 0 selects the set prompt whatever m_type is. Otherwise m_type 0 selects
		// the entry prompt and any other value the change prompt.
		if (m_playerData.lockFlag == 0)
		{
			m_Txt_Message.text = "设置二级安全密码";
		}
		else if (m_type == 0)
		{
			m_Txt_Message.text = "输入二级安全密码";
		}
		else
		{
			m_Txt_Message.text = "修改二级安全密码";
		}

		// The code is entered through the keypad button while the input field stays hidden, so the
		// keypad path never writes to m_ITxt_SecurityCode.
		m_Btn_SecurityCode.gameObject.SetActive(true);
		m_ITxt_SecurityCode.gameObject.SetActive(false);
		m_Btn_SecurityCode.onClick.AddListener(() => {
			var keybord = UIManager.GetUIPanel<SmallKeybordPanel>();
			keybord.Open(OnClickNum, null, OnClickDel, OnCloseKeyBord, new Vector2(437, 0));

		});


	}

	protected override void OnDestroy()
	{
		m_playerData = null;
	}

	private void OnClickSubmit()
	{
		// Rejects only when neither the input field text nor the keypad text has exactly six
		// characters. The value sent is m_pass, which is parsed when the keypad closes, not here.
		if (m_ITxt_SecurityCode.text.Length != 6 && m_Txt_SecurityCode.text.Length != 6)
		{
			Manager<NotifyManager>.Instance.Tip("请输入6位正确格式二级安全密码", false);
			return;
		}
		if (m_playerData.lockFlag == 0)
		{//设置安全码
			var proto = new Proto_CS_Lock();
			proto.Type = "设置安全码";
			proto.PassWd = m_pass;
			proto.KUid = m_uid;
			Manager<RoleManager>.Instance.SendSecurityInfo(proto);

		}
		else
		{
			// m_type 0 sends an unlock for a pet or an item at m_haveIndex. Any other value first
			// shows a verification prompt and sends the change request from its callback. That
			// callback reads m_pass and m_uid when it fires, after Close() below has already run.
			if (m_type == 0)
			{
				var proto = new Proto_CS_Lock();
				proto.Type =m_isPet?"解锁宠物": "解锁道具";
				proto.PassWd = m_pass;
				proto.Index = m_haveIndex;
				proto.KUid = m_uid;
				Manager<RoleManager>.Instance.SendSecurityInfo(proto);
			}
			else
			{
				//修改
				Manager<NotifyManager>.Instance.ShowVerificationMessage(MessageCode.EJMJ, m_uid, "确定修改二级安全密码？", "温馨提示", "确 定", "取 消", (string code) =>
				{
					
					var proto = new Proto_CS_Lock();
					proto.Type = "设置安全码";
					proto.PassWd = m_pass;
					proto.Code = code;
					proto.KUid = m_uid;

					Manager<RoleManager>.Instance.SendSecurityInfo(proto);
				});

			}
		}

		Close();
	}

	private void OnClickCancel()
	{
		Close();
	}

	private void OnInputCode(string Str)
	{

	}
	private void OnInputCodeEnd(string Str)
	{
		m_pass = Str.ToInt(0);
	}


	/// <summary>
	/// Appends one digit while fewer than six are shown; for example, "12345" plus 7 gives
	/// "123457", and later presses are ignored.
	/// </summary>
	private void OnClickNum(int num)
	{
		if (m_Txt_SecurityCode.text.Length < 6)
		{
			string str = m_Txt_SecurityCode.text + num;
			m_Txt_SecurityCode.text = str;
		}
	}

	private void OnClickDel()
	{
		string str = m_Txt_SecurityCode.text;
		if (str.Length > 0)
		{
			m_Txt_SecurityCode.text = str.Substring(0, str.Length - 1);
		}
	}

	/// <summary>
	/// Parses the keypad text with ToInt and a fallback of 0. As an int, a code such as "001234"
	/// becomes 1234, so leading zeros are not kept in m_pass.
	/// </summary>
	private void OnCloseKeyBord()
	{
		m_pass = m_Txt_SecurityCode.text.ToInt(0);
	}
}
