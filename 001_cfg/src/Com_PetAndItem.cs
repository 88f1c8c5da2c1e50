/*
 * Shows one reward or shop slot as either an item icon or a pet head, both child widgets of the
 * same prefab. Each SetData overload shows one child object, hides the other and forwards the data
 * to the visible one. The shop overload also writes a limit counter and shows at most one of three
 * corner badges. InitGeneralObjects must run first, since it creates both child widgets from the
 * collector's references, and ClearGeneralObjects tears them down again.
 */
using cfg.Currency;
using UnityEngine;
using UnityEngine.UI;


public class Com_PetAndItem : IUIGeneral
{
    public CustomButton button;
    public const string RESPATH = "assets/res/prefabs/ui/common/com_petanditem.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Select;
    public Com_Item m_Com_Item;
    public Com_PetHead m_Com_PetHead;
    public GameObject m_Obj_limit;
    public GameObject m_Obj_special;
    public GameObject m_Obj_Hot;

    public void SetData(Proto_ItemData info, bool isShowQuality = false)
    {
        m_Com_PetHead.collector.gameObject.SetActive(false);
        m_Com_Item.collector.gameObject.SetActive(true);
        m_Com_Item.SetData(info, true,false,true,isShowQuality);
    }

    public void SetData(Proto_ShopItemData info, int classIndex)
    {
        m_Com_PetHead.collector.gameObject.SetActive(false);
        m_Com_Item.collector.gameObject.SetActive(true);
        // A missing "lmt" key counts as false; the flag feeds both the item display and the limit
        // badge below.
        var isLmt = info.Classify.ContainsKey("lmt") && info.Classify["lmt"];
        // Only the first entry of Item is shown, so the list must hold at least one. Tp 1 shows
        // item data and Tp 3 casts Id to a currency; any other Tp leaves the item widget with its
        // previous content.
        if (info.Item[0].Tp == 1)
        {
            m_Com_Item.SetData(info.Item[0].Item, isLmt,false, false, false);
        }
        else if (info.Item[0].Tp == 3)
        {
            m_Com_Item.SetCurrencyData((PROTO_CURRENCY)info.Item[0].Id);
        }

        // For example, LimitNum 2 and LimitMax 5 give "2/5", written over whatever count text the
        // item widget set.
        m_Com_Item.m_Txt_Num.text = $"{info.LimitNum}/{info.LimitMax}";
        // A nonzero classIndex forces the badge: 1 shows special, 2 hot and 3 limit, while any
        // other nonzero value, such as 4, hides all three.
        if (classIndex != 0)
        {
            m_Obj_special.SetActive(classIndex == 1);
            m_Obj_Hot.SetActive(classIndex == 2);
            m_Obj_limit.SetActive(classIndex == 3);
        }
        else
        {
            // With classIndex 0 the data decides, in the priority hot, then limited, then Special
            // above zero, so at most one badge shows.
            if (info.Classify.ContainsKey("hot") && info.Classify["hot"])
            {
                m_Obj_Hot.SetActive(true);
                m_Obj_limit.SetActive(false);
                m_Obj_special.SetActive(false);
            }
            else if (isLmt)
            {
                m_Obj_Hot.SetActive(false);
                m_Obj_limit.SetActive(true);
                m_Obj_special.SetActive(false);
            }
            else
            {
                var isSpe = info.Special > 0;
                m_Obj_Hot.SetActive(false);
                m_Obj_limit.SetActive(false);
                m_Obj_special.SetActive(isSpe);
            }
        }

    }

    public void SetItemIcom(int grano)
    {
        m_Com_PetHead.collector.gameObject.SetActive(false);
        m_Com_Item.collector.gameObject.SetActive(true);
        // A fresh record with only GraNo set, so the item widget works from that number alone.
        var info = new Proto_Bank_UpdateItem();
        info.GraNo = grano;
        m_Com_Item.SetData(info, false);
    }

    public void SetData(Proto_ItemData info, int num,bool showAppaisal = true)
    {
        m_Com_PetHead.collector.gameObject.SetActive(false);
        m_Com_Item.collector.gameObject.SetActive(true);
        m_Com_Item.SetData(info, num,false, showAppaisal);
    }

    public void SetData(Proto_PetInfo info)
    {
        m_Com_PetHead.collector.gameObject.SetActive(true);
        m_Com_Item.collector.gameObject.SetActive(false);
        m_Com_PetHead.SetData(info);
    }

    public void SetData(cfg.Award_s info)
    {
        // Types outside 1 to 3 change nothing, not even which child is visible.
        if (info.Type == 1)
        {
            m_Com_PetHead.collector.gameObject.SetActive(false);
            m_Com_Item.collector.gameObject.SetActive(true);
            m_Com_Item.SetDataById(info.Id, info.Count);
        }
        else if (info.Type == 2)
        {
            m_Com_PetHead.collector.gameObject.SetActive(true);
            m_Com_Item.collector.gameObject.SetActive(false);
            m_Com_PetHead.SetHead(info.Id);
        }
        else if (info.Type == 3)
        {
            m_Com_PetHead.collector.gameObject.SetActive(false);
            m_Com_Item.collector.gameObject.SetActive(true);
            // Type 3 looks the id up in the currency table; an id that is not there blanks the
            // slot instead of leaving an old icon.
            var comCurrency =Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(info.Id);
            if (comCurrency != null)
            {
                m_Com_Item.SetCurrenyData(comCurrency.Image, info.Count);
            }
            else
            {
                m_Com_Item.SetEmpty();
            }
        }
    }

    public void SetEmpty()
    {
        // Clears both children but leaves the item child visible, so an empty slot still shows the
        // item widget.
        m_Com_PetHead.SetEmpty();
        m_Com_Item.SetEmpty();
        m_Com_PetHead.collector.gameObject.SetActive(false);
        m_Com_Item.collector.gameObject.SetActive(true);
    }

    private void OnInit()
    {
        button = collector.gameObject.GetComponent<CustomButton>();
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var c = collectorObj.GetComponent<ReferenceCollector>();
        if (c != null)
        {
            InitGeneralObjects(c);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var materialDic = collector.ReferenceMap;
        m_Obj_Select = materialDic[0] as UnityEngine.GameObject;
        m_Com_Item = new Com_Item();
        // The child widgets are built here from the nested exported prefabs at indices 1 and 2, so
        // they exist only after this call.
        m_Com_Item.InitGeneralObjects(materialDic[1] as ExportUI);
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects(materialDic[2] as ExportUI);
        m_Obj_limit = materialDic[3] as UnityEngine.GameObject;
        m_Obj_special = materialDic[4] as UnityEngine.GameObject;
        m_Obj_Hot = materialDic[5] as UnityEngine.GameObject;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Obj_Select = null;
        // Each child is cleared before its reference is dropped, so its own fields are released as
        // well.
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;
        m_Obj_limit = null;
        m_Obj_special = null;
        m_Obj_Hot = null;
    }

}
