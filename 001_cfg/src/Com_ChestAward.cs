/*
 * One award card, made of an item icon, its name and a grade shown by switching on one of four
 * background images and one of four flag images. One SetData overload fills it from a lottery bag
 * entry, one from a bare item and one from an award entry. Each stores the item so that a click on
 * the icon opens its details. Grade images change only for the overloads that carry a grade.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_ChestAward : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_chestaward.prefab";
    public ReferenceCollector collector;
    public Image m_Img_bgC;
    public Image m_Img_bgB;
    public Image m_Img_bgA;
    public Image m_Img_bgS;
    public Image m_Img_flgC;
    public Image m_Img_flgB;
    public Image m_Img_flgA;
    public Image m_Img_flgS;
    public Com_Item m_Com_Item;
    public TextMeshProUGUI m_Txt_Name;

    private Proto_ItemData m_Item;
    private int m_ItemID;

    private void OnInit()
    {
        // Replaces the icon's click handler instead of adding one. The item detail view opens only
        // after SetData has stored an item.
        m_Com_Item.Button.onClick = (obj) =>
        {
            if(m_Item != null)
            {
                Manager<ItemManager>.Instance.ShowItem(m_Item, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.NONE, null, null);

            }
            if(m_ItemID> 0)
            {
                Manager<ItemManager>.Instance.ShowItemTemplate(m_ItemID, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null);
            }
        };
    }

    /// <summary>
    /// Drops the stored item, so a cleared card no longer opens details.
    /// </summary>
    private void OnClear()
    {
        m_Item = null;
    }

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
        var objs = collector.ReferenceMap;
        m_Img_bgC = objs[0] as Image;
        m_Img_bgB = objs[1] as Image;
        m_Img_bgA = objs[2] as Image;
        m_Img_bgS = objs[3] as Image;
        m_Img_flgC = objs[4] as Image;
        m_Img_flgB = objs[5] as Image;
        m_Img_flgA = objs[6] as Image;
        m_Img_flgS = objs[7] as Image;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[8] as ExportUI);
        m_Txt_Name = objs[9] as TextMeshProUGUI;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Img_bgC = null;
        m_Img_bgB = null;
        m_Img_bgA = null;
        m_Img_bgS = null;
        m_Img_flgC = null;
        m_Img_flgB = null;
        m_Img_flgA = null;
        m_Img_flgS = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Txt_Name = null;
    }

    /// <summary>
    /// A bag entry carries a numeric level, which picks the grade images.
    /// </summary>
    public void SetData(Proto_LotteryBag info)
    {
        m_Item = info.Item;
        m_Com_Item.SetData(info.Item, true, false, false, false);
        m_Txt_Name.text = info.Item.Name;
        ShowImg(info.Level);
    }
    
    /// <summary>
    /// No grade is given, so the grade images keep whatever state an earlier call left.
    /// </summary>
    public void SetData(Proto_ItemData info)
    {
        m_Item = info;
        m_Com_Item.SetData(info, true, false, false, false);
        m_Txt_Name.text = info.Name;
    }

    /// <summary>
    /// An award entry shows its count on the icon and leaves the name text unchanged. Squality
    /// picks the grade.
    /// </summary>
    public void SetData(Proto_AwardData info)
    {
        m_Item = info.Item;
        m_Com_Item.SetData(info.Item, info.Count, true, true);
        ShowImg(info.Squality);
    }

    private void ShowImg(int type)
    {
        // Values 1 to 4 select grades C, B, A and S, each with one background and one flag. Any
        // other value hides all eight images.
        m_Img_bgC.gameObject.SetActive(type == 1);
        m_Img_bgB.gameObject.SetActive(type == 2);
        m_Img_bgA.gameObject.SetActive(type == 3);
        m_Img_bgS.gameObject.SetActive(type == 4);
        m_Img_flgC.gameObject.SetActive(type == 1);
        m_Img_flgB.gameObject.SetActive(type == 2);
        m_Img_flgA.gameObject.SetActive(type == 3);
        m_Img_flgS.gameObject.SetActive(type == 4);


    }
    private void ShowImg(string type)
    {
        // The letter form of the grade switch sets only the background images and leaves the flags
        // in their current state.
        m_Img_bgC.gameObject.SetActive(type == "C");
        m_Img_bgB.gameObject.SetActive(type == "B");
        m_Img_bgA.gameObject.SetActive(type == "A");
        m_Img_bgS.gameObject.SetActive(type == "S");
    }

}
