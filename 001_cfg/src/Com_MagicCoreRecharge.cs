/*
 * Builds one magic-core recharge card from a RechargeConfig and passes clicks on it back to
 * whoever supplied the data. InitGeneralObjects binds the prefab references and then runs OnInit,
 * which hooks the card's own button and the prize grid's cell callback. SetData must run before a
 * click or a cell refresh, because both read m_data. The prize grid reuses cell objects, so
 * RefreshItemList keeps one Com_Item wrapper per cell in m_itemDic, and OnClear tears those
 * wrappers down.
 */
using System;
using System.Collections.Generic;
using Define;
using Hotfix;
using cfg;
using cfg.Other;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_MagicCoreRecharge : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/rechargepanel/com_magiccorerecharge.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Icon;
    public GameObject m_Obj_Title;
    public TextMeshProUGUI m_Txt_Discount;
    public TextMeshProUGUI m_Txt_Money;
    public TextMeshProUGUI m_Txt_Rmb;
    public LoopGridScroll m_GRoll_ItemView;
    public Com_Item m_Com_Item;
    private Action<RechargeConfig> m_action;
    private RechargeConfig m_data;
    private CustomButton m_button;
    /// <summary>
    /// Keyed by the hash code of a grid cell's GameObject, so a cell that scrolls back into view
    /// reuses its existing Com_Item instead of binding a new one.
    /// </summary>
    private Dictionary<int, Com_Item> m_itemDic;

    void OnInit()
    {
        // The click target is the CustomButton on the card's root object, not a referenced child.
        m_button = collector.gameObject.GetComponent<CustomButton>();
        m_button.onClick.AddListener(OnClcikBtnCallback);
        m_GRoll_ItemView.OnCellValid = RefreshItemList;
        m_itemDic = new Dictionary<int, Com_Item>();
    }
    void OnClear()
    {
        m_data = null;

        // Each cached wrapper releases its own references before the dictionary is emptied and
        // dropped.
        foreach (var deleItem in m_itemDic)
        {
            deleItem.Value.ClearGeneralObjects();
        }
        m_itemDic.Clear();
        m_itemDic = null;
    }
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tempCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tempCollector != null)
            InitGeneralObjects(tempCollector);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        // The indices must follow the order of entries in the prefab's ReferenceMap; an entry of
        // the wrong type becomes null through as instead of throwing.
        var objs = collector.ReferenceMap;
        m_Img_Icon = objs[0] as Image;
        m_Obj_Title = objs[1] as GameObject;
        m_Txt_Discount = objs[2] as TextMeshProUGUI;
        m_Txt_Money = objs[3] as TextMeshProUGUI;
        m_Txt_Rmb = objs[4] as TextMeshProUGUI;
        m_GRoll_ItemView = objs[5] as LoopGridScroll;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[6] as ExportUI);
        // OnInit runs last because it uses collector and m_GRoll_ItemView, which are assigned
        // above.
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // OnClear comes first, while m_itemDic and the cached wrappers are still reachable.
        OnClear();
        collector = null;
        m_Img_Icon = null;
        m_Obj_Title = null;
        m_Txt_Discount = null;
        m_Txt_Money = null;
        m_Txt_Rmb = null;
        m_GRoll_ItemView = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
    }

    //-------------------------------------------------

    public void SetData(RechargeConfig data, Action<RechargeConfig> rAction)
    {
        m_data = data;
        m_action = rAction;
        m_Txt_Money.text = $"{data.ShowMagicShard}魔核";
        m_Txt_Rmb.text = $"{data.Rmb}元";
        // Ids above 6 reuse the sixth icon: Id 3 loads img_mohe03.png, and Id 9 loads
        // img_mohe06.png.
        var id = data.Id > 6 ? 6 : data.Id;
        m_Img_Icon.LoadSpriteFromProject($"assets/res/art/ui/atlastex/moli_recharge/img_mohe0{id}.png");
        // The bonus badge appears only for a positive Uppro; zero or less hides it.
        if (data.Uppro > 0)
        {
            m_Obj_Title.SetActive(true);
            m_Txt_Discount.text = $"赠送{data.Uppro}%";
        }
        else
        {
            m_Obj_Title.SetActive(false);
        }
        // With prizes, the icon moves up to y=50 and shrinks to 123.2x156.8 so the grid fits below
        // it. Without prizes, the icon sits at y=5 at 192x245 and the badge drops to y=-90.
        if (data.Prize.Count > 0)
        {
            m_GRoll_ItemView.Load(data.Prize.Count);
            m_GRoll_ItemView.gameObject.SetActive(true);
            m_Obj_Title.transform.localPosition = new Vector3(-93.5f, -40f, 0);
            m_Img_Icon.transform.localPosition = new Vector3(0f, 50f, 0);
            m_Img_Icon.rectTransform.sizeDelta = new Vector2(123.2f, 156.8f);
        }
        else
        {
            m_GRoll_ItemView.gameObject.SetActive(false);
            m_Obj_Title.transform.localPosition = new Vector3(-93.5f, -90f, 0);
            m_Img_Icon.transform.localPosition = new Vector3(0f, 5f, 0);
            m_Img_Icon.rectTransform.sizeDelta = new Vector2(192f, 245f);
        }
    }

    /// <summary>
    /// The grid calls this for each cell it shows; index points into m_data.Prize.
    /// </summary>
    private void RefreshItemList(int index, GameObject _obj)
    {
        var data = m_data.Prize[index];
        var hashCode = _obj.GetHashCode();
        Com_Item com_Item;
        if(m_itemDic.ContainsKey(hashCode))
        {
            com_Item = m_itemDic[hashCode];
        }
        else
        {
            com_Item = new Com_Item();
            com_Item.InitGeneralObjects(_obj);
            m_itemDic.Add(hashCode, com_Item);
        }
        com_Item.SetDataById(data.Id, data.Count, false);
        var btn = com_Item.collector.GetComponent<CustomButton>();
        // Cells are reused, so old listeners are removed first; otherwise one click would open
        // tips for every prize the cell had shown before.
        btn.onClick.RemoveAllListeners();
        // The lambda captures this cell's prize, so the tip opens for that item's Id.
        btn.onClick.AddListener(() =>
        {
            Manager<ItemManager>.Instance.ShowItemTemplate(data.Id, new Vector2(-180f, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, true);
        });
    }

    private void OnClcikBtnCallback()
    {
        m_action?.Invoke(m_data);
    }
}
