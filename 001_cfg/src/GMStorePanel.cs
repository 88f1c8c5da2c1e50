/*
 * Implements a GM item shop panel that lists item categories on the left, the items of the chosen
 * category (or of a text search) on the right, and sends GM chat commands to add items or clear a
 * bag for a player id chosen through a child component. InitGeneralObjects binds the prefab
 * references by position and ClearGeneralObjects releases them. OnShow then runs Init, which wires
 * the buttons and loads the left list. Both scroll lists recycle cell GameObjects, and the panel
 * caches one wrapper component per cell object in a dictionary so each recycled cell is bound only
 * once. Selection state (category index, item index, item id, quantity) lives in fields shared by
 * the callbacks.
 */
using System;
using System.Collections.Generic;
using Hotfix_UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GMStorePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/gm/gmstorepanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public GameObject m_Obj_Default;
    public Com_MenuTemplate m_Com_MenuTemplate;

    public LoopGridScroll m_GRoll_Menus;

    public CustomButton m_Btn_SmallButton;
    public TMP_InputField m_ITxt_Account;
    public Com_StoreItem m_Com_StoreItem;

    public LoopGridScroll m_GRoll_Items;
    public InputField m_ITxt_buyNum;
    public CustomButton m_Btn_cut;
    public CustomButton m_Btn_add;
    public CustomButton m_Btn_Buy;
    public CustomButton m_Btn_CleanUp;
    public CustomButton m_Btn_Close;
    public Com_Mulit m_Com_Mulit;
    public Com_Currency m_Currency;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // Objects without a ReferenceCollector are ignored silently, leaving every field unbound.
        var reference = collectorObj.GetComponent<ReferenceCollector>();
        if (reference != null)
            InitGeneralObjects(reference);
    }

    /// <summary>
    /// Binds fields by fixed position in ReferenceMap, so slots 0 to 22 must match the prefab's
    /// order; a slot of another type becomes null through the as casts rather than throwing.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        this.m_Btn_Background = (objs[0] as Button);
        this.m_Txt_Title = (objs[1] as TextMeshProUGUI);
        this.m_Obj_Default = (objs[2] as GameObject);

        this.m_Com_MenuTemplate = new Com_MenuTemplate();
        this.m_Com_MenuTemplate.InitGeneralObjects(((objs[3] as ExportUI)));
        this.m_GRoll_Menus = (objs[4] as LoopGridScroll);
        this.m_Btn_SmallButton = (objs[5] as CustomButton);
        this.m_ITxt_Account = (objs[6] as TMP_InputField);
        this.m_Com_StoreItem = new Com_StoreItem();
        this.m_Com_StoreItem.InitGeneralObjects(((objs[7] as ExportUI)));
        this.m_GRoll_Items = (objs[8] as LoopGridScroll);
        this.m_ITxt_buyNum = (objs[9] as InputField);
        this.m_Btn_cut = (objs[10] as CustomButton);
        this.m_Btn_add = (objs[11] as CustomButton);
        this.m_Btn_Buy = (objs[12] as CustomButton);
        this.m_Btn_CleanUp = (objs[13] as CustomButton);
        this.m_Btn_Close = (objs[14] as CustomButton);
        this.m_Com_Mulit = new Com_Mulit();
        this.m_Com_Mulit.InitGeneralObjects(((objs[15] as ExportUI)));
        this.m_Currency = new Com_Currency();
        this.m_Currency.InitGeneralObjects(((objs[16] as ExportUI)));
        this.m_Obj_TabList = (objs[17] as GameObject);
        this.m_Tog_Tab_1 = (objs[18] as CustomToggle);
        this.m_Tog_Tab_2 = (objs[19] as CustomToggle);
        this.m_Tog_Tab_3 = (objs[20] as CustomToggle);
        this.m_Tog_Tab_4 = (objs[21] as CustomToggle);
        this.m_Tog_Tab_5 = (objs[22] as CustomToggle);
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
		this.m_Btn_Background = null; 
		this.m_Txt_Title = null; 
		this.m_Obj_Default = null; 
        // Composite components release their own references before the field is dropped.
        this.m_Com_MenuTemplate.ClearGeneralObjects();
        this.m_Com_MenuTemplate = null;
		this.m_GRoll_Menus = null; 
		this.m_Btn_SmallButton = null; 
		this.m_ITxt_Account = null; 
        this.m_Com_StoreItem.ClearGeneralObjects();
        this.m_Com_StoreItem = null;
		this.m_GRoll_Items = null; 
		this.m_ITxt_buyNum = null; 
		this.m_Btn_cut = null; 
		this.m_Btn_add = null; 
		this.m_Btn_Buy = null; 
		this.m_Btn_CleanUp = null; 
		this.m_Btn_Close = null; 
        this.m_Com_Mulit.ClearGeneralObjects();
        this.m_Com_Mulit = null;
        this.m_Currency.ClearGeneralObjects();
        this.m_Currency = null;
		this.m_Obj_TabList = null; 
		this.m_Tog_Tab_1 = null; 
		this.m_Tog_Tab_2 = null; 
		this.m_Tog_Tab_3 = null; 
		this.m_Tog_Tab_4 = null; 
		this.m_Tog_Tab_5 = null; 
    }

    /// <summary>
    /// Purchase quantity. The minus button keeps it at one or more, while the plus button and typed
    /// input are not bounded here.
    /// </summary>
    private int itemNum = 1;
    /// <summary>
    /// Id of the toggled item; -1 means nothing has been chosen yet, which Buy checks.
    /// </summary>
    private int ItemID = -1;
    
    /// <summary>
    /// Cell wrappers keyed by the hash code of the recycled cell GameObject, so a reused cell finds
    /// its existing wrapper.
    /// </summary>
    private Dictionary<int, Com_StoreItem> m_itemListObj;
    private List<GMStoryItem> m_itemDataLists;
    private Dictionary<int, Com_MenuTemplate> m_leftTypeListObj;
    private GameObject m_leftSelectObj;
    /// <summary>
    /// Defaults to 0, so the first category selects itself when its cell is first laid out.
    /// </summary>
    private int m_selectIndex;
    private int m_selectItemIndex=-1;
    private string m_Uid;
    public GMStorePanel() : base(EUILayer.Second, (EUIRepelType)EUIGroupType.None, (EUIRepelType)EUIGroupType.BaseUI, 0)
    {
        this.customRepelGroupId = 511;
    }

    private void Init()
    {
        m_Txt_Title.text = "GM物品商店";
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        
        m_itemListObj = new Dictionary<int, Com_StoreItem>();
        m_itemDataLists = new List<GMStoryItem>();
        m_leftTypeListObj = new Dictionary<int, Com_MenuTemplate>();

        m_Btn_cut.onClick.AddListener(() =>
        {
            if (itemNum>1)
                itemNum--;
            // Writing the text also raises onValueChanged, which parses it back into itemNum.
            m_ITxt_buyNum.text = itemNum.ToString();
        });
        
        m_Btn_add.onClick.AddListener(() =>
        {
            itemNum++;
            m_ITxt_buyNum.text = itemNum.ToString();
        });
        
        m_ITxt_buyNum.onValueChanged.AddListener((value =>
        {
            itemNum = value.ToInt();
        }));
        
        m_Btn_Buy.onClick.AddListener(() =>
        {
            if (ItemID>-1)
            {
                // With itemNum 3 and ItemID 1001 the command text is "additem 3 1001 2", sent on
                // the GM channel for the current m_Uid.
                Manager<ChatManager>.Instance.SendChatMessage(string.Format($"additem {itemNum} {ItemID} 2"), PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, m_Uid,
                    false);
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("请选择道具");  
            }
            
        });
        m_Btn_CleanUp.onClick.AddListener(() =>
        {
            Manager<ChatManager>.Instance.SendChatMessage("clearplayerbag", PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, m_Uid,
                false);
        });
        m_Btn_SmallButton.onClick.AddListener(() =>
        {
            // An empty search box does nothing, so the current grid is kept.
            if (!string.IsNullOrEmpty(m_ITxt_Account.text))
            {
                OnClickSearchCallBack();
            }
        });
        // Runs last, after the collections above exist, because cell callbacks store wrappers in
        // them.
        RefershLeftList();
    }

    protected override void OnShow()
    {
        Init();
        // m_Uid stays unset until Com_Mulit calls OnChangeUid.
        m_Com_Mulit.Init(OnChangeUid,"",true);
    }

    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        // Keeps the currency display on the same player the GM commands target.
        m_Currency.SetUid(m_Uid);
    }

    protected override void OnDestroy()
    {
        // Every cached wrapper is cleared before the dictionaries are dropped, for both grids.
        if (m_itemListObj!=null)
        {
            foreach (var item in m_itemListObj)
            {
                item.Value.ClearGeneralObjects();
            }
            m_itemListObj.Clear();
            m_itemListObj = null;
        }

        if (m_itemDataLists!=null)
        {
            m_itemDataLists.Clear();
            m_itemDataLists = null;
        }
        
        if (m_leftTypeListObj != null)
        {
            foreach (var item in m_leftTypeListObj)
            {
                item.Value.ClearGeneralObjects();
            }
            m_leftTypeListObj.Clear();
            m_leftTypeListObj = null;
        }
    }

    private void RefershLeftList()
    {
      
        // LoopGridScroll calls OnCellValid with the data index and cell object for each cell it
        // lays out; the callback must be set before Load.
        m_GRoll_Menus.OnCellValid = OnLeftListCellCallBack;
        // One left cell per category name.
        m_GRoll_Menus.Load(Manager<GmManager>.Instance.GMStoreItemTypeNames.Count);
    }
    
    private void OnLeftListCellCallBack(int rIndex, GameObject _obj)
    {
        Com_MenuTemplate com;
        int key = _obj.GetHashCode();
        if (m_leftTypeListObj.ContainsKey(key))
        {
            com = m_leftTypeListObj[key];
        }
        else
        {
            com = new Com_MenuTemplate();
            com.InitGeneralObjects(_obj);
            m_leftTypeListObj.Add(key, com);
        }
        
        var btn = com.collector.GetComponent<CustomButton>();
        // A recycled cell would otherwise keep the listener that captured its earlier rIndex.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            // Only one highlight is shown: the old one is hidden before the new cell's is shown.
            if (m_leftSelectObj != null)
            {
                m_leftSelectObj.SetActive(false);
            }
            m_leftSelectObj = com.m_Obj_Select;
            m_leftSelectObj.SetActive(true);
            m_selectIndex = rIndex;

            // Category items come from GMStoreItemDatas keyed by the same index as the names list;
            // with no entry, the right grid is left as it was.
            if (Manager<GmManager>.Instance.GMStoreItemDatas.TryGetValue(rIndex, out List<GMStoryItem> list))
            {
                // Resets the item selection, so no toggle in the new grid starts on.
                m_selectItemIndex = -1;
                RefreshRightItemGrid(list);
            }
            com.collector.gameObject.SetActive(true);
        });
        com.m_Txt_Text.text = Manager<GmManager>.Instance.GMStoreItemTypeNames[rIndex];
        // Restores the highlight when the selected category's cell is laid out again, and clicks
        // it so the right grid loads the first time the panel opens.
        if (m_selectIndex == rIndex)
        {
            com.m_Obj_Select.SetActive(true);
            m_leftSelectObj = com.m_Obj_Select;
            btn.onClick?.Invoke();
        }
        else
        {
            com.m_Obj_Select.SetActive(false);
        }
    }

    private void RefreshRightItemGrid(List<GMStoryItem> data)
    {
        // An empty result hides the grid rather than loading zero cells.
        if (data.Count > 0)
        {
            m_GRoll_Items.gameObject.SetActive(true);
            m_itemDataLists.Clear();
            foreach (var item in data)
            {
                // Copied into m_itemDataLists because the cell callback indexes that list by cell
                // index.
                m_itemDataLists.Add(item);
            }
            m_GRoll_Items.OnCellValid = OnRightItemGridCellCallBack;
            m_GRoll_Items.Load(data.Count);
        }
        else
        {
            m_GRoll_Items.gameObject.SetActive(false);
        }
    }

    private void OnRightItemGridCellCallBack(int index, GameObject _obj)
    {
        int key = _obj.GetHashCode();
        Com_StoreItem com;
        if (m_itemListObj.ContainsKey(key))
        {
            com = m_itemListObj[key];
        }
        else
        {
            com = new Com_StoreItem();
            com.InitGeneralObjects(_obj);
            m_itemListObj.Add(key, com);
        }
        com.collector.gameObject.SetActive(true);
        // Entries of Type 1024 load the icon from an atlas path built from ImageNumber; other
        // entries hand ImageNumber to ItemManager.
        if (m_itemDataLists[index].Type == 1024)
        {
            com.m_Com_PetAndItem.m_Com_Item.m_Img_Icon.LoadSpriteFromProject($"assets/res/art/ui/atlastex/item/{m_itemDataLists[index].ImageNumber}.png").SetNativeSize();
        }
        else
        {
            Manager<ItemManager>.Instance.LoadSprite(com.m_Com_PetAndItem.m_Com_Item.m_Img_Icon, (uint)m_itemDataLists[index].ImageNumber);
        }
        
        com.m_Txt_Name.text = m_itemDataLists[index].SecretName;
        // Assigned with = rather than added, so a recycled cell keeps only the handler for its
        // current index.
        com.m_Com_PetAndItem.m_Com_Item.Button.onClick = go => {
            Manager<ItemManager>.Instance.ShowItemTemplate(m_itemDataLists[index].Id, new Vector2(50f, 0.0f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null);
        };

        var toggle = com.collector.GetComponent<Toggle>();
        toggle.onValueChanged.RemoveAllListeners();
        // The shared ToggleGroup keeps at most one item toggled on across the grid.
        toggle.group = m_GRoll_Items.GetComponent<ToggleGroup>();        
        toggle.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                ItemID = m_itemDataLists[index].Id;
                m_selectItemIndex = index;
            }
        });
        // The state is set without a notification and the listener is then called by hand; only
        // the selected cell receives true, which rewrites ItemID and m_selectItemIndex, while the
        // other cells receive false and leave them unchanged.
        toggle.SetIsOnWithoutNotify(m_selectItemIndex==index);
        toggle.onValueChanged?.Invoke(m_selectItemIndex==index);
        
    }
    
    
    
    /// <summary>
    /// Searches every category rather than only the selected one, and results follow dictionary
    /// enumeration order.
    /// </summary>
    private void OnClickSearchCallBack()
    {
        var list = new List<GMStoryItem>();
        foreach (var item in Manager<GmManager>.Instance.GMStoreItemDatas)
        {
            foreach (var value in item.Value)
            {
                string name = value.SecretName;
                string itemId = value.Id.ToString();
                // Matches as a case-sensitive substring of either the name or the decimal id; for
                // example "10" matches ids 1001 and 2100.
                if (name.Contains(m_ITxt_Account.text)||itemId.Contains(m_ITxt_Account.text))
                {
                    list.Add(value);
                }
            }
        }
        RefreshRightItemGrid(list);
    }
    
}
