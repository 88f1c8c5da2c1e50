/*
 * Fills one bounty-task entry: the reference collector's object array is bound to named fields by
 * position, and then OnInit builds the star array and hooks up the add button and the description
 * link. SetData must run after that binding. It picks the title, description, link tip and submit
 * action from config tables by task type, shows the stars and reward slots, and then chooses
 * between the open, claimable and completed states from Finished and GoAward. The submit,
 * pet-selection and item-selection actions each send a trust request through the bounty manager,
 * carrying the index and uid saved by the latest SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using Hotfix;
using System.Collections.Generic;
using TMPro;
using Proto;
using cfg.Trust;
using cfg.Npc;
using cfg;

public class Com_SubmitResource : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/bountyofferedpanel/com_submitresource.prefab";
	// 自动生成！！！ del 起始位置
	public ReferenceCollector collector;
	public Com_NameTitle m_NameTitle;
	public GameObject m_Obj_Stat;
	public Image m_Img_Star1;
	public Image m_Img_Star2;
	public Image m_Img_Star3;
	public Image m_Img_Star4;
	public Image m_Img_Star5;
	public CustomButton m_Btn_Add;
	public TMP_MessageText m_Txt_Describe;
	public Button m_Btn_Exp;
	public TextMeshProUGUI m_Txt_ExpNum;
	public Button m_Btn_Fame;
	public TextMeshProUGUI m_Txt_FameNum;
	public Button m_Btn_Crystal;
	public TextMeshProUGUI m_Txt_CrystalNum;
	public Button m_Btn_Gold;
	public TextMeshProUGUI m_Txt_GoldNum;
	public CustomButton m_Btn_Submit;
	public Image m_Img_Completed;
	// 自动生成！！！ del 结束位置

    private GameObject[] m_Stars;
	private TMP_MessageText m_describe;
	/// <summary>
	/// Read only when the add button is clicked, so it can be set before or after init; it receives
	/// the m_Id of the most recent SetData.
	/// </summary>
	private System.Action<int> m_AddAction;
	private int m_Id;
	private string m_uid;
	/// <summary>
	/// Tip shown when a link in the description is clicked; each SetData replaces it, so the link
	/// always reports the current task's tip.
	/// </summary>
	private string m_linkClickStr;
	private void OnInit()
	{
		// 补充UI初始化内容写在这里
		m_Stars = new GameObject[5];
		// The order matters for the star loop in SetData: index i is shown only when i is less
		// than Star, so Star1 fills first.
		m_Stars[0] = m_Img_Star1.gameObject;
		m_Stars[1] = m_Img_Star2.gameObject;
		m_Stars[2] = m_Img_Star3.gameObject;
		m_Stars[3] = m_Img_Star4.gameObject;
		m_Stars[4] = m_Img_Star5.gameObject;

		m_Btn_Add.onClick.AddListener(()=>
		{
			m_AddAction?.Invoke(m_Id);
		});

		m_describe = m_Txt_Describe.GetComponent<TMP_MessageText>();
		// The handler is added once per InitGeneralObjects call, not per SetData.
		m_describe.onLinkClicked.Add(OnLinkClicked);
	}

	private void OnClear()
	{
		// 补充UI反初始化内容写在这里
		m_Stars = null;
		m_describe = null;
	}

	//****************************************
	// 自动生成！！！ add 起始位置
	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		// With no ReferenceCollector on the object, nothing is bound and OnInit never runs.
		ReferenceCollector tempRefCollector = collectorObj.GetComponent<ReferenceCollector>();
		if (tempRefCollector != null)
		{
			InitGeneralObjects(tempRefCollector);
		}
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		// Positions are fixed: ReferenceMap must list these 19 entries in this order, and an entry
		// of another type becomes null through the as-casts; entry 0 is handed to the nested name
		// title.
		UnityEngine.Object[] objects = collector.ReferenceMap;
		this.m_NameTitle = new Com_NameTitle();
		this.m_NameTitle.InitGeneralObjects((ExportUI)(objects[0] as ExportUI));
		this.m_Obj_Stat = objects[1] as GameObject;
		this.m_Img_Star1 = objects[2] as Image;
		this.m_Img_Star2 = objects[3] as Image;
		this.m_Img_Star3 = objects[4] as Image;
		this.m_Img_Star4 = objects[5] as Image;
		this.m_Img_Star5 = objects[6] as Image;
		this.m_Btn_Add = objects[7] as CustomButton;
		this.m_Txt_Describe = objects[8] as TMP_MessageText;
		this.m_Btn_Exp = objects[9] as Button;
		this.m_Txt_ExpNum = objects[10] as TextMeshProUGUI;
		this.m_Btn_Fame = objects[11] as Button;
		this.m_Txt_FameNum = objects[12] as TextMeshProUGUI;
		this.m_Btn_Crystal = objects[13] as Button;
		this.m_Txt_CrystalNum = objects[14] as TextMeshProUGUI;
		this.m_Btn_Gold = objects[15] as Button;
		this.m_Txt_GoldNum = objects[16] as TextMeshProUGUI;
		this.m_Btn_Submit = objects[17] as CustomButton;
		this.m_Img_Completed = objects[18] as Image;
		// Runs last because it reads the star images and buttons assigned just above.
		OnInit();
	}

	public void ClearGeneralObjects()
	{
		OnClear();
		this.collector = null;
		// The nested title releases its own references before it is dropped.
		this.m_NameTitle.ClearGeneralObjects();
		this.m_NameTitle = null;
		this.m_Obj_Stat = null;;
		this.m_Img_Star1 = null;;
		this.m_Img_Star2 = null;;
		this.m_Img_Star3 = null;;
		this.m_Img_Star4 = null;;
		this.m_Img_Star5 = null;;
		this.m_Btn_Add = null;;
		this.m_Txt_Describe = null;;
		this.m_Btn_Exp = null;;
		this.m_Txt_ExpNum = null;;
		this.m_Btn_Fame = null;;
		this.m_Txt_FameNum = null;;
		this.m_Btn_Crystal = null;;
		this.m_Txt_CrystalNum = null;;
		this.m_Btn_Gold = null;;
		this.m_Txt_GoldNum = null;;
		this.m_Btn_Submit = null;;
		this.m_Img_Completed = null;;
	}

	// 自动生成！！！ add 结束位置
	//****************************************
	private void OnLinkClicked(TMP_LinkInfo linkInfo)
	{
		// linkInfo is ignored, so every link in the description shows the same tip.
		Manager<NotifyManager>.Instance.Tip(m_linkClickStr);
	}

    /// <summary>
    /// rIndex is later sent as RefreshTaskIdx and rKuid as KUid; for a Type outside the three cases
    /// the switch sets nothing, and the submit button has no listener unless the finished branch
    /// adds one.
    /// </summary>
    public void SetData(Proto_TrustTask templateData, int rIndex,string rKuid)
	{
		m_Id = rIndex;
		m_uid = rKuid;

		// The entry is reused across tasks, so old handlers are cleared first; without this, each
		// SetData would stack another submit action.
		m_Btn_Submit.onClick.RemoveAllListeners();
		switch(templateData.Type)
		{
			case (int)ETrustType.Npc:
				// 讨伐Npc
				TrustTaskNpcConfig tempTrustTaskNpcConfig = Manager<ConfigManager>.Instance.GetTbTrustTaskNpcConfig().DataMap[templateData.Npcidx];
				// Two lookups in a chain: the task's Npcidx selects the trust NPC config, whose
				// own Npcidx selects the NPC entry that supplies the name, floor and coordinates.
				LuaNpcConfig tempLuaNpcConfig = Manager<ConfigManager>.Instance.GetTbLuaNpcConfig().DataMap[tempTrustTaskNpcConfig.Npcidx];

				m_NameTitle.m_Txt_Name.text = "讨伐任务";
				// Renders as colored link text "Name(X,Y)" after the config description, with link
				// id NPC.
				m_Txt_Describe.text = tempTrustTaskNpcConfig.Desc + "<link=\"NPC\"><color=#32CD32>" + tempLuaNpcConfig.Name + "(" + tempLuaNpcConfig.X +"," + tempLuaNpcConfig.Y +")</color></link>";
				m_linkClickStr = tempTrustTaskNpcConfig.TipMsg;
				m_Btn_Submit.Title.text = "立即前往";
				m_Btn_Submit.onClick.AddListener(()=>
				{
					MapPoint tempMapPoint = new MapPoint((ushort)tempLuaNpcConfig.Floor,(ushort)tempLuaNpcConfig.X, (ushort)tempLuaNpcConfig.Y);
					int eventId = Manager<PlayerManager>.Instance.playerEntity.MoveTo(tempMapPoint);
					Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(eventId);
					Manager<PlayerManager>.Instance.ShowMapNavgate(eventId);
					
					// After pathing starts, the bounty panel is closed, but only if it is
					// currently open.
					var panel = UIManager.GetUIPanel<BountyOfferedPanel>();
					if (panel.eUIState ==  EUIState.Opened)
					{
						panel.Close();
					}
				});
				break;
			case (int)ETrustType.Pet:
				// 征缴宠物
				TrustRandPetConfig tempTrustRandPetConfig= Manager<ConfigManager>.Instance.GetTbTrustRandPetConfig().DataMap[templateData.Petidx];
				m_NameTitle.m_Txt_Name.text = "征缴宠物";
				m_Txt_Describe.text = "请于今日上交一只任意等级的宠物<link=\"PET\"><color=#32CD32>" + tempTrustRandPetConfig.CommitName + "</color></link>";
				m_linkClickStr =  tempTrustRandPetConfig.TipMsg;
				m_Btn_Submit.Title.text = "提交宠物";
				m_Btn_Submit.onClick.AddListener(()=>
				{
					// Selecting a pet leads to OnSelectPetCallback, which sends the submit
					// request.
					var panel = UIManager.GetUIPanel<PetSelectPanel>();
					panel.Open(
						PlayerDataHolder.SelectPlayerUid,
						OnSelectPetCallback,
						new List<int>(),
						true);
				});
				break;
			case (int)ETrustType.Item:
				// 征缴道具
				TrustRandItemConfig tempTrustRandItemConfig= Manager<ConfigManager>.Instance.GetTbTrustRandItemConfig().DataMap[templateData.Itemidx];
				m_NameTitle.m_Txt_Name.text = "征缴道具";

				// Only the first commit entry is checked: a count above 1 picks the "group"
				// wording, and otherwise the single-item wording.
				if(tempTrustRandItemConfig.CommitItem[0].Count > 1)
				{
					m_Txt_Describe.text = "请于今日上交一组<link=\"ITEM\"><color=#32CD32>" + tempTrustRandItemConfig.CommitName + "</color></link>";
				}
				else
				{
					m_Txt_Describe.text = "请于今日上交一件<link=\"ITEM\"><color=#32CD32>" + tempTrustRandItemConfig.CommitName + "</color></link>";
				}

				m_linkClickStr =  tempTrustRandItemConfig.TipMsg;
				m_Btn_Submit.Title.text = "提交道具";
				m_Btn_Submit.onClick.AddListener(()=>
				{
					var panel = UIManager.GetUIPanel<ItemSelectPanel>();
					// Guards against reopening an item picker that is already open.
					if (panel.eUIState == EUIState.Opened)
						return;
					panel.Open(PlayerDataHolder.SelectPlayerUid, "提 交", (selectindex) =>
					{
						Proto_CS_Trust proto = new Proto_CS_Trust();
						proto.Type = "提交任务";
						proto.RefreshTaskIdx = m_Id;
						proto.BagIndexs.AddRange(new List<int>{selectindex});
						proto.KUid = m_uid;
						Manager<BountyOfferedManager>.Instance.SendBountyOfferedC2S(proto);
					},(index) =>
					{
						// Filter for the picker: a slot qualifies only when it holds an item whose
						// Id equals the first commit entry's Id; empty slots are rejected.
						ItemData data = PlayerDataHolder.GetItemDatasFromUid(m_uid)[index];
						if (data.data != null)
						{
							if (data.data.Id == tempTrustRandItemConfig.CommitItem[0].Id)
								return true;
							else
								return false;
						}
						return false;
				
					});
				});
				break;
		}

		// 处理任务星级
		for(int i = 0 ; i < m_Stars.Length ; i++)
		{
			// With Star = 3, indices 0 to 2 are shown and 3 to 4 are hidden; Star = 0 hides all of
			// them, and any Star above 5 shows all five.
			if(i > templateData.Star -1)
			{
				m_Stars[i].SetActive(false);
			}
			else
			{
				m_Stars[i].SetActive(true);
			}
		}

		// 任务奖励
		m_Btn_Gold.gameObject.SetActive(false);
		m_Btn_Exp.gameObject.SetActive(false);
		m_Btn_Fame.gameObject.SetActive(false);
		m_Btn_Crystal.gameObject.SetActive(false);
		for(int i = 0 ; i < templateData.Awards.Count ; i++)
		{
			// Declared inside the loop, so each listener below captures its own award and reports
			// that award's count.
			Proto_AwardData tempProtoAwardData = templateData.Awards[i];
			// Each reward slot is overwritten only when a matching award is present. A slot with
			// no matching award stays hidden.
			if(tempProtoAwardData.Tp == (int)ERewardType.Gold && tempProtoAwardData.Id == 0)// 奖励魔币
			{
				m_Btn_Gold.gameObject.SetActive(true);
				m_Txt_GoldNum.text = $"×{tempProtoAwardData.Count}";
				m_Btn_Gold.onClick.RemoveAllListeners();
				m_Btn_Gold.onClick.AddListener(()=>
				{
					Manager<NotifyManager>.Instance.Tip($"完成本任务可获得魔币×{tempProtoAwardData.Count}");
				});
			}
			if(tempProtoAwardData.Tp == (int)ERewardType.Gold && tempProtoAwardData.Id == (int)EMoneyType.Exp)// 经验
			{
				m_Btn_Exp.gameObject.SetActive(true);
				// The count is read in hundredths of a percent: a Count of 250 displays "2.5%".
				m_Txt_ExpNum.text = $"{tempProtoAwardData.Count/100.0f}%";
				m_Btn_Exp.onClick.RemoveAllListeners();
				m_Btn_Exp.onClick.AddListener(()=>
				{
					Manager<NotifyManager>.Instance.Tip($"完成本任务可获得当前人物经验的{tempProtoAwardData.Count/100.0f}%");
				});
			}
			if(tempProtoAwardData.Tp == (int)ERewardType.Gold && tempProtoAwardData.Id == (int)EMoneyType.Fame)// 声望
			{
				// Fame and crystal never show together: whichever of the two awards comes later in
				// the list stays visible and the other is hidden.
				m_Btn_Crystal.gameObject.SetActive(false);
				m_Btn_Fame.gameObject.SetActive(true);
				m_Txt_FameNum.text = $"×{tempProtoAwardData.Count}";
				m_Btn_Fame.onClick.RemoveAllListeners();
				m_Btn_Fame.onClick.AddListener(()=>
				{
					Manager<NotifyManager>.Instance.Tip($"完成本任务可获得声望×{tempProtoAwardData.Count}");
				});
			}
			if(tempProtoAwardData.Tp == (int)ERewardType.Gold && tempProtoAwardData.Id == (int)EMoneyType.CrystalExp)// 水晶经验
			{
				m_Btn_Crystal.gameObject.SetActive(true);
				m_Btn_Fame.gameObject.SetActive(false);
				m_Txt_CrystalNum.text = $"×{tempProtoAwardData.Count}";
				m_Btn_Crystal.onClick.RemoveAllListeners();
				m_Btn_Crystal.onClick.AddListener(()=>
				{
					Manager<NotifyManager>.Instance.Tip($"完成本任务可获得水晶经验×{tempProtoAwardData.Count}");
				});
			}
		}
		
		// Unfinished task: the submit button keeps the type-specific action set by the switch, and
		// the add button is available.
		if(templateData.Finished == 0)
        {
			m_Btn_Submit.enabled = true;
			m_Btn_Submit.gameObject.SetActive(true);
			m_Btn_Add.gameObject.SetActive(true);
			m_Img_Completed.gameObject.SetActive(false);
            return;
        }
		
		// Any finished task hides the add button, whether or not it can still be claimed.
		m_Btn_Add.gameObject.SetActive(false);
        // When GoAward is set, the completed image replaces the submit button.
        if (templateData.GoAward)
        {
            m_Btn_Submit.gameObject.SetActive(false);
            m_Img_Completed.gameObject.SetActive(true);
            return;
        }
		
		m_Btn_Submit.gameObject.SetActive(true);
		m_Img_Completed.gameObject.SetActive(false);

		m_Btn_Submit.enabled = true;
		m_Btn_Submit.Title.text = "领取奖励";
		// Finished but unclaimed: the type action is swapped for the reward claim.
		m_Btn_Submit.onClick.RemoveAllListeners();
		m_Btn_Submit.onClick.AddListener(OnClickSubmit);
	}

	private void OnClickSubmit()
	{
		Proto_CS_Trust proto = new Proto_CS_Trust();
		// The reward request carries only the task index and uid, with no bag or pet index.
		proto.Type = "任务奖励";
		proto.RefreshTaskIdx = m_Id;
		proto.KUid =  m_uid;
		
		Manager<BountyOfferedManager>.Instance.SendBountyOfferedC2S(proto);
	}

	public void SetAddCallBack(System.Action<int> rAction)
	{
		m_AddAction = rAction;
	}

	private void OnSelectPetCallback(int rIndex)
	{
		Proto_CS_Trust proto = new Proto_CS_Trust();
		proto.Type = "提交任务";
		proto.RefreshTaskIdx = m_Id;
		proto.PetIdx = rIndex;
		// Unlike the item and reward requests, which send the uid stored by SetData, this one
		// sends the selected player's uid.
		proto.KUid = PlayerDataHolder.SelectPlayerUid;
		Manager<BountyOfferedManager>.Instance.SendBountyOfferedC2S(proto);
	}
}
