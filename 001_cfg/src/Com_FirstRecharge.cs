/*
 * Builds and drives a one-time reward panel. InitGeneralObjects binds the prefab's references by
 * fixed index, creates the sub-widgets, then calls OnInit to wire the pet model and the submit
 * button. Show reads the single first-recharge config row. It fills the pet model and name, the
 * featured item and up to six award slots, and remembers the uid and activity id. UpdateState,
 * keyed by that same uid, stores the claim state that sets the button label. OnClickSubmitBtn
 * reads that state to either open a recharge panel or send the claim request.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using cfg.Item;
using cfg.Pet;
public class Com_FirstRecharge : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_firstrecharge.prefab";
    public ReferenceCollector collector;
    public Com_NameTitle m_Com_NameTitle1;
    public Com_PetAnimator m_Com_PetAnimator;
    public Com_NameTitle m_Com_NameTitle2;
    public Com_Item m_Com_Item;
    public Com_Item m_Com_Item1;
    public Com_Item m_Com_Item2;
    public Com_Item m_Com_Item3;
    public Com_Item m_Com_Item4;
    public Com_Item m_Com_Item5;
    public Com_Item m_Com_Item6;
    public CustomButton m_Btn_Submit;

    /// <summary>
    /// Award slots in display order; Show writes award i of the config into slot i, so at most six
    /// awards can be placed.
    /// </summary>
    Com_Item[] m_showItems;
    private int m_activityId = -1;
    private string m_Uid;
    /// <summary>
    /// Claim state last accepted by UpdateState; it is -1 until then, and OnClickSubmitBtn does
    /// nothing for that value.
    /// </summary>
    int m_State = -1;
    UICharacterEntity mCharacterEntity;
    /// <summary>
    /// Runs at the end of InitGeneralObjects because it needs the pet animator, the six slot items
    /// and the submit button to be bound already.
    /// </summary>
    void OnInit()
    {
		mCharacterEntity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());

		m_showItems = new Com_Item[] { m_Com_Item1, m_Com_Item2, m_Com_Item3, m_Com_Item4, m_Com_Item5,m_Com_Item6 };
		m_Btn_Submit.onClick.AddListener(OnClickSubmitBtn);
    }

    void OnClear()
    {
		// Destroys the character entity before ClearGeneralObjects releases the pet animator it
		// was built from.
		mCharacterEntity.Destroy();
		mCharacterEntity= null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // Without a ReferenceCollector on the object nothing is bound and every field keeps its
        // current value.
        ReferenceCollector refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
            InitGeneralObjects(refer);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // The ReferenceMap order is fixed by the prefab: indexes 0 to 10 map to the fields below
        // in order, and each 'as' cast yields null instead of throwing if an entry has the wrong
        // type.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Com_NameTitle1 = new Com_NameTitle();
        m_Com_NameTitle1.InitGeneralObjects(objs[0] as ExportUI);
        m_Com_PetAnimator = new Com_PetAnimator();
        m_Com_PetAnimator.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_NameTitle2 = new Com_NameTitle();
        m_Com_NameTitle2.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_Item1 = new Com_Item();
        m_Com_Item1.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_Item2 = new Com_Item();
        m_Com_Item2.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_Item3 = new Com_Item();
        m_Com_Item3.InitGeneralObjects(objs[6] as ExportUI);
        m_Com_Item4 = new Com_Item();
        m_Com_Item4.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_Item5 = new Com_Item();
        m_Com_Item5.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_Item6 = new Com_Item();
        m_Com_Item6.InitGeneralObjects(objs[9] as ExportUI);
        m_Btn_Submit = objs[10] as CustomButton;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // OnClear runs first so the character entity is destroyed while the sub-widgets are still
        // set.
        OnClear();
        collector = null;
        m_Com_NameTitle1.ClearGeneralObjects();
        m_Com_NameTitle1 = null;
        m_Com_PetAnimator.ClearGeneralObjects();
        m_Com_PetAnimator = null;
        m_Com_NameTitle2.ClearGeneralObjects();
        m_Com_NameTitle2 = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Com_Item1.ClearGeneralObjects();
        m_Com_Item1 = null;
        m_Com_Item2.ClearGeneralObjects();
        m_Com_Item2 = null;
        m_Com_Item3.ClearGeneralObjects();
        m_Com_Item3 = null;
        m_Com_Item4.ClearGeneralObjects();
        m_Com_Item4 = null;
        m_Com_Item5.ClearGeneralObjects();
        m_Com_Item5 = null;
        m_Com_Item6.ClearGeneralObjects();
        m_Com_Item6 = null;
        m_Btn_Submit = null;
    }
    /// <summary>
    /// 数据
    /// </summary>
    public void Show(string uid, int activityId)
    {
        // Stored so UpdateState can ignore other uids and the submit button can send the claim for
        // this activity.
        m_Uid = uid;
        m_activityId = activityId;
        // One config row drives the whole panel; no per-player data is read here.
        var cDataConfig = Manager<cfg.ConfigManager>.Instance.GetTbFirstRechargeConfig();

        // The pet id looks up an enemy config; if none is found, the name and the model keep
        // whatever they showed before.
        var petconfig = Manager<cfg.ConfigManager>.Instance.GetTbCommEnemyBaseConfig().GetOrDefault(cDataConfig.Pet);
        if (petconfig != null)
        {
            m_Com_NameTitle1.m_Txt_Name.text = petconfig.ETNAME;
			mCharacterEntity.SetData(petconfig.ETIMGNUMBER);
		}
        // SpecialItem[0] is the item id and [1] is passed as its count; if the id has no item
        // config, the featured item and its name are left unchanged.
        var itemconfig = Manager<cfg.ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(cDataConfig.SpecialItem[0]);
        if (itemconfig != null)
        {
            m_Com_NameTitle2.m_Txt_Name.text = itemconfig.Secretname;
            m_Com_Item.SetDataById(cDataConfig.SpecialItem[0], cDataConfig.SpecialItem[1], false);
            // Assigning onClick replaces any earlier handler, so repeated Show calls do not stack
            // tooltips.
            m_Com_Item.Button.onClick = delegate (GameObject obj)
            {      
				Manager<ItemManager>.Instance.ShowItemTemplate(cDataConfig.SpecialItem[0], Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            };
        }

        // Every slot is hidden first so slots past the award count stay hidden; with four awards,
        // slots 0 to 3 are shown and 4 to 5 stay hidden.
        for (int i = 0; i < m_showItems.Length; i++)
        {
            m_showItems[i].collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < cDataConfig.Awards.Count; i++)
        {
            // Declared inside the loop, so each click handler captures its own award rather than
            // the last one.
            var data = cDataConfig.Awards[i];
            // Type 1 awards are items that open a tooltip on click; type 3 awards are currencies
            // shown by their currency image and get no click action.
            if (data.Type == 1)
            {
                m_showItems[i].SetDataById(data.Id, data.Count, false);
                m_showItems[i].Button.onClick = delegate (GameObject obj)
                {
                    Manager<ItemManager>.Instance.ShowItemTemplate(data.Id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
                };
            }
            else if (data.Type == 3)
            {
                var curconfig = Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(data.Id);
                if (curconfig != null)
                    m_showItems[i].SetCurrenyData(curconfig.Image, data.Count);
                m_showItems[i].Button.onClick = null;
            }
            // The slot is shown for every award, whatever its type.
            m_showItems[i].collector.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// 状态
    /// </summary>
    /// <param name="state">-1 不可领取,0 未充值，1 可领取，2已领取</param>
    public void UpdateState(string uid, int state)
    {
        // Updates for any uid other than the one last given to Show are dropped.
        if (uid != m_Uid)
        {
            return;
        }
        m_State = state;
        if (state == 0)
        {
            m_Btn_Submit.Title.text = "前往充值";
            m_Btn_Submit.interactable = true;
        }
        else if (state == 1)
        {
            m_Btn_Submit.Title.text = "领 取";
            m_Btn_Submit.interactable = true;
        }
        else
        {
            // States -1 and 2, or any other value besides 0 and 1, disable the button with the
            // claimed label.
            m_Btn_Submit.Title.text = "已领取";
            m_Btn_Submit.interactable = false;
        }
    }

    private void OnClickSubmitBtn()
    {
        // Only states 0 and 1 lead to an action here.
        if (m_State == 0)
        {
            //兼容善良版，领取进阶启灵 只能再次充值进阶启灵  普通启灵不可领取，现在进阶启灵已经是大R充值，跳转到普通的充值界面会发现无法充值
            if (Manager<LoginManager>.Instance.IsAdvancedVerSion)
			{
				// In the advanced version the MagicCoreRechargePanel opens for this uid, and the
				// normal recharge panel is skipped.
				UIManager.GetUIPanel<MagicCoreRechargePanel>().Open(m_Uid);
				return;
			}
			else
			{
				UIManager.GetUIPanel<RechargePanel>().Open(m_Uid); 
			}
        }
        else if (m_State == 1)
        {
            // Sends the claim with the stored uid and activity id; the third argument is 0 here,
            // while the list widgets pass their row id.
            Manager<ActivityManager>.Instance.SendActivity("领取首充奖励", m_Uid, 0, m_activityId);
        }
    }
}
