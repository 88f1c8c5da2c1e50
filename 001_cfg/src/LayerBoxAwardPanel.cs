/*
 * Shows the result of opening the layer box: up to ten reward slots flip into view, and a repeat
 * button lets the player open again with the same count. Open(info) stores the server reply, its
 * uid and the number of results, then shows the panel. OnShow wires the buttons, subscribes to
 * activity events and loads the cost config before the first RefreshUI. Later LAYER_BOX_AWARDS
 * events replace the stored reply and redraw in place. The panel only closes once the repeat
 * button is enabled again after the flip animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LayerBoxAwardPanel : UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/layerboxawardpanel.prefab";
	#region Attempt at ignoring when generating on 2024-09-20 14:17:05

	public ReferenceCollector collector = null;
	public Button m_Btn_Background = null;
	public Button m_Btn_Main = null;
	public Com_ChestAward m_Com_ChestAward1 = null;
	public Com_ChestAward m_Com_ChestAward2 = null;
	public Com_ChestAward m_Com_ChestAward3 = null;
	public Com_ChestAward m_Com_ChestAward4 = null;
	public Com_ChestAward m_Com_ChestAward5 = null;
	public Com_ChestAward m_Com_ChestAward6 = null;
	public Com_ChestAward m_Com_ChestAward7 = null;
	public Com_ChestAward m_Com_ChestAward8 = null;
	public Com_ChestAward m_Com_ChestAward9 = null;
	public Com_ChestAward m_Com_ChestAward10 = null;
	public Com_Money m_Com_Money = null;
	public CustomButton m_Btn_Again = null;
	public CustomButton m_Btn_Close = null;

	public string GetResPath()
    {
		return RESPATH; 
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, so every field stays null.
    /// </summary>
    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
		return;
	}

	/// <summary>
	/// Fields are bound by fixed ReferenceMap positions 0 to 14, so the order of references in the
	/// prefab must match these indices exactly.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		System.Object obj;
		obj = collector.ReferenceMap[0];
		m_Btn_Background = obj as Button;
		obj = collector.ReferenceMap[1];
		m_Btn_Main = obj as Button;
		m_Com_ChestAward1 = new Com_ChestAward();
		obj = collector.ReferenceMap[2];
		m_Com_ChestAward1.InitGeneralObjects(obj as ExportUI);
		m_Com_ChestAward2 = new Com_ChestAward();
		obj = collector.ReferenceMap[3];
		m_Com_ChestAward2.InitGeneralObjects(obj as ExportUI);
		m_Com_ChestAward3 = new Com_ChestAward();
		obj = collector.ReferenceMap[4];
		m_Com_ChestAward3.InitGeneralObjects(obj as ExportUI);
		m_Com_ChestAward4 = new Com_ChestAward();
		obj = collector.ReferenceMap[5];
		m_Com_ChestAward4.InitGeneralObjects(obj as ExportUI);
		m_Com_ChestAward5 = new Com_ChestAward();
		obj = collector.ReferenceMap[6];
		m_Com_ChestAward5.InitGeneralObjects(obj as ExportUI);
		m_Com_ChestAward6 = new Com_ChestAward();
		obj = collector.ReferenceMap[7];
		m_Com_ChestAward6.InitGeneralObjects(obj as ExportUI);
		m_Com_ChestAward7 = new Com_ChestAward();
		obj = collector.ReferenceMap[8];
		m_Com_ChestAward7.InitGeneralObjects(obj as ExportUI);
		m_Com_ChestAward8 = new Com_ChestAward();
		obj = collector.ReferenceMap[9];
		m_Com_ChestAward8.InitGeneralObjects(obj as ExportUI);
		m_Com_ChestAward9 = new Com_ChestAward();
		obj = collector.ReferenceMap[10];
		m_Com_ChestAward9.InitGeneralObjects(obj as ExportUI);
		m_Com_ChestAward10 = new Com_ChestAward();
		obj = collector.ReferenceMap[11];
		m_Com_ChestAward10.InitGeneralObjects(obj as ExportUI);
		m_Com_Money = new Com_Money();
		obj = collector.ReferenceMap[12];
		m_Com_Money.InitGeneralObjects(obj as ExportUI);
		obj = collector.ReferenceMap[13];
		m_Btn_Again = obj as CustomButton;
		obj = collector.ReferenceMap[14];
		m_Btn_Close = obj as CustomButton;
		return;
	}

	/// <summary>
	/// Calls each wrapper's ClearGeneralObjects before dropping it, so it assumes
	/// InitGeneralObjects has run; otherwise the wrapper fields are still null.
	/// </summary>
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Btn_Background = null;
		m_Btn_Main = null;
		m_Com_ChestAward1.ClearGeneralObjects();
		m_Com_ChestAward1 = null;
		m_Com_ChestAward2.ClearGeneralObjects();
		m_Com_ChestAward2 = null;
		m_Com_ChestAward3.ClearGeneralObjects();
		m_Com_ChestAward3 = null;
		m_Com_ChestAward4.ClearGeneralObjects();
		m_Com_ChestAward4 = null;
		m_Com_ChestAward5.ClearGeneralObjects();
		m_Com_ChestAward5 = null;
		m_Com_ChestAward6.ClearGeneralObjects();
		m_Com_ChestAward6 = null;
		m_Com_ChestAward7.ClearGeneralObjects();
		m_Com_ChestAward7 = null;
		m_Com_ChestAward8.ClearGeneralObjects();
		m_Com_ChestAward8 = null;
		m_Com_ChestAward9.ClearGeneralObjects();
		m_Com_ChestAward9 = null;
		m_Com_ChestAward10.ClearGeneralObjects();
		m_Com_ChestAward10 = null;
		m_Com_Money.ClearGeneralObjects();
		m_Com_Money = null;
		m_Btn_Again = null;
		m_Btn_Close = null;
	}

	#endregion



	#region Attempt at ignoring when generating on 2024-09-20 14:17:05
	/// <summary>
	/// Latest server reply. Its List holds one entry per opened reward and sets both how many slots
	/// are shown and OpenTimes.
	/// </summary>
	private Proto_SC_LayerBox m_Info;
	private string m_Uid;
	/// <summary>
	/// Built in OnShow from the ten slot fields in display order. RefreshUI fills it by index, so a
	/// reply must hold at most ten entries.
	/// </summary>
	private Com_ChestAward[] m_AwardPrefabs;
	/// <summary>
	/// Number of results in the last reply. 1 selects the single-open cost and request type 1, and
	/// any other count selects the ten-open cost and type 2.
	/// </summary>
	private int OpenTimes;
	private cfg.Active.TbLayerBoxBaseConfig m_moneyConfig;
	#endregion

	public LayerBoxAwardPanel() : base(EUILayer.TopLayer, EUIRepelType.OnlyInputAndSound, EUIRepelType.OnlyInputAndSound)
	{
	}

	/// <summary>
	/// Use this instead of the bare Open so that m_Info, m_Uid and OpenTimes are set before OnShow
	/// runs RefreshUI.
	/// </summary>
	public void Open(Proto_SC_LayerBox info)
    {
        m_Info = info;
		this.m_Uid = this.m_Info.KUid;
		this.OpenTimes = this.m_Info.List.Count;
		Open();
    }

    #region Attempt at ignoring when generating on 2024-09-20 14:17:05
    protected override void OnShow()
	{

        m_Btn_Close.onClick.AddListener(CloseSelf);
		// This array must exist before RefreshUI, which iterates it.
		this.m_AwardPrefabs = new Com_ChestAward[]
		{
			this.m_Com_ChestAward1, this.m_Com_ChestAward2, this.m_Com_ChestAward3, this.m_Com_ChestAward4, this.m_Com_ChestAward5,
			this.m_Com_ChestAward6, this.m_Com_ChestAward7, this.m_Com_ChestAward8, this.m_Com_ChestAward9, this.m_Com_ChestAward10
		};

		this.TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent));

		// The label follows the last open: a single result offers another single open, otherwise a
		// ten open.
		this.m_Btn_Again.Title.text = (this.OpenTimes == 1 ? "开启一次" : "开启十次");
		// Cost and currency are read at click time from m_moneyConfig, which is assigned further
		// down in OnShow before any click can happen. Example: with OpenTimes 10, it checks
		// TenCost[0].Count against the balance of currency TenCost[0].Id and sends type 2; a
		// shortfall only shows a tip.
		m_Btn_Again.onClick.AddListener(() =>
		{  
			int openType = this.OpenTimes == 1 ? 1 : 2;
			int cost = this.OpenTimes == 1 ? this.m_moneyConfig.SingleCost[0].Count : this.m_moneyConfig.TenCost[0].Count;
			int own = Manager<RoleManager>.Instance.GetCurrenyNum(this.m_Uid, 
				this.OpenTimes == 1 ? (PROTO_CURRENCY)this.m_moneyConfig.SingleCost[0].Id : (PROTO_CURRENCY)this.m_moneyConfig.TenCost[0].Id);
			if (cost <= own)
			{
				Manager<ActivityManager>.Instance.SendLayerBox(this.m_Uid, openType);
			}
			else
			{
				Manager<NotifyManager>.Instance.Tip("您的货币不足", false);
			}
		});
		// Must come before RefreshUI, which reads the cost entries from this config.
		this.m_moneyConfig = Manager<cfg.ConfigManager>.Instance.GetTbLayerBoxBaseConfig();
		RefreshUI();
	}

	protected override void OnDestroy()
	{
		m_moneyConfig = null;
	}

	private void RefreshUI()
	{
		// Hides every visible slot and turns it 90 degrees about Y so it stands edge-on. The tween
		// below turns it back to zero, which gives the flip-in effect.
		for (int i = 0; i < this.m_AwardPrefabs.Length; i++)
		{
			if (this.m_AwardPrefabs[i].collector.gameObject.activeSelf)
			{
				this.m_AwardPrefabs[i].collector.gameObject.SetActive(false);
				this.m_AwardPrefabs[i].collector.transform.rectTransform().Rotate(new Vector3(0f, 90f, 0f));
			}
		}
		// Disabled for 0.8 s, longer than the 0.5 s tween. CloseSelf checks the same flag, so the
		// panel can neither reopen nor close mid-animation.
		this.m_Btn_Again.interactable = false;
		// Slot i shows reply entry i. With 3 entries, slots 0 to 2 flip in and the rest stay
		// hidden.
		for (int i = 0; i < this.m_Info.List.Count; i++)
		{
			this.m_AwardPrefabs[i].SetData(this.m_Info.List[i]);
			this.m_AwardPrefabs[i].collector.gameObject.SetActive(true);
			this.m_AwardPrefabs[i].collector.transform.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.InOutSine).SetAutoKill();
		}
		CommonUtils.DelaySecondDoAction(0.8f, delegate ()
		{
			this.m_Btn_Again.interactable = true;
		});

		// The cost line shows the price of repeating the same kind of open, in green.
		var type = (PROTO_CURRENCY)(this.OpenTimes == 1 ? this.m_moneyConfig.SingleCost[0].Id : this.m_moneyConfig.TenCost[0].Id);
		var cost = (this.OpenTimes == 1 ? this.m_moneyConfig.SingleCost[0].Count : this.m_moneyConfig.TenCost[0].Count);
		this.m_Com_Money.SetData(this.m_Uid, type, cost, true, "#008000");
	}

	/// <summary>
	/// m_Info is replaced by the payload for every LAYER_BOX_AWARDS event, but only a Type equal to
	/// the open-box string updates uid and count and redraws.
	/// </summary>
	private void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
	{
		if (type == ACTIVITY_TYPE_EVENT.LAYER_BOX_AWARDS)
		{
			m_Info = obj as Proto_SC_LayerBox;
			if (m_Info.Type == "开启宝匣")
            {
				this.m_Uid = this.m_Info.KUid;
				this.OpenTimes = this.m_Info.List.Count;
				RefreshUI();
            }
		}
	}

	/// <summary>
	/// Ignores clicks while the repeat button is disabled, which covers the 0.8 s after each
	/// redraw.
	/// </summary>
	private void CloseSelf()
	{
		if (this.m_Btn_Again.interactable)
		{
			Close();
		}
	}
	#endregion
}
