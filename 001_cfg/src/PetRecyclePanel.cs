/*
 * Confirmation popup for recycling a pet. Open stores the server's window message and shows the
 * panel. OnShow then finds the matching pet among the player's pets, wires the input field and
 * buttons, and fills the view: head, name, health sprite, power, base-value totals, each raw stat
 * with any bonus, and one item widget per reward. Confirming requires typing a random four-digit
 * code shown in the hint. A match sends the recycle request with the message's Type and closes the
 * panel, while any other input shows a tip.
 */
using Hotfix.Core;
using Proto;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PetRecyclePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petinfopanel/petrecyclepanel.prefab";
    
    public ReferenceCollector collector;
    public CustomButton m_Btn_Bg;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public Image m_Img_Back;
    public Com_PetHead m_Com_PetHead;
    public GameObject m_Obj_Name;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public Image m_Img_Health;
    public TMPro.TextMeshProUGUI m_Txt_Power;
    public TMPro.TextMeshProUGUI m_Txt_Type;
    public Com_RefinementNumIcon m_Com_RefinementNumIcon;
    public TMPro.TextMeshProUGUI m_Txt_TotalGears;
    public Com_PetAttrStatus m_Com_PetAttrStatus;
    public GameObject m_Obj_Base;
    public GameObject m_Obj_BaseInfo;
    public TMPro.TextMeshProUGUI m_Txt_Hp;
    public TMPro.TextMeshProUGUI m_Txt_Mp;
    public TMPro.TextMeshProUGUI m_Txt_AttackPower;
    public TMPro.TextMeshProUGUI m_Txt_Vital;
    public TMPro.TextMeshProUGUI m_Txt_DefencePower;
    public TMPro.TextMeshProUGUI m_Txt_Atk;
    public TMPro.TextMeshProUGUI m_Txt_Agility;
    public TMPro.TextMeshProUGUI m_Txt_Def;
    public TMPro.TextMeshProUGUI m_Txt_MagicPower;
    public TMPro.TextMeshProUGUI m_Txt_Quick;
    public TMPro.TextMeshProUGUI m_Txt_Recovery;
    public TMPro.TextMeshProUGUI m_Txt_Magic;
    public RectTransform m_Tran_Reward;
    public Com_Item m_Com_Item;
    public TMPro.TextMeshProUGUI m_Txt_Hint;
    public TMPro.TMP_InputField m_ITxt_Code;
    public GameObject m_Obj_Bottom;
    public CustomButton m_Btn_Cancel;
    public CustomButton m_Btn_Confirm;
    
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Indices 0 to 32 follow the prefab's collector order. The nested head, refinement, status
        // and item widgets each bind their own export entries.
        var objs = collector.ReferenceMap;
        m_Btn_Bg = objs[0] as CustomButton;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Img_Back = objs[2] as Image;
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects(objs[3] as ExportUI);
        m_Obj_Name = objs[4] as GameObject;
        m_Txt_Name = objs[5] as TMPro.TextMeshProUGUI;
        m_Img_Health = objs[6] as Image;
        m_Txt_Power = objs[7] as TMPro.TextMeshProUGUI;
        m_Txt_Type = objs[8] as TMPro.TextMeshProUGUI;
        m_Com_RefinementNumIcon = new Com_RefinementNumIcon();
        m_Com_RefinementNumIcon.InitGeneralObjects(objs[9] as ExportUI);
        m_Txt_TotalGears = objs[10] as TMPro.TextMeshProUGUI;
        m_Com_PetAttrStatus = new Com_PetAttrStatus();
        m_Com_PetAttrStatus.InitGeneralObjects(objs[11] as ExportUI);
        m_Obj_Base = objs[12] as GameObject;
        m_Obj_BaseInfo = objs[13] as GameObject;
        m_Txt_Hp = objs[14] as TMPro.TextMeshProUGUI;
        m_Txt_Mp = objs[15] as TMPro.TextMeshProUGUI;
        m_Txt_AttackPower = objs[16] as TMPro.TextMeshProUGUI;
        m_Txt_Vital = objs[17] as TMPro.TextMeshProUGUI;
        m_Txt_DefencePower = objs[18] as TMPro.TextMeshProUGUI;
        m_Txt_Atk = objs[19] as TMPro.TextMeshProUGUI;
        m_Txt_Agility = objs[20] as TMPro.TextMeshProUGUI;
        m_Txt_Def = objs[21] as TMPro.TextMeshProUGUI;
        m_Txt_MagicPower = objs[22] as TMPro.TextMeshProUGUI;
        m_Txt_Quick = objs[23] as TMPro.TextMeshProUGUI;
        m_Txt_Recovery = objs[24] as TMPro.TextMeshProUGUI;
        m_Txt_Magic = objs[25] as TMPro.TextMeshProUGUI;
        m_Tran_Reward = objs[26] as RectTransform;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[27] as ExportUI);
        m_Txt_Hint = objs[28] as TMPro.TextMeshProUGUI;
        m_ITxt_Code = objs[29] as TMPro.TMP_InputField;
        m_Obj_Bottom = objs[30] as GameObject;
        m_Btn_Cancel = objs[31] as CustomButton;
        m_Btn_Confirm = objs[32] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Txt_Title = null;
        m_Img_Back = null;
        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;
        m_Obj_Name = null;
        m_Txt_Name = null;
        m_Img_Health = null;
        m_Txt_Power = null;
        m_Txt_Type = null;
        m_Com_RefinementNumIcon.ClearGeneralObjects();
        m_Com_RefinementNumIcon = null;
        m_Txt_TotalGears = null;
        m_Com_PetAttrStatus.ClearGeneralObjects();
        m_Com_PetAttrStatus = null;
        m_Obj_Base = null;
        m_Obj_BaseInfo = null;
        m_Txt_Hp = null;
        m_Txt_Mp = null;
        m_Txt_AttackPower = null;
        m_Txt_Vital = null;
        m_Txt_DefencePower = null;
        m_Txt_Atk = null;
        m_Txt_Agility = null;
        m_Txt_Def = null;
        m_Txt_MagicPower = null;
        m_Txt_Quick = null;
        m_Txt_Recovery = null;
        m_Txt_Magic = null;
        m_Tran_Reward = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Txt_Hint = null;
        m_ITxt_Code = null;
        m_Obj_Bottom = null;
        m_Btn_Cancel = null;
        m_Btn_Confirm = null;
    }

    /// <summary>
    /// The panel is placed on the PopUp layer.
    /// </summary>
    public PetRecyclePanel() : base(EUILayer.PopUp, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }
    

    /// <summary>
    /// Open sets m_Data, and it must be non-null before OnShow reads its PetIndex.
    /// </summary>
    private Proto_SC_PetCodeWindows m_Data = null;
    private PetData m_petData = null;
    /// <summary>
    /// m_codeNumber is the code the player must type, and m_detectionCode holds the number parsed
    /// from the latest input.
    /// </summary>
    private int m_codeNumber;
    private int m_detectionCode;
    public void Open(Proto_SC_PetCodeWindows data)
    {
        m_Data = data;
        Open();
    }
    
    protected override void OnShow()
    {
        // The pet named by PetIndex must be in PlayerDataHolder.petDatas, because RefreshUi
        // dereferences m_petData. The first match ends the search.
        foreach (var data in PlayerDataHolder.petDatas)
        {
            if (data.data.Index == m_Data.PetIndex)
            {
                m_petData = data;
                break;
            }
        }
        
        // RefreshUi runs after the handlers are wired and draws a new confirmation code on every
        // showing.
        m_ITxt_Code.onValueChanged.AddListener(OnCodeValueChangeCallback);
        m_Btn_Cancel.onClick.AddListener(Close);
        m_Btn_Confirm.onClick.AddListener(OnClickConfirmCallback);
        RefreshUi();
    }

    protected override void OnDestroy()
    {
        m_Data = null;
        m_petData = null;
    }

    #region 初始化界面
    private void RefreshUi()
    {
        m_Com_RefinementNumIcon.SetData(m_petData.data);
        m_Com_PetHead.SetData(m_petData.data, false);

        m_Txt_Name.text = m_petData.data.Name;
        
        var headPicId = m_petData.data.Headid;
        if (headPicId < 1)
        {
            headPicId = 1;
        }
        else if (headPicId > 7)
        {
            headPicId = 7;
        }

        m_Img_Health.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(m_petData.data.Injury));
        m_Txt_Power.text = m_petData.data.Power.ToString();

        var nowBaseValue = Manager<PetManager>.Instance.GetPetNowBaseValue(m_petData.data);
        var totalBaseValue = Manager<PetManager>.Instance.GetPetTotalBaseValue(m_petData.data);
        // The same current/total display as the attribute card, so 95/100 passes -5 and the pet's
        // rarity to the status widget.
        m_Txt_TotalGears.text = $"{nowBaseValue}/{totalBaseValue}";
        m_Com_PetAttrStatus.SetData(nowBaseValue - totalBaseValue, m_petData.data.Rare);
        SetAttrValue(m_petData.data);
        RefreshAwards();
        RefreshCode();
    }
    
    private void SetAttrValue(Proto_PetInfo info)
    {
        m_Txt_Hp.text = info.MaxHp.ToString();
        m_Txt_Mp.text = info.MaxMp.ToString();
        // Raw stats are divided by 100 with integer division, and a positive Bp bonus is appended
        // inside a colour tag. Atk 1250 with BpAtk 3 shows 12(+3), while a zero or negative bonus
        // shows just 12.
        if (info.BpAtk > 0)
        {
            m_Txt_Atk.text = $"{info.Atk / 100}<color=#0CB008>(+{info.BpAtk})</color>";
        }
        else
        {
            m_Txt_Atk.text = (info.Atk / 100).ToString();
        }
        // Max HP, max MP, attack power, defence power, agility and recovery are shown as they
        // arrive, without scaling.
        m_Txt_AttackPower.text = info.AttackPower.ToString();
        if (info.BpDef > 0)
        {
            m_Txt_Def.text = $"{info.Def / 100}<color=#0CB008>(+{info.BpDef})</color>";
        }
        else
        {
            m_Txt_Def.text = (info.Def / 100).ToString();
        }
        m_Txt_DefencePower.text = info.DefencePower.ToString();
        if (info.BpQuick > 0)
        {
            m_Txt_Quick.text = $"{info.Quick / 100}<color=#0CB008>(+{info.BpQuick})</color>";
        }
        else
        {
            m_Txt_Quick.text = (info.Quick / 100).ToString();
        }
        m_Txt_Agility.text = info.Agility.ToString();
        if (info.BpVital > 0)
        {
            m_Txt_Vital.text = $"{info.Vital / 100}<color=#0CB008>(+{info.BpVital})</color>";
        }
        else
        {
            m_Txt_Vital.text = (info.Vital / 100).ToString();
        }
        m_Txt_Recovery.text = info.Recovery.ToString();
        if (info.BpMagic > 0)
        {
            m_Txt_Magic.text = $"{info.Magic / 100}<color=#0CB008>(+{info.BpMagic})</color>";
        }
        else
        {
            m_Txt_Magic.text = (info.Magic / 100).ToString();
        }
    }

    private void RefreshAwards()
    {
        // The awards are copied into a list, and an empty list creates no reward widgets.
        var awards = new List<Proto_AwardData>(m_Data.Awards);
        if (awards.Count > 0)
        {
            for (var i = 0; i < awards.Count; i++)
            {
                var award = awards[i];
                var item = new Com_Item();
                // Each reward clones the template item's GameObject under the reward container and
                // wraps the clone in a new Com_Item, so the template itself is left untouched
                // here.
                var gameObject = GameObject.Instantiate(m_Com_Item.collector.gameObject, m_Tran_Reward);
                item.InitGeneralObjects(gameObject);
                item.collector.gameObject.SetActive(true);
                // Tp 1 is filled as an item from award.Item, and Tp 3 as a currency whose id is
                // cast to PROTO_CURRENCY.
                if (award.Tp == 1)
                {
                    item.SetData(award.Item, award.Count, false, true);
                }
                else if (award.Tp == 3)
                {
                    item.SetCurrencyData((PROTO_CURRENCY)award.Id, award.Count);
                }
            }
        }
    }
    #endregion

    #region 逻辑函数
    private void RefreshCode()
    {
        // Unity's integer Random.Range excludes the upper bound, so the code runs from 1000 to
        // 9999 and always has four digits.
        m_codeNumber = Random.Range(1000, 10000);
        // The hint warns that a recycled pet cannot be recovered and shows the code to type.
        m_Txt_Hint.text = $"宠物回收后将无法找回，请谨慎操作！\n请在下方输入框中输入您的确认码：{m_codeNumber}";
    }
    #endregion

    #region 事件函数
    private void OnCodeValueChangeCallback(string value)
    {
        // Each edit overwrites the stored number, so only the latest text counts when the player
        // confirms.
        m_detectionCode = value.ToInt();
    }

    private void OnClickConfirmCallback()
    {
        // The code is at least 1000, so the starting value 0 of m_detectionCode cannot match. On a
        // match the request carries m_Data.Type and the panel closes. Otherwise the panel stays
        // open for another attempt.
        if (m_detectionCode == m_codeNumber)
        {
            Manager<PetManager>.Instance.SendPetRecycle(m_Data.Type);
            Close();
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("确认码错误，请重新输入！");
        }
    }
    #endregion
}
