/// <summary>
/// One row of the stall sale log, showing time, description and price, with a button to claim the
/// entry. OnInit attaches the claim handler once. The handler reads the logInfo field when clicked,
/// so it sends the id from the most recent SetData. A claim sends a street-function message with a
/// fixed type string and the log id. The row itself does not change until SetData runs again.
/// </summary>
public class Com_StallSellLog : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/com_stallselllog.prefab";
	public ReferenceCollector collector;
	public UnityEngine.UI.Image m_Img_Single;
	public CustomButton m_Btn_Get;
	public TMPro.TextMeshProUGUI m_Txt_BtnName;
	public TMPro.TextMeshProUGUI m_Txt_time;
	public TMPro.TextMeshProUGUI m_Txt_describ;
	public Com_Money m_Com_Money;
	Proto_LogInfo logInfo;

	void OnInit()
	{
		m_Btn_Get.onClick.RemoveAllListeners();
		m_Btn_Get.onClick.AddListener(() =>
		{
			Proto_CS_Street ss = new Proto_CS_Street();
			ss.Type = "领取日志";
			ss.Id = logInfo.Id.ToString();
			Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, ss);
		});
	}

	public string GetResPath()
	{
		return RESPATH;
	}
	
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
	{
		ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
		if(referenceCollector != null)
		{
			InitGeneralObjects(referenceCollector);
		}
	}
	
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var referenceMap = collector.ReferenceMap;
		m_Img_Single = referenceMap[0] as UnityEngine.UI.Image;
		m_Btn_Get = referenceMap[1] as CustomButton;
		m_Txt_BtnName = referenceMap[2] as TMPro.TextMeshProUGUI;
		m_Txt_time = referenceMap[3] as TMPro.TextMeshProUGUI;
		m_Txt_describ = referenceMap[4] as TMPro.TextMeshProUGUI;
		m_Com_Money = new Com_Money();
		m_Com_Money.InitGeneralObjects(referenceMap[5] as ExportUI);
		OnInit();
	}

	public void ClearGeneralObjects()
	{
		collector = null;
		m_Img_Single = null;
		m_Btn_Get = null;
		m_Txt_BtnName = null;
		m_Txt_time = null;
		m_Txt_describ = null;
		m_Com_Money.ClearGeneralObjects();
		m_Com_Money = null;
	}
	
	public void SetData(Proto_LogInfo info, bool isDoubleNum)
	{
		logInfo = info;
		// The single-row image is shown only when isDoubleNum is false.
		m_Img_Single.gameObject.SetActive(!isDoubleNum);
		m_Txt_time.text = TimeFormat.GetDateTime(info.Time.ToString()).ToString("MM-dd HH:mm");
		m_Txt_describ.text = info.Buff;
		m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, (PROTO_CURRENCY)info.PricType, info.Pric, false, "#008000");
		// A Flg of 0 enables the button and shows the claim label. Any other value disables it and
		// shows the already-claimed label.
		m_Btn_Get.interactable = info.Flg == 0;
		m_Txt_BtnName.text = info.Flg == 0 ? "领取" : "已领取";

	}
}
