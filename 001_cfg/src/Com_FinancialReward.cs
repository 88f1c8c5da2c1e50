/*
 * Shows one reward row of the investment plan: the reward amount and currency icon from the config
 * entry at the row's index, the level needed, and a claim button whose state depends on player
 * level, purchase status and the claim flag. SetData fills the row and rebinds the click listener.
 * A click sends a claim request to ActivityManager carrying the config id and activity id.
 */
using Hotfix.PB;
using Zalsabex.FSM;
using Moli;
using cfg.Item;
using UnityEngine;
using UnityEngine.UI;
using Zalsabex;
using PZLBase;
using TMPro;
	
	
	
	
public class Com_FinancialReward : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_financialreward.prefab";
    public ReferenceCollector collector;

    public Image m_Img_Icon;
public CustomButton m_Btn_Received;
public TextMeshProUGUI m_Txt_ReceivedLevel;
public TextMeshProUGUI m_Txt_Money;
public Image m_Img_MoneyIcon;
public Image m_Img_ReceivedAlready;

    int m_Id;
    int m_ActivityId;

    string m_Uid;

    void OnInit()
    {

    }

    void OnClear()
    {

    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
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

        var objs = collector.ReferenceMap;
        m_Img_Icon = objs[0] as Image;
        m_Btn_Received = objs[1] as CustomButton;
        m_Txt_ReceivedLevel = objs[2] as TextMeshProUGUI;
        m_Txt_Money = objs[3] as TextMeshProUGUI;
        m_Img_MoneyIcon = objs[4] as Image;
        m_Img_ReceivedAlready = objs[5] as Image;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_Icon = null;
        m_Btn_Received = null;
        m_Txt_ReceivedLevel = null;
        m_Txt_Money = null;
        m_Img_MoneyIcon = null;
        m_Img_ReceivedAlready = null;

    }
    public void SetData(int index, int received, int level, string uid, int activityId, int states)
    {
        m_Uid = uid;
        // DataList is read by row index, so the index must be below the config entry count; only
        // the first reward of the entry is displayed.
        cfg.Active.InvestConfig rewardConfig = Manager<cfg.ConfigManager>.Instance.GetTbInvestConfig().DataList[index];
        m_Id = rewardConfig.Id;
        m_ActivityId = activityId;
        // NeedLevel 0 shows the claim-now text; any other value shows the required level in the
        // text.
        if (rewardConfig.NeedLevel == 0)
        {
            m_Txt_ReceivedLevel.text = "立即领取";
        }
        else
        {
            m_Txt_ReceivedLevel.text = string.Format("{0}级领取", rewardConfig.NeedLevel);
        }
        m_Txt_Money.text = rewardConfig.Reward[0].Count.ToString();
        m_Img_MoneyIcon.LoadSpriteFromProject(Manager<RoleManager>.Instance.GetCurrenyRes((PROTO_CURRENCY)rewardConfig.Reward[0].Id));
        // A row is claimable only when the level meets NeedLevel and the plan is bought (states
        // not 0); e.g. level 20 against NeedLevel 30 greys the row even after purchase.
        if (level >= rewardConfig.NeedLevel && states != 0)
        {
            m_Txt_ReceivedLevel.color = new Color32(255, 250, 212, 255);
            m_Btn_Received.enabled = true;
            
            if (received == 0)
            {
                // Removing listeners before adding keeps a single SendReceived handler however
                // many times the row is refreshed.
                m_Btn_Received.onClick.RemoveAllListeners();
                m_Btn_Received.onClick.AddListener(SendReceived);
                m_Img_ReceivedAlready.gameObject.SetActive(false);
            }
            else
            {
                // A claimed row drops any earlier claim listener and disables the button.
                m_Btn_Received.onClick.RemoveAllListeners();
                m_Btn_Received.enabled = false;
                m_Img_ReceivedAlready.gameObject.SetActive(true);

            }
        }
        else
        {
            // Grey text marks a row that is locked by level or by the plan not yet being bought.
            m_Txt_ReceivedLevel.color = new Color32(125, 125, 125, 255);
            m_Btn_Received.enabled = false;
            m_Img_ReceivedAlready.gameObject.SetActive(false);

        }
    }
    void SendReceived()
    {
        // Sends the config entry's id as the reward id, not the row index, together with the
        // stored uid and activity id.
        Manager<ActivityManager>.Instance.SendActivity("领取奖励", m_Uid, m_Id, m_ActivityId, "", 0);
    }
}
