/*
 * Shows a panel for pouring HP or MP bottles from the backpack or the warehouse into the player's
 * pool. Open stores the server message in info and opens the panel. OnShow then runs Init, which
 * wires every listener, and RefreshUI, which picks the pool type, fills the labels and forces the
 * backpack tab on so its handler builds the list. Picking a row bounds the slider, and the slider
 * listener caps the preview against the pool limit. Use sends the item id, count, source and
 * player uid to RoleManager, whose HPMPADD event replaces info and rebuilds the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// hpmp注入面板
/// </summary>
public class HpMpAddPanel : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/hpmppanel/hpmpaddpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_NowName;
    public TextMeshProUGUI m_Txt_NowNum;
    public TextMeshProUGUI m_Txt_SourceName;
    public Button m_Btn_Warehouse;
    public Toggle m_UTog_Warehouse;
    public Button m_Btn_Backpack;
    public Toggle m_UTog_Backpack;
    public TextMeshProUGUI m_Txt_Describe;
    public ScrollRect m_URollv_ItemContent;
    public TextMeshProUGUI m_Txt_TipsText;
    public Com_HpMpChose m_Com_HpMpChose;
    public GameObject m_Obj_ChoseNum;
    public Slider m_USld_Chose;
    public InputField m_UITxt_Num;
    public CustomButton m_Btn_Use;
    public CustomButton m_Btn_Close;
    public TextMeshProUGUI m_Txt_Title;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object carries no ReferenceCollector, leaving every field unset.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    /// <summary>
    /// Fields are bound by fixed position in ReferenceMap, so the order must match the prefab's
    /// collector; a wrong slot yields null through the as casts rather than an exception. Slot 11
    /// becomes the row template that GetListItem clones.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_NowName = objs[1] as TextMeshProUGUI;
        m_Txt_NowNum = objs[2] as TextMeshProUGUI;
        m_Txt_SourceName = objs[3] as TextMeshProUGUI;
        m_Btn_Warehouse = objs[4] as Button;
        m_UTog_Warehouse = objs[5] as Toggle;
        m_Btn_Backpack = objs[6] as Button;
        m_UTog_Backpack = objs[7] as Toggle;
        m_Txt_Describe = objs[8] as TextMeshProUGUI;
        m_URollv_ItemContent = objs[9] as ScrollRect;
        m_Txt_TipsText = objs[10] as TextMeshProUGUI;
        m_Com_HpMpChose = new Com_HpMpChose();
        m_Com_HpMpChose.InitGeneralObjects(objs[11] as ExportUI);
        m_Obj_ChoseNum = objs[12] as GameObject;
        m_USld_Chose = objs[13] as Slider;
        m_UITxt_Num = objs[14] as InputField;
        m_Btn_Use = objs[15] as CustomButton;
        m_Btn_Close = objs[16] as CustomButton;
        m_Txt_Title = objs[17] as TextMeshProUGUI;

    }

    /// <summary>
    /// The template's own references are cleared before its field is dropped; the cloned rows are
    /// cleared separately in OnDestroy.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_NowName = null;
        m_Txt_NowNum = null;
        m_Txt_SourceName = null;
        m_Btn_Warehouse = null;
        m_UTog_Warehouse = null;
        m_Btn_Backpack = null;
        m_UTog_Backpack = null;
        m_Txt_Describe = null;
        m_URollv_ItemContent = null;
        m_Txt_TipsText = null;
        m_Com_HpMpChose.ClearGeneralObjects();
        m_Com_HpMpChose = null;
        m_Obj_ChoseNum = null;
        m_USld_Chose = null;
        m_UITxt_Num = null;
        m_Btn_Use = null;
        m_Btn_Close = null;
        m_Txt_Title = null;
    }
    /// <summary>
    /// Latest server message; replaced by Open and by the HPMPADD event, and read by nearly every
    /// handler.
    /// </summary>
    private Proto_SC_HpFp info;
    /// <summary>
    /// Row components keyed by row index, shared by the backpack and warehouse lists.
    /// </summary>
    private Dictionary<int, Com_HpMpChose> itemDict;
    /// <summary>
    /// 0 means HP pool, 1 means MP pool; set only in RefreshUI.
    /// </summary>
    private uint poolType;
    /// <summary>
    /// -1 means no row is selected; otherwise an index into Info or InfoEx, depending on which tab
    /// is on.
    /// </summary>
    private int selectIndex = -1;

    public HpMpAddPanel() : base(EUILayer.SceneUILayer, EUIRepelType.EUIImmediate, EUIRepelType.EUIImmediate, 0)
    {

    }

    /// <summary>
    /// Init must run first, because RefreshUI invokes the backpack toggle handler that Init
    /// registers.
    /// </summary>
    protected override void OnShow()
    {
        Init();
        RefreshUI();
    }

    private void Init()
    {
        m_Btn_Background.onClick.AddListener(Close);
        ((Button)m_Btn_Close).onClick.AddListener(Close);
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add((type, param) => OnEvent(type, param)));
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChange;

        // Created here and assumed non-null by GetListItem and OnDestroy.
        itemDict = new Dictionary<int, Com_HpMpChose>();

        m_Txt_TipsText.gameObject.SetActive(true);
        m_Obj_ChoseNum.gameObject.SetActive(false);

        // The tab buttons only switch their toggle on and never off, so clicking the active tab
        // changes nothing.
        m_Btn_Backpack.onClick.AddListener(() =>
        {
            if (!m_UTog_Backpack.isOn)
            {
                m_UTog_Backpack.isOn = true;
            }
        });

        m_Btn_Warehouse.onClick.AddListener(() =>
        {
            if (!m_UTog_Warehouse.isOn)
            {
                m_UTog_Warehouse.isOn = true;
            }
        });

        // Acts only when the backpack tab turns on. Turning a selected row off fires that row's
        // own listener, which resets selectIndex and the preview before the list is rebuilt.
        m_UTog_Backpack.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                foreach (var item in itemDict)
                {
                    item.Value.collector.gameObject.SetActive(false);
                    if (item.Value.toggle.isOn)
                    {
                        item.Value.toggle.isOn = false;
                    }
                }

                m_Txt_TipsText.gameObject.SetActive(true);
                m_Obj_ChoseNum.gameObject.SetActive(false);
    
                // With an empty list all rows stay hidden and only the "nothing to pour" text
                // shows.
                if (info.Info.Count < 1)
                {
                    m_Txt_Describe.gameObject.SetActive(true);
                    return;
                }
                m_Txt_Describe.gameObject.SetActive(false);

                for (int i = 0; i < info.Info.Count; i++)
                {
                    // Copied so each closure captures its own row index instead of the shared loop
                    // variable.
                    int index = i;
                    var com = GetListItem(index);
                    com.collector.gameObject.SetActive(true);
                    // Alternates 0, 1, 0… for rows 0, 1, 2… and is passed to SetData.
                    var key = index % 2;
                    var data = info.Info[index];
                    com.SetData(key, data);
                    
                    // Rows are reused across both lists and across refreshes, so old listeners
                    // must be dropped or they would still fire with another list's data.
                    com.toggle.onValueChanged.RemoveAllListeners();
                    com.toggle.onValueChanged.AddListener((e) =>
                    {
                        if (e)
                        {
                            // selectIndex is set before the slider bounds change, since the slider
                            // listener indexes the active list with it.
                            selectIndex = index;
                            m_Txt_TipsText.gameObject.SetActive(false);
                            m_Obj_ChoseNum.gameObject.SetActive(true);
                            // The slider starts at one bottle; zero is offered only when no bottle fits.
                            m_USld_Chose.minValue = 1;
                            var role = PlayerDataHolder.GetPlayerFromUid(info.KUid);
                            var nowPond = poolType == 0 ? role.hpPond : role.mpPond;

                            // Whole bottles that fit under the item's Max. Example: Max 1000, pond
                            // 700, Num 100 gives floor(300/100) = 3. A pond already over Max gives
                            // a negative result, which is raised to 0.
                            var remainVolume = Math.Max(0, Math.Floor((float)(data.Max - nowPond) / data.Num));

                            // The upper bound is the smaller of the stack size and the room left.
                            // Example: Pile 5 with room 3 gives 3, and Pile 2 gives 2.
                            m_USld_Chose.maxValue = data.Pile > remainVolume ? (float)remainVolume : data.Pile;
                            m_USld_Chose.minValue = Math.Min(1, m_USld_Chose.maxValue);
                            // Setting the value can fire the slider listener, which writes the
                            // preview. The text is also written directly so it is filled even when
                            // the value did not change.
                            m_USld_Chose.value = m_USld_Chose.minValue;
                            m_UITxt_Num.text = m_USld_Chose.minValue.ToString();
                        }
                        else
                        {
                            // Deselecting restores the plain pool amount and removes the "+N"
                            // preview.
                            m_Txt_TipsText.gameObject.SetActive(true);
                            m_Obj_ChoseNum.gameObject.SetActive(false);
                            selectIndex = -1;

                            var role = PlayerDataHolder.GetPlayerFromUid(info.KUid);
                            var nowPond = poolType == 0 ? role.hpPond : role.mpPond;
                            m_Txt_NowNum.text = nowPond.ToString();
                        }
                    });
                }
               
            }
        });

        // Mirrors the backpack handler but reads the warehouse list, InfoEx.
        m_UTog_Warehouse.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                foreach (var item in itemDict)
                {
                    item.Value.collector.gameObject.SetActive(false);
                    if (item.Value.toggle.isOn)
                    {
                        item.Value.toggle.isOn = false;
                    }
                }

                m_Txt_TipsText.gameObject.SetActive(true);
                m_Obj_ChoseNum.gameObject.SetActive(false);

                if (info.InfoEx.Count < 1)
                {
                    m_Txt_Describe.gameObject.SetActive(true);
                    return;
                }
                m_Txt_Describe.gameObject.SetActive(false);

                for (int i = 0; i < info.InfoEx.Count; i++)
                {
                    var index = i;
                    var com = GetListItem(index);
                    com.collector.gameObject.SetActive(true);
                    var key = index % 2;
                    var data = info.InfoEx[index];
                    com.SetData(key, data);

                    com.toggle.onValueChanged.RemoveAllListeners();
                    com.toggle.onValueChanged.AddListener((e) =>
                    {
                        if (e)
                        {
                            selectIndex = index;
                            m_Txt_TipsText.gameObject.SetActive(false);
                            m_Obj_ChoseNum.gameObject.SetActive(true);
                            m_USld_Chose.minValue = 1;
                            var role = PlayerDataHolder.GetPlayerFromUid(info.KUid);
                            var nowPond = poolType == 0 ? role.hpPond : role.mpPond;

                            var remainVolume = Math.Max(0, Math.Floor((float)(data.Max - nowPond) / data.Num));

                            m_USld_Chose.maxValue = data.Pile > remainVolume ? (float)remainVolume : data.Pile;
                            m_USld_Chose.minValue = Math.Min(1, m_USld_Chose.maxValue);
                            m_USld_Chose.value = m_USld_Chose.minValue;
                            m_UITxt_Num.text = m_USld_Chose.minValue.ToString();
                        }
                        else
                        {
                            m_Txt_TipsText.gameObject.SetActive(true);
                            m_Obj_ChoseNum.gameObject.SetActive(false);
                            selectIndex = -1;

                            var role = PlayerDataHolder.GetPlayerFromUid(info.KUid);
                            var nowPond = poolType == 0 ? role.hpPond : role.mpPond;
                            m_Txt_NowNum.text = nowPond.ToString();
                        }
                    });
                }

            }
        });

        // Reads the selected row from whichever tab is on. It relies on selectIndex already
        // pointing into that list.
        m_USld_Chose.onValueChanged.AddListener((value) =>
        {
            Proto_HpFpInfo data = null;
            if (m_UTog_Backpack.isOn)
            {
                data = info.Info[selectIndex];
            }
            else
            {
                data = info.InfoEx[selectIndex];
            }

            var addFp = data.Num * value;

            var role = PlayerDataHolder.GetPlayerFromUid(info.KUid);
            var nowPond = poolType == 0 ? role.hpPond : role.mpPond;
            // A second cap, against the shared HpMpPoolMax rather than the item's Max. Example:
            // limit 1000, pond 900, Num 50 and value 3 give 1050, so value becomes 100/50 = 2.
            // Writing it back re-enters this listener with 2, which passes the check.
            if (nowPond+addFp > PlayerDataHolder.HpMpPoolMax)
            {
                value = ((PlayerDataHolder.HpMpPoolMax-nowPond)/data.Num);
                m_USld_Chose.value = value;
            }

            m_UITxt_Num.text = value.ToString();
            // Preview format is current amount, "+", then the amount being added.
            m_Txt_NowNum.text = nowPond.ToString() +"+"+(data.Num*value).ToString();
        });

        // The count sent comes from the input field text, which the slider listener keeps in step
        // with the slider.
        m_Btn_Use.onClick.AddListener(() => {

            if (selectIndex == -1)
            {
                return;
            }
            Proto_HpFpInfo data = null;
            int backType = 0;
            if (m_UTog_Backpack.isOn)
            {
                data = info.Info[selectIndex];
                // The server is told the source: 1 for the backpack, 2 for the warehouse.
                backType = 1;
            }
            else
            {
                data = info.InfoEx[selectIndex];
                backType = 2;
            }

            var num = HexStringExtensions.ToInt(m_UITxt_Num.text, 0);
            // The first argument to SendHpFp is a label chosen by pool type.
            var index = poolType == 0 ? "使用血池道具" : "使用魔池道具";
            Manager<RoleManager>.Instance.SendHpFp(index, data.ItemId, num, backType, info.KUid);
        });
    }

    /// <summary>
    /// Clears every cloned row and unsubscribes from player data changes. itemDict must still exist
    /// here, so Init must have run.
    /// </summary>
    protected override void OnDestroy()
    {
        
        foreach (var item in itemDict)
        {
            item.Value.ClearGeneralObjects();
        }

        itemDict.Clear();
        itemDict = null;

        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChange;
    }

    public void Open(object _obj)
    {
        // info must be set before Open, because OnShow reads it. A message of another type leaves
        // info null.
        info = _obj as Proto_SC_HpFp;
        Open();
    }

    public void RefreshUI()
    {
        // A Type matching neither string keeps the previous poolType, which starts at 0.
        if (info.Type == "获取血池道具")
        {
            poolType = 0;
        }
        else if (info.Type == "获取魔池道具")
        {
            poolType = 1;
        }

        var title = poolType == 0 ? "血" : "魔";
        m_Txt_Title.text = "注入" + title + "池";
        m_Txt_NowName.text = "当前"+title+"池量";
        var role = PlayerDataHolder.GetPlayerFromUid(info.KUid);
        var nowPond = poolType == 0 ? role.hpPond : role.mpPond;
        m_Txt_NowNum.text = nowPond.ToString();
        m_Txt_SourceName.text = title + "瓶来源";
        m_Txt_TipsText.text = "请先选择要注入"+title+"池的料理";
        m_Txt_Describe.text = "没有可注入" + title + "池的" + title + "瓶";

        // If the tab is already on, setting isOn fires nothing, so the explicit Invoke guarantees
        // a rebuild. If the tab was off, the handler runs twice.
        m_UTog_Backpack.isOn = true;
        m_UTog_Backpack.onValueChanged.Invoke(true);
    }

    /// <summary>
    /// Rows are cloned lazily under the scroll content and joined to the content's ToggleGroup.
    /// Rows are hidden, never removed, so the dictionary grows to the longest list shown.
    /// </summary>
    private Com_HpMpChose GetListItem(int index)
    {
        if (!itemDict.ContainsKey(index))
        {
            GameObject go = UnityEngine.Object.Instantiate(m_Com_HpMpChose.collector.gameObject, m_URollv_ItemContent.content);
            Com_HpMpChose com = new Com_HpMpChose();
            com.InitGeneralObjects(go);
            com.toggle.group = m_URollv_ItemContent.content.GetComponent<ToggleGroup>();
            itemDict.Add(index, com);
        }

        return itemDict[index];
    }

    /// <summary>
    /// A fresh HPMPADD message replaces info and rebuilds the panel, which also clears any
    /// selection through the toggle handlers.
    /// </summary>
    private void OnEvent(ROLE_TYPE_EVENT type, object obj)
    {
        if (type == ROLE_TYPE_EVENT.HPMPADD)
        {
            info = obj as Proto_SC_HpFp;
            RefreshUI();
        }
    }

    /// <summary>
    /// Only the panel's own player updates the amount. While a row is selected, this overwrites the
    /// "+N" preview with the plain amount.
    /// </summary>
    private void OnPlayerDataChange(string uid)
    {
        if (uid == info.KUid)
        {
            var role = PlayerDataHolder.GetPlayerFromUid(info.KUid);
            var nowPond = poolType == 0 ? role.hpPond : role.mpPond;
            m_Txt_NowNum.text = nowPond.ToString();
        }
    }
}
