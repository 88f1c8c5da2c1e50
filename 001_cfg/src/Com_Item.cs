/*
 * Drives one item slot in a prefab-based UI, filling an icon, count text, name, labels and
 * overlays from several data sources: protocol item records, bank updates, config item IDs,
 * currencies, experience and message-box requirements. InitGeneralObjects must run first, because
 * it binds every widget field by fixed index from the ReferenceCollector and hooks the button
 * click; nearly every other method dereferences those fields. Each SetData-style call overwrites
 * the widgets it touches, and several start from SetEmpty so a reused slot drops stale state.
 * ClearGeneralObjects unhooks the click listener and releases the widget references.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
    

public class Com_Item : IUIGeneral
{
    /// <summary>
    /// 点击带按钮的物品元素
    /// </summary>
    public PointerClickListener Button;
    /// <summary>
    /// Holds the last record given to the main SetData overload; SetEmpty resets it to null, and
    /// setItemStatus reads its Locked field.
    /// </summary>
    Proto_ItemData m_Info;
    public CustomButton m_Button;
    public Proto_MessageBox m_messageInfo;
    /// <summary>
    /// Receives the stored message record and slot index when the button is clicked; it stays null
    /// until SetOnClickCallback is called.
    /// </summary>
    Action<Proto_MessageBox,int> m_messageCallback;
    public Proto_ItemData ItemInfo
    {
        get
        {
            return m_Info;
        }
    }

    /// <summary>
    /// Slot position passed back through the click callback together with m_messageInfo.
    /// </summary>
    int m_Index;
    /// <summary>
    /// Starts true, so the use overlay stays hidden until UseFlag is set to false.
    /// </summary>
    private bool useflag = true;
    bool lockflag = false;
    bool isnameflg;

    /// <summary>
    /// Setting this only toggles the name text when it is bound, so it can be set before
    /// InitGeneralObjects without throwing.
    /// </summary>
    public bool IsNameFlag
    {
        get
        {
            return isnameflg;
        }
        set
        {
            isnameflg = value;
            if (m_Txt_Name != null)
            {
                m_Txt_Name.gameObject.SetActive(isnameflg);
            }
        }
    }

    public bool UseFlag
    {
        get
        {
            return useflag;
        }

        set
        {
            useflag = value;
            setItemStatus();
        }
    }

    public bool LockFlag
    {
        get
        {
            return lockflag;
        }

        set
        {
            lockflag = value;
            setItemStatus();
        }
    }

    /// <summary>
    /// Re-derives the icon, locker and use-overlay visibility from both flags. Locked hides the
    /// icon and shows the locker. The use overlay shows only when the slot is neither locked nor
    /// usable, and a bound record with Locked == 1 hides it again. The widgets must already be
    /// bound.
    /// </summary>
    void setItemStatus()
    {
        m_Img_Icon.gameObject.SetActive(!lockflag);
        m_Obj_Locker.gameObject.SetActive(lockflag);
        m_Obj_Use.gameObject.SetActive(!lockflag && !useflag);
        if (m_Info != null)
        {
            if (m_Obj_Use.activeSelf && m_Info.Locked == 1)
            {
                m_Obj_Use.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both durability widgets are hidden first, so an empty or unusable item ends with nothing
    /// shown.
    /// </summary>
    public void RefreshDurability()
    {
        m_Txt_Durability.gameObject.SetActive(false);
        m_Img_Durability.gameObject.SetActive(false);
        if (ItemInfo == null || ItemInfo.UseFlag == false) return;
        // Max durability of 0 or 1 takes the else branch and shows a fixed "1/1", so the division
        // below never divides by zero.
        if (ItemInfo.MaxDurable > 1)
        {
            m_Txt_Durability.text = string.Format("{0}/{1}", ItemInfo.MinDurable, ItemInfo.MaxDurable);
            // Integer percentage: 30 of 100 gives 30, which tints yellow; 5 of 60 gives 500 / 60 =
            // 8, which tints red; above 50 the tint stays hidden.
            int curDurable = ItemInfo.MinDurable * 100 / ItemInfo.MaxDurable;
            if (curDurable <= 50 && curDurable > 10)
            {
                m_Img_Durability.gameObject.SetActive(true);               
                m_Img_Durability.color = new Color(1, 1, 0, 0.5f);
            }
            else if (curDurable <= 10)
            {
                m_Img_Durability.gameObject.SetActive(true);
                m_Img_Durability.color = new Color(1, 0, 0, 0.5f);
            }
            else
            {
                m_Img_Durability.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Txt_Durability.text = "1/1";
            m_Img_Durability.gameObject.SetActive(false);
        }
        m_Txt_Durability.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills only the icon, count and optional appraisal marker from a bank update. It does not set
    /// m_Info, so ItemInfo keeps its previous value.
    /// </summary>
    public void SetData(Proto_Bank_UpdateItem info,bool showAppaisal = false)
    {
        m_Img_Icon.gameObject.SetActive(true);
        SpriteLoader.Get(m_Img_Icon.gameObject).SetToNull();
        m_Txt_Name.text = "";
        // A graphic number of 0 disables the Image component instead of loading a sprite, and the
        // cleared sprite stays empty.
        if (info.GraNo == 0)
        {
            m_Img_Icon.enabled = false;
        }
        else
        {
            m_Img_Icon.enabled = true;
            Manager<ItemManager>.Instance.LoadSprite(m_Img_Icon, (uint)info.GraNo);
        }

        if (info.Pile > 1)
        {
            m_Txt_Num.text = info.Pile.ToString();
        }
        else
        {
            m_Txt_Num.text = "";
        }

        if (showAppaisal)
        {
            // The marker is shown when the appraisal flag is not set, so appraised items show no
            // marker.
            var isappaeisal = ((PROTO_ITEM_FLAG)info.Flg).HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL);
            m_Obj_Appraisal.SetActive(!isappaeisal);
        }
    }

    /// <summary>
    /// Swaps the info group for the add placeholder; the two are never both shown by this method.
    /// </summary>
    public void SetAdd(bool flg)
    {
        if (flg)
        {
            m_Obj_Info.SetActive(false);
            m_Obj_Add.SetActive(true);
        }
        else
        {
            m_Obj_Info.SetActive(true);
            m_Obj_Add.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the slot to a blank default state and restores the default box background that
    /// SetItemQuality may have replaced. It does not touch durability, the locker or the count
    /// object's active state.
    /// </summary>
    public void SetEmpty()
    {
        SpriteLoader.Get(m_Img_Icon.gameObject).SetToNull();
        m_Info =null;
        m_Txt_Num.text = "";
        m_Txt_Name.text = "";
        m_Obj_Appraisal.SetActive(false);
        m_Obj_Use.SetActive(false);
        m_Img_Label.gameObject.SetActive(false);
        SetSelected(false);
        SetAdd(false);
        m_Img_Quality.gameObject.SetActive(false);
        collector.GetComponent<Image>().LoadSpriteFromProject("assets/res/art/ui/atlastex/Common_Moli/com_img_box_icon_2.png");
    }

    public void SetData(ItemData info, bool isNum = true, bool isName = false, bool isisAppaisal = true)
    {
        SetData(info.data, isNum, isName, isisAppaisal, false);
    }

    /// <summary>
    /// The explicit count replaces the pile text even when it is 0 or 1, which the pile rule would
    /// otherwise leave blank.
    /// </summary>
    public void SetData(Proto_ItemData info,int num,bool isName = false, bool isisAppaisal = true)
    {
        SetData(info, true, isName, isisAppaisal, false);
        m_Txt_Num.text = num.ToString();
    }

    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }

    /// <summary>
    /// Main fill path for a protocol item record; a null or unusable record clears the slot via
    /// SetEmpty.
    /// </summary>
    public void SetData(Proto_ItemData info, bool isNum = true,bool isName = false, bool isisAppaisal = true , bool isShowQuality = false)
    {
        if (info != null)
        {
            m_Info = info;
            m_Img_Durability.gameObject.SetActive(false);
            m_Txt_Durability.gameObject.SetActive(false);
            // Assigning LockFlag runs setItemStatus, which shows the icon and hides the locker
            // before the icon is reloaded below.
            LockFlag = false;
            if (info == null || info.UseFlag == false)
            {
                SetEmpty();
            }
            else
            {
                var isappaeisal = ((PROTO_ITEM_FLAG)info.Flg).HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL);
                m_Obj_Appraisal.SetActive(!isappaeisal && isisAppaisal);
                SetAdd(false);
                // With isNum false the count object is deactivated and stays that way until
                // another call re-enables it.
                if (isNum)
                {
                    m_Txt_Num.gameObject.SetActive(true);
                    if (info.Pile > 1)
                    {
                        m_Txt_Num.text = info.Pile.ToString();
                    }
                    else
                    {
                        m_Txt_Num.text = "";
                    }
                }
                else
                {
                    m_Txt_Num.gameObject.SetActive(false);
                }

                // Type 1024 loads its icon directly from the item atlas folder by graphic number
                // at native size; every other type goes through ItemManager.
                if (info.Type == 1024)
                {
                    m_Img_Icon.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/item/{0}.png", info.Grano)).SetNativeSize();
                }
                else
				{
                    Manager<ItemManager>.Instance.LoadSprite(m_Img_Icon, (uint)info.Grano);
                }

                // When false, the quality frame keeps whatever state the slot had before, so a
                // reused slot may show an old frame unless SetEmpty ran.
                if (isShowQuality)
                {
                    SetItemQuality(info.Quality);
                }

                m_Txt_Name.gameObject.SetActive(isName);
                m_Txt_Name.text = info.Name;
                // Only appraised items can show the config label, and only when the config entry
                // exists and its Label is non-empty.
                if (isappaeisal)
                {
                    bool flg = false;
                    var itemInfo = Manager<cfg.ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(info.Id);
                    if (itemInfo != null)
                    {
                        if (!string.IsNullOrEmpty(itemInfo.Label))
                        {
                            flg = true;
                        }
                    }

                    if (flg)
                    {
                        m_Img_Label.gameObject.SetActive(true);
                        m_Txt_Label.text = itemInfo.Label;
                    }
                    else
                    {
                        m_Img_Label.gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_Img_Label.gameObject.SetActive(false);
                }
                // For types 56 and 57 with AttackPower == 1, this label overrides the config
                // label; the text chosen depends on which of the two types it is.
                if ((info.Type == 56 || info.Type == 57) && info.Equip.AttackPower == 1)
                {
                    m_Img_Label.gameObject.SetActive(true);
                    m_Txt_Label.text = info.Type == 56 ? "采集中" : "开启中";
                }

            }
        }
        else
        {
           SetEmpty();
        }
    }


    /// <summary>
    /// Shows a requirement as "Need/Nums" for a message-box entry and remembers the entry and index
    /// for the click callback.
    /// </summary>
    public void SetData(Proto_MessageBox rdata,int rIndex)
    {
        SetData(rdata.Item, true, false, false, false);
        // A Need of 0 is replaced by Nums on the caller's record, so such a requirement is always
        // shown as met.
        if(rdata.Need == 0)
        {
            rdata.Need = rdata.Nums;
        }
        m_Txt_Num.text = string.Format("{0}/{1}", rdata.Need, rdata.Nums);
        // White when enough is held, red otherwise: Need 5 with Nums 3 gives red "5/3".
        m_Txt_Num.color = rdata.Nums >= rdata.Need ? new Color32(255,255,255,255) : Color.red;
        m_messageInfo = rdata;
        m_Index = rIndex;
    }

    public void SetOnClickCallback(Action<Proto_MessageBox,int> action)
    {
        m_messageCallback = action;
    }

    /// <summary>
    /// Registered on the button in OnInit; without a callback set, the click does nothing.
    /// </summary>
    private void onClickCallback()
    {
        m_messageCallback?.Invoke(m_messageInfo, m_Index);
    }

	/// <summary>
	/// The entity's objectData is cast straight to ItemEntityData, so any other type throws here.
	/// </summary>
	public void SetData(MyEntity info)
	{
		Manager<ItemManager>.Instance.LoadSprite(m_Img_Icon, info.avatarID);
		var itemInfo = (ItemEntityData)info.objectData;
		if (itemInfo.pile > 1)
		{
			m_Txt_Num.text = itemInfo.pile.ToString();
		}
		else
		{
			m_Txt_Num.text = "";
		}
	}

	/// <summary>
	/// Clears the slot and then shows an icon and count. showOne lowers the threshold: num 1 shows
	/// "1" with showOne and blank without it.
	/// </summary>
	public void SetSimpleData(int icon, int num, bool showOne = false)
    {
        SetEmpty();
        Manager<ItemManager>.Instance.LoadSprite(m_Img_Icon, (uint)icon);
        if (showOne)
        {
            m_Txt_Num.text = num > 0 ? num.ToString() : "";
        }
        else
        {
            m_Txt_Num.text = num > 1 ? num.ToString() : "";
        }
    }

    /// <summary>
    /// Unknown item IDs fall back to an empty slot rather than leaving the previous contents.
    /// </summary>
    public void SetDataById(int id, int num, bool showOne = false)
    {
        var info = Manager<cfg.ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(id);
        if (info != null)
        {
            SetSimpleData(info.Imagenumber, num, showOne);
        }
        else
        {
            SetEmpty();
        }
    }

    /// <summary>
    /// The count is wrapped in TextMeshPro color tags: red below maxNum, green at or above it, for
    /// example 3 of 5 gives a red "3/5".
    /// </summary>
    public void SetDataWithColor(int id, int num, int maxNum = 1)
    {
        var info = Manager<cfg.ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(id);
        if (info != null)
        {
            SetSimpleData(info.Imagenumber, num);
            if (num < maxNum)
            {
                m_Txt_Num.text = string.Format("<color=#f7534b>{0}/{1}</color>", num, maxNum);
            }
            else
            {
                m_Txt_Num.text = string.Format("<color=#04ed1a>{0}/{1}</color>", num, maxNum);
            }
        }
        else
        {
            SetEmpty();
        }
    }

    /// <summary>
    /// The name picks the icon file: "2" loads from the item folder, any other name loads from the
    /// common_moli folder.
    /// </summary>
    public void SetCurrenyData(string name, int num = 0, int id = -1)
    {       
        SetEmpty();
        m_Img_Icon.enabled = true;
        if (name == "2")
        {
            m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/item/" + name + ".png").SetNativeSize();
        }
        else
        {
            m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/" + name + ".png").SetNativeSize();
        }
        
        string result = "";
        // With the default id, counts are shortened by integer division: 25000 becomes "2万",
        // 300000000 becomes "3亿", 0 is blank and 9999 stays plain.
        if (id == -1)
        {
            if (num == 0)
            {
                result = "";
            }
            else if (num >= 10000 && num < 100000000)
            {
                result = (num / 10000).ToString() + "万";
            }
            else if (num >= 100000000)
            {
                result = (num / 100000000).ToString() + "亿";
            }
            else
            {
                result = num.ToString();
            }
        }
        else if(id == 4)
        {
            result = string.Format("{0}分", (num / 60));
        }
        
        m_Txt_Num.text = result;
    }
    /// <summary>
    /// Same shortening rule as SetCurrenyData, but the icon always comes from the Common_Moli
    /// folder.
    /// </summary>
    public void SetEXPData(string name, int num)
    {
        SetEmpty();
        m_Img_Icon.enabled = true;
        m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/Common_Moli/" + name + ".png").SetNativeSize();
        string result = "";
        if (num == 0)
        {
            result = "";
        }
        else if (num >= 10000 && num < 100000000)
        {
            result = (num / 10000).ToString() + "万";
        }
        else if (num >= 100000000)
        {
            result = (num / 100000000).ToString() + "亿";
        }
        else
        {
            result = num.ToString();
        }

        m_Txt_Num.text = result;
    }

    /// <summary>
    /// Icon path comes from RoleManager for the currency type; the count uses the same shortening,
    /// so 12345 shows "1万".
    /// </summary>
    public void SetCurrencyData(PROTO_CURRENCY type,int num)
    {
        SetEmpty();
        m_Img_Icon.enabled = true;
        var resPath = Manager<RoleManager>.Instance.GetCurrenyRes(type);
        m_Img_Icon.LoadSpriteFromProject(resPath ).SetNativeSize();
        string result = "";
        if (num == 0)
        {
            result = "";
        }
        else if (num >= 10000 && num < 100000000)
        {
            result = (num / 10000).ToString() + "万";
        }
        else if (num >= 100000000)
        {
            result = (num / 100000000).ToString() + "亿";
        }
        else
        {
            result = num.ToString();
        }

        m_Txt_Num.text = result;
    }

    /// <summary>
    /// Deactivates the count object. SetEmpty does not turn it back on, so later SetSimpleData or
    /// currency calls write to a hidden text until a SetData call with isNum re-enables it.
    /// </summary>
    public void SetCurrencyData(PROTO_CURRENCY type)
    {
        SetEmpty();
        m_Img_Icon.enabled = true;
        var resPath = Manager<RoleManager>.Instance.GetCurrenyRes(type);
        m_Img_Icon.LoadSpriteFromProject(resPath).SetNativeSize();
        m_Txt_Num.gameObject.SetActive(false);
    }

    public void SetSelected(bool selected)
    {
        m_Obj_GouXuan.SetActive(selected);
    }

    /// <summary>
    /// Picks a frame and background pair per quality tier. NORMAL hides the frame and restores the
    /// default box background; unknown tiers hide the frame and leave both paths empty.
    /// </summary>
    private void SetItemQuality(int quality)
    {
        m_Img_Quality.gameObject.SetActive(true);
        string imgQualityPath = string.Empty;
        string imgIconBgPath = string.Empty;
        switch (quality)
        {
            case (int)PROTO_ITEM_QUALITY.PROTO_ITEM_QUALITY_NORMAL:
                {
                    m_Img_Quality.gameObject.SetActive(false);
                    imgIconBgPath = "assets/res/art/ui/atlastex/Common_Moli/com_img_box_icon_2.png";
                    break;
                }
            case (int)PROTO_ITEM_QUALITY.PROTO_ITEM_QUALITY_GOOD:
                {
                    imgQualityPath = "assets/res/art/ui/atlastex/Item/frame_petbox01.png";
                    imgIconBgPath = "assets/res/art/ui/atlastex/Item/frame_petbg01.png";
                    break;
                }
            case (int)PROTO_ITEM_QUALITY.PROTO_ITEM_QUALITY_VERY_GOOD:
                {
                    imgQualityPath = "assets/res/art/ui/atlastex/Item/frame_petbox02.png";
                    imgIconBgPath = "assets/res/art/ui/atlastex/Item/frame_petbg02.png";
                    break;
                }
            case (int)PROTO_ITEM_QUALITY.PROTO_ITEM_QUALITY_EXCEPTIONAL:
                {
                    imgQualityPath = "assets/res/art/ui/atlastex/Item/frame_petbox03.png";
                    imgIconBgPath = "assets/res/art/ui/atlastex/Item/frame_petbg03.png";
                    break;
                }
            case (int)PROTO_ITEM_QUALITY.PROTO_ITEM_QUALITY_INCREDIBLE:
                {
                    imgQualityPath = "assets/res/art/ui/atlastex/Item/frame_petbox04.png";
                    imgIconBgPath = "assets/res/art/ui/atlastex/Item/frame_petbg04.png";
                    break;
                }
            default:
                m_Img_Quality.gameObject.SetActive(false);
                break;
        }
        // Both paths are applied after the switch, including the empty ones from the NORMAL and
        // default cases.
        m_Img_Quality.LoadSpriteFromProject(imgQualityPath);
        collector.GetComponent<Image>().LoadSpriteFromProject(imgIconBgPath);
    }

    /// <summary>
    /// Prefab path returned by GetResPath.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_item.prefab";

    #region IUIGeneral实现

    /// <summary>
    /// 引用集合（在unity的prefab内）
    /// </summary>
    public ReferenceCollector collector;

    public GameObject m_Obj_Select;
    public GameObject m_Obj_Add;
    public GameObject m_Obj_Info;
    public GameObject m_Obj_Locker;
    public Image m_Img_Durability;
    public Image m_Img_Icon;
    public GameObject m_Obj_Appraisal;
    public TextMeshProUGUI m_Txt_Num;
    public Image m_Img_Label;
    public TextMeshProUGUI m_Txt_Label;
    public GameObject m_Obj_Use;
    public TextMeshProUGUI m_Txt_Durability;
    public GameObject m_Obj_GouXuan;
    public Image m_Img_Quality;
    public TextMeshProUGUI m_Txt_Name;
    public GameObject m_Obj_Dot;
    public CustomButton m_Btn_Detial;

    /// <summary>
    /// Looks up the click components on the collector's own GameObject. The button listener is
    /// added only when a CustomButton exists there.
    /// </summary>
    void OnInit()
    {
        Button = collector.gameObject.GetComponent<PointerClickListener>();
        m_Button = collector.gameObject.GetComponent<CustomButton>();
        if (m_Button != null)
        {
            m_Button.onClick.AddListener(onClickCallback);
        }
    }

    void OnClear()
    {
        // The click listener is removed from the button and the references are dropped.
        if (m_Button != null)
        {
            m_Button.onClick.RemoveListener(onClickCallback);
        }
        Button = null;
        collector = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }
    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, leaving all widget fields unbound.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    /// <summary>
    /// Binds widgets by position in ReferenceMap, so the prefab must keep entries 0 to 16 in this
    /// order; an entry of the wrong type becomes null through the as cast.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector _collector)
    {
        this.collector = _collector;        
        var objs = _collector.ReferenceMap;
        m_Obj_Select = objs[0] as GameObject;
        m_Obj_Add = objs[1] as GameObject;
        m_Obj_Info = objs[2] as GameObject;
        m_Obj_Locker = objs[3] as GameObject;
        m_Img_Durability = objs[4] as Image;
        m_Img_Icon = objs[5] as Image;
        m_Obj_Appraisal = objs[6] as GameObject;
        m_Txt_Num = objs[7] as TextMeshProUGUI;
        m_Img_Label = objs[8] as Image;
        m_Txt_Label = objs[9] as TextMeshProUGUI;
        m_Obj_Use = objs[10] as GameObject;
        m_Txt_Durability = objs[11] as TextMeshProUGUI;
        m_Obj_GouXuan = objs[12] as GameObject;
        m_Img_Quality = objs[13] as Image;
        m_Txt_Name = objs[14] as TextMeshProUGUI;
        m_Obj_Dot = objs[15] as GameObject;
        m_Btn_Detial = objs[16] as CustomButton;

        OnInit();
    }
    /// <summary>
    /// OnClear runs first so the listener is removed while m_Button is still set; m_Button itself
    /// and m_Info are not reset here.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;        
        m_Obj_Select = null;
        m_Obj_Add = null;
        m_Obj_Info = null;
        m_Obj_Locker = null;
        m_Img_Durability = null;
        m_Img_Icon = null;
        m_Obj_Appraisal = null;
        m_Txt_Num = null;
        m_Img_Label = null;
        m_Txt_Label = null;
        m_Obj_Use = null;
        m_Txt_Durability = null;
        m_Obj_GouXuan = null;
        m_Img_Quality = null;
        m_Txt_Name = null;
        m_Obj_Dot = null;
        m_Btn_Detial = null;
    }
    #endregion
}
