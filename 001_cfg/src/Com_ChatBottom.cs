/*
 * Runs the bottom drawer of a chat panel. Four menu toggles switch between an emoji grid, an item
 * grid, five pet head buttons and a history list, each filled from data for the uid in m_Uid.
 * InitGeneralObjects binds widgets by fixed positions in the collector's ReferenceMap, then OnInit
 * wires listeners, the slide tween and the grid cell callbacks; ClearGeneralObjects runs OnClear
 * to undo that wiring. Picking a pet or item appends an attachment record to ChatManager's
 * inputAttachServerList and passes a bracketed name to AddEmoji, which routes text by panel type.
 * Pet, item and history data changes reload only the page currently shown.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using Hotfix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_ChatBottom : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_chatbottom.prefab";

    /// <summary>
    /// Assigned in InitGeneralObjects; its RectTransform is the object BottomPanelTweener moves.
    /// </summary>
    public ReferenceCollector collector;
    public CustomToggle      m_Tog_Menu1;
    public CustomToggle      m_Tog_Menu2;
    public CustomToggle      m_Tog_Menu3;
    public CustomToggle      m_Tog_Menu4;
    public CustomButton      m_Btn_Open;
    public GameObject        m_Obj_Emoji;
    public LoopGridScroll    m_GRoll_Emoji;
    public GameObject        m_Obj_Pet;
    public Com_PetHeadBtn    m_Com_PetHeadBtn1;
    public Com_PetHeadBtn    m_Com_PetHeadBtn2;
    public Com_PetHeadBtn    m_Com_PetHeadBtn3;
    public Com_PetHeadBtn    m_Com_PetHeadBtn4;
    public Com_PetHeadBtn    m_Com_PetHeadBtn5;
    public GameObject        m_Obj_Item;
    public LoopGridScroll    m_GRoll_Items;
    public GameObject        m_Obj_History;
    public LoopGridScroll    m_GRoll_History;
    /// <summary>
    /// Reusable tween (auto-kill off) moving the panel's anchored Y to -3 over 0.2 s. Playing
    /// forward shows the drawer, playing backwards hides it, and ShowBottom reads isBackwards to
    /// decide which way to go next.
    /// </summary>
    public Tweener           BottomPanelTweener;
    private MEventHandle     m_Mevent;
    private MEventHandle     m_RoleMevent;

    /// <summary>
    /// Index order is 0 emoji, 1 item, 2 pet, 3 history, matching OnClickMenu and the Uid setter.
    /// </summary>
    private Toggle[] m_Tog_Menus;

    /// <summary>
    /// Pools are keyed by GameObject instance ID, so a grid cell object recycled for another row
    /// reuses its existing wrapper.
    /// </summary>
    private Dictionary<int, Com_Emoji>  m_EmojiPool;
    private Dictionary<int, Com_Item>   m_ItemPool;
    private Dictionary<int, CustomButton> m_HistoryPool;
    private Com_PetHeadBtn[]            m_Pets;
    /// <summary>
    /// Positions in the uid's full item list whose entry has useFlag 1; grid row n displays
    /// items[m_Items[n]].
    /// </summary>
    private List<int>                   m_Items;
    /// <summary>
    /// Replaced wholesale by RefreshHistory; history cells and OnClickHistory index into it by row.
    /// </summary>
    private List<ChatMessageInfo>       m_History;
    private CHAT_PANEL_TYPE             panelType;
    /// <summary>
    /// Receiver for attachment text when panelType is FRIEND; set by Init.
    /// </summary>
    private Action<string>              m_ClickEmoji;
    private string        m_Uid;
    #region 初始化                     
    /// <summary>
    /// Needs every widget field already assigned, so it runs only at the end of InitGeneralObjects.
    /// </summary>
    private void OnInit()                       
    {
        m_ItemPool    = new Dictionary<int, Com_Item>();
        m_HistoryPool = new Dictionary<int, CustomButton>();
        m_Items       = new List<int>();
        m_Pets        = new Com_PetHeadBtn[5];
        m_History     = new List<ChatMessageInfo>();
        m_Pets[0]     = m_Com_PetHeadBtn1;
        m_Pets[1]     = m_Com_PetHeadBtn2;
        m_Pets[2]     = m_Com_PetHeadBtn3;
        m_Pets[3]     = m_Com_PetHeadBtn4;
        m_Pets[4]     = m_Com_PetHeadBtn5;
        m_EmojiPool   = new Dictionary<int, Com_Emoji>();
        m_Mevent                   = Manager<ChatManager>.Instance.OnEvent.Add(OnEvent);
        m_RoleMevent               = Manager<RoleManager>.Instance.OnEvent.Add(OnMainPlayerChange);
        // The tween is built paused; the following PlayBackwards marks it as backwards, so the
        // first ShowBottom call plays it forward and opens the drawer.
        BottomPanelTweener         = collector.GetComponent<RectTransform>().DOAnchorPosY(-3, 0.2f).SetAutoKill(false).SetUpdate(false).SetEase(Ease.Linear).Pause();
        BottomPanelTweener.PlayBackwards();
        m_Btn_Open.onClick.AddListener(ShowBottom);
        m_Tog_Menus = new Toggle[4];
        m_Tog_Menus[0] = m_Tog_Menu1;
        m_Tog_Menus[1] = m_Tog_Menu2;
        m_Tog_Menus[2] = m_Tog_Menu3;
        m_Tog_Menus[3] = m_Tog_Menu4;
        for (int i = 0; i < m_Tog_Menus.Length; i++)
        {
            // Copies the loop variable so each closure keeps its own menu index instead of the
            // final value of i.
            var index = i;
            m_Tog_Menus[i].onValueChanged.AddListener((bool ison) =>
            {
                // A toggle turning off fires the same event with false; only the one turning on
                // triggers a page switch.
                if (ison)
                {
                    OnClickMenu(index);
                }
            });
        }
        m_GRoll_Emoji.OnCellValid     = OnEMojiCellCallback;
        m_GRoll_Items.OnCellValid    = OnItemsCellCallback;
        m_GRoll_History.OnCellValid = OnHistoryCellCallback;
        for (int i = 0; i < m_Pets.Length; i++)
        {
            int index = i;
            m_Pets[i].Toggle.onValueChanged.AddListener((bool ison) =>
            {
                if (ison)
                {
                    OnClickPet(index);
                }
            });
        }
        // These are static events, so OnClear removes both handlers; otherwise they would keep
        // calling this instance after teardown.
        PlayerDataHolder.OnPetDataChanged += OnPetDataChanged;
        PlayerDataHolder.OnItemDataChanged += OnItemDataChanged;
        m_Obj_Emoji.SetActive(true);
    }
    #endregion
        #region 清理  
        /// <summary>
        /// Reverses OnInit. It runs before ClearGeneralObjects nulls the widget fields because it
        /// still uses the tween and the three grids.
        /// </summary>
        private void OnClear()
        {
            PlayerDataHolder.OnItemDataChanged -= OnItemDataChanged;
            PlayerDataHolder.OnPetDataChanged -= OnPetDataChanged;
            m_Pets = null;
            Manager<ChatManager>.Instance.OnEvent.Remove(m_Mevent);
            Manager<RoleManager>.Instance.OnEvent.Remove(m_RoleMevent);
            m_Mevent = null;
            BottomPanelTweener.Kill();
            BottomPanelTweener = null;
            m_Tog_Menus        = null;
            // Each pooled wrapper unbinds its own widgets before the pool is dropped.
            foreach (var element in m_EmojiPool)
            {
                element.Value.ClearGeneralObjects();
            }
            m_EmojiPool.Clear();
            m_EmojiPool = null;
            foreach (var cell in m_ItemPool)
            {
                cell.Value.ClearGeneralObjects();
            }
            m_ItemPool.Clear();
            m_ItemPool = null;
            // The history pool holds only components taken from the cells, so entries need no
            // per-cell clear.
            m_HistoryPool.Clear();
            m_HistoryPool = null;

            m_GRoll_Emoji.Destroy();
            m_GRoll_Items.Destroy();
            m_GRoll_History.Destroy();
            m_Items.Clear();
            m_Items = null;
            m_ClickEmoji = null;
            m_History = null;
            m_Uid     = "";
        }
        #endregion
    #region 实例支持方法                                                     
    public string GetResPath()                                      
    {                                                               
        return RESPATH;                                             
    }                                                               
    public void InitGeneralObjects(GameObject collectorObj)         
    {                                                               
        // When the object has no ReferenceCollector, nothing is bound and OnInit never runs.
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)                                      
        {                                                           
            this.InitGeneralObjects(collector);                     
        }                                                           
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {                                                          
        this.collector              = collector;               

        // Positions are fixed to the prefab: 0–3 menu toggles, 4 open button, 5/6 emoji page and
        // grid, 7 pet page, 8–12 pet heads, 13/14 item page and grid, 15/16 history page and grid.
        // Reordering the references makes these as-casts yield null.
        var objs  = collector.ReferenceMap;
        this.m_Tog_Menu1 = objs[0] as CustomToggle;
        this.m_Tog_Menu2 = objs[1] as CustomToggle;
        this.m_Tog_Menu3 = objs[2] as CustomToggle;
        this.m_Tog_Menu4 = objs[3] as CustomToggle;
        this.m_Btn_Open = objs[4] as CustomButton;
        this.m_Obj_Emoji = objs[5] as GameObject;
        this.m_GRoll_Emoji = objs[6] as LoopGridScroll;
        this.m_Obj_Pet = objs[7] as GameObject;
        m_Com_PetHeadBtn1 = new Com_PetHeadBtn();
        m_Com_PetHeadBtn1.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_PetHeadBtn2 = new Com_PetHeadBtn();
        m_Com_PetHeadBtn2.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_PetHeadBtn3 = new Com_PetHeadBtn();
        m_Com_PetHeadBtn3.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_PetHeadBtn4 = new Com_PetHeadBtn();
        m_Com_PetHeadBtn4.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_PetHeadBtn5 = new Com_PetHeadBtn();
        m_Com_PetHeadBtn5.InitGeneralObjects(objs[12] as ExportUI);
        this.m_Obj_Item = objs[13] as GameObject;
        this.m_GRoll_Items = objs[14] as LoopGridScroll;
        this.m_Obj_History = objs[15] as GameObject;
        this.m_GRoll_History = objs[16] as LoopGridScroll;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector           = null;                
        this.m_Tog_Menu1 = null;
        this.m_Tog_Menu2 = null;
        this.m_Tog_Menu3 = null;
        this.m_Tog_Menu4 = null;
        this.m_Btn_Open = null;
        this.m_Obj_Emoji = null;
        this.m_GRoll_Emoji = null;
        this.m_Obj_Pet = null;
        m_Com_PetHeadBtn1.ClearGeneralObjects();
        m_Com_PetHeadBtn1 = null;
        m_Com_PetHeadBtn2.ClearGeneralObjects();
        m_Com_PetHeadBtn2 = null;
        m_Com_PetHeadBtn3.ClearGeneralObjects();
        m_Com_PetHeadBtn3 = null;
        m_Com_PetHeadBtn4.ClearGeneralObjects();
        m_Com_PetHeadBtn4 = null;
        m_Com_PetHeadBtn5.ClearGeneralObjects();
        m_Com_PetHeadBtn5 = null;
        this.m_Obj_Item = null;
        this.m_GRoll_Items = null;
        this.m_Obj_History = null;
        this.m_GRoll_History = null;
    }
    #endregion
    #region 数据接口

    /// <summary>
    /// Setting the uid reloads whichever of the item, pet or history pages is on. The emoji page
    /// does not depend on the uid and is left as is.
    /// </summary>
    public string Uid
    {
        get { return m_Uid; }
        set
        {
            m_Uid = value;
            if (m_Tog_Menus[1].isOn)
            {
                RefreshItem();
            }
            else if (m_Tog_Menus[2].isOn)
            {
                RefreshPet();
            }
            else if (m_Tog_Menus[3].isOn)
            {
                RefreshHistory();
            }
        }
    }
    public void RefreshEmoji()
    {
        // Row count equals the number of glyphs in ChatManager's emoji sprite asset; each row
        // index is handed to a Com_Emoji cell.
        m_GRoll_Emoji.Load(Manager<ChatManager>.Instance.EmojiAsset.spriteGlyphTable.Count);
    }
    #endregion
    #region MEvent

    private void OnEvent(CHAT_TYPE_EVENT type,object obj)
    {
        // Only new history recordings matter here, and only while the history page is visible;
        // other pages reload when opened through OnClickMenu.
        if (type == CHAT_TYPE_EVENT.HISTORY_RECORDED)
        {
            if (m_Tog_Menus[3].isOn)
            {
                RefreshHistory();
            }
        }
    }
    private void OnMainPlayerChange(ROLE_TYPE_EVENT type, object obj)         
    {                                                                         
        if (type == ROLE_TYPE_EVENT.GAME_ENTER)
        {
            // Entering the game points the drawer at the main player's data.
            Uid = PlayerDataHolder.MainPlayerUid;
        }
    }

    private void OnItemDataChanged(string uid)
    {
        if (uid == m_Uid)
        {
            RefreshItem();
        }
    }

    private void RefreshItem()
    {
        // Example: four entries with useFlag 1, 0, 1, 1 give m_Items [0, 2, 3], and the grid loads
        // 3 rows.
        var items = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        m_Items.Clear();
        if (items != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (item != null && item.useFlag == 1)
                {
                    m_Items.Add(i);
                }
            }
        }
        // When the item list is null, the grid is reloaded with the empty m_Items.
        m_GRoll_Items.Load(m_Items.Count);
    }
    /// <summary>
    /// Scans the input text for bracketed tokens and checks the pending pet attachments for one
    /// whose name matches a token and whose index equals the clicked pet's index. If one is found,
    /// nothing is added. Otherwise a pet attachment is recorded and "[Name]" is sent through
    /// AddEmoji.
    /// </summary>
    private void OnClickPet(int index)
    {
        bool allow = true;
        // The lazy .+? keeps "[A][B]" as two tokens A and B rather than one token "A][B".
        var regex = new Regex(@"\[(.+?)\]");
        var train = PlayerDataHolder.GetPetDatasFromUid(m_Uid);
        foreach (var match in regex.Matches(Manager<ChatManager>.Instance.InputField.text))
        {
            string content = ((Match) match).Groups[1].Value;
            foreach (var info in Manager<ChatManager>.Instance.inputAttachServerList)
            {
                if (info.Type == PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_PET)
                {
                    // info.Pet serves as an index into the uid's pet list.
                    var element = train[info.Pet];
                    if (element != null && element.useFlag == 1 && content == element.data.Name)
                    {
                        if (info.Pet == m_Pets[index].Info.data.Index)
                        {
                            allow = false;
                            // Leaves the attachment loop; the check below then leaves the token
                            // loop too.
                            break;
                        }
                    }
                }
            }

            if (!allow)
            {
                break;
            }
        }

        if (allow)
        {
            // An attachment is made only when the pet entry exists and has useFlag 1.
            var pet = train[m_Pets[index].Info.data.Index];
            if (pet != null && pet.useFlag == 1)
            {
                Proto_AttachServerInfo _sendAttachInfo = new Proto_AttachServerInfo();
                _sendAttachInfo.Type = PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_PET;
                _sendAttachInfo.Pet  = m_Pets[index].Info.data.Index;
                // The record is added before the text is inserted; the duplicate check needs both
                // the record and the bracketed name in the input.
                Manager<ChatManager>.Instance.inputAttachServerList.Add(_sendAttachInfo);
                string str = '[' + pet.data.Name + ']';
                AddEmoji(str);
            }
        }
    }
    private void OnPetDataChanged(string uid)
    {
        if (uid == m_Uid)
        {
            RefreshPet();
        }
    }
    private void RefreshPet()
    {
        var train = PlayerDataHolder.GetPetDatasFromUid(m_Uid);
        if (train != null)
        {
            // Pets are applied in order to the five head buttons. Entries beyond five are not
            // shown. When the list is shorter, the remaining buttons are reset to empty.
            for (int i = 0; i < m_Pets.Length; i++)
            {
                m_Pets[i].SetData(i < train.Count ? train[i] : null);
            }
        }
        else
        {
            // With no pet list for the uid, all five head buttons are reset to empty.
            for (int i = 0; i < m_Pets.Length; i++)
            {
                m_Pets[i].SetData(null);
            }
        }
    }
    /// <summary>
    /// A wrapper is created once per cell object and re-bound with the row index each time the grid
    /// shows that object.
    /// </summary>
    private void OnEMojiCellCallback(int index, GameObject _obj)
    {
        int id = _obj.GetInstanceID();
        if (!m_EmojiPool.ContainsKey(id))
        {
            var cell = new Com_Emoji();
            cell.InitGeneralObjects(_obj);
            m_EmojiPool.Add(id, cell);
        }
        m_EmojiPool[id].SetData(index,AddEmoji);
    }
    private void OnItemsCellCallback(int index, GameObject _obj)
    {
        // index is the grid row; for example, with m_Items [0, 2, 3], row 1 shows items[2].
        var items = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        int id = _obj.GetInstanceID();
        if (!m_ItemPool.ContainsKey(id))
        {
            var cell = new Com_Item();
            cell.InitGeneralObjects(_obj);
            m_ItemPool.Add(id, cell);
        }

        m_ItemPool[id].SetData(items[m_Items[index]]);
        // Assigned rather than added, so a recycled cell drops the previous row's handler. The
        // closure reads m_Items when clicked, giving the position in the full item list.
        m_ItemPool[id].Button.onClick = (_) =>
        {
            OnClickItem(m_Items[index]);
        };
    }

    private void OnHistoryCellCallback(int index, GameObject _obj)
    {
        int id = _obj.GetInstanceID();
        CustomButton cell;
        if (!m_HistoryPool.ContainsKey(id))
        {
            // Caches the cell's CustomButton the first time the grid hands over this object.
            cell = _obj.GetComponent<CustomButton>();
            m_HistoryPool.Add(id, cell);
        }
        cell     = m_HistoryPool[id];
        cell.Title.text = m_History[index].talk.Msg;
        // Stores the row so OnClickHistory can find the message when the button is clicked.
        cell.SignInt = index;
        cell.SetClickListener(OnClickHistory);
    }

    /// <summary>
    /// Resends the chosen history message in the way that suits the panel type, then hides the
    /// drawer. Other panel types send nothing but still hide it.
    /// </summary>
    private void OnClickHistory(CustomButton btn)
    {
        var index = btn.SignInt;
        switch (panelType)
        {
            case CHAT_PANEL_TYPE.NORMAL:
            {
                Manager<ChatManager>.Instance.ProcessSendMessage(m_History[index]);
            }
                break;
            case CHAT_PANEL_TYPE.FRIEND:
            {
                Manager<ChatManager>.Instance.SendFriendHistory(m_History[index]);
            }
                break;
        }
        BottomPanelTweener.PlayBackwards();
    }
    /// <summary>
    /// Same duplicate check and attachment flow as OnClickPet, but index is a position in the full
    /// item list taken from m_Items, and it is stored in the attachment's Item field.
    /// </summary>
    private void OnClickItem(int index)
    {
        bool allow = true;
        var regex = new Regex(@"\[(.+?)\]");
        var dress = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        foreach (Match match in regex.Matches(Manager<ChatManager>.Instance.InputField.text))
        {
            string content = match.Groups[1].Value;
            foreach (var info in Manager<ChatManager>.Instance.inputAttachServerList)
            {
                if (info.Type == PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_ITEM)
                {
                    var element = dress[info.Item];
                    if (element != null && element.useFlag == 1 && content == element.data.Name)
                    {
                        // A match counts only when the token names this item and the pending
                        // record points at the same index.
                        if (info.Item == index)
                        {
                            allow = false;
                            break;
                        }
                    }
                }
            }

            if (!allow)
            {
                break;
            }
        }

        if (allow)
        {
            var element = dress[index];
            if (element != null && element.useFlag == 1)
            {
                Proto_AttachServerInfo _sendAttachInfo = new Proto_AttachServerInfo();
                _sendAttachInfo.Type               = PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_ITEM;
                _sendAttachInfo.Item               = index;
                Manager<ChatManager>.Instance.inputAttachServerList.Add(_sendAttachInfo);
                string str = '[' + element.data.Name + ']';
                AddEmoji(str);
            }
        }
    }
    /// <summary>
    /// Shows the page for the chosen menu and reloads its data; the emoji grid is not reloaded
    /// here.
    /// </summary>
    private void OnClickMenu(int index)
    {
        m_Obj_Emoji.SetActive(index==0);
        m_Obj_Pet.SetActive(index==2);
        m_Obj_Item.SetActive(index == 1);
        m_Obj_History.SetActive(index == 3);
        if (index==1)
        {
            RefreshItem();
        }
        else if (index == 2)
        {
            RefreshPet();
        }
        else if (index == 3)
        {
            RefreshHistory();
        }
    }

    /// <summary>
    /// Toggles the drawer. If it last played backwards (hidden), it opens; otherwise it closes.
    /// </summary>
    public void ShowBottom()
    { 
        if (BottomPanelTweener.isBackwards)
        {
            BottomPanelTweener.PlayForward();
        }
        else
        {
            BottomPanelTweener.PlayBackwards();
        }
    }
    public void HideMe()
    {       
        BottomPanelTweener.PlayBackwards();
    }

    /// <summary>
    /// For panels other than NORMAL, the tween's end position becomes pos; NORMAL keeps the -3 Y
    /// end. action_Emoji is used only by FRIEND panels.
    /// </summary>
    public void Init(Vector2 pos,CHAT_PANEL_TYPE type,Action<string> action_Emoji =null)
    {
        if (type != CHAT_PANEL_TYPE.NORMAL)
        {
            BottomPanelTweener.ChangeEndValue(pos);
        }
        panelType = type;
        m_ClickEmoji = action_Emoji;
    }
    /// <summary>
    /// NORMAL dispatches the text as a ChatManager ATTACH event, and FRIEND passes it to
    /// m_ClickEmoji when that is set. Any other panel type drops it.
    /// </summary>
    private void AddEmoji(string msg)
    {
        switch (panelType)
        {
            case CHAT_PANEL_TYPE.NORMAL:
            {
                Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.ATTACH,msg);
            }
                break;
            case CHAT_PANEL_TYPE.FRIEND:
            {
                m_ClickEmoji?.Invoke(msg);
            }
                break;
        }
    }
    private void RefreshHistory()
    {
        // Takes ChatManager's history for the current uid, so the grid row count equals its
        // length.
        this.m_History = Manager<ChatManager>.Instance.GetHistoryByUid(this.m_Uid);
        this.m_GRoll_History.Load(this.m_History.Count);
    }
    #endregion
}
