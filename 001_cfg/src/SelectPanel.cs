/*
 * Shows a popup where the user picks a team member, then that member or one of their pets (or,
 * when opened from player info, one entry of that member's page), as the target of an action. Open
 * stores where the panel came from and its protocol data. OnShow wires the toggles, subscribes to
 * item and role manager events and calls RefreshUI. RefreshUI enables one player toggle per data
 * entry and, on a fresh open, selects the team entry whose player Uid equals m_Uid. OnClickPlayer
 * fills the six target slots, and OnClickPet records the chosen slot. Events from either manager
 * replace the data and refresh while keeping the current choice, and the use button sends that
 * choice to the item or role manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hotfix;
using Hotfix.Core;
using TMPro;

public class SelectPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/backpackpanel/selectpanel.prefab";

    #region 组件
    public ReferenceCollector collector;
    public Button m_Btn_Bg;
    public CustomButton m_Btn_Close;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Use;
    public ScrollRect m_URollv_List;
    public Com_UseItemSelectTog m_Com_UseItemSelectTog0;
    public Com_UseItemSelectTog m_Com_UseItemSelectTog1;
    public Com_UseItemSelectTog m_Com_UseItemSelectTog2;
    public Com_UseItemSelectTog m_Com_UseItemSelectTog3;
    public Com_UseItemSelectTog m_Com_UseItemSelectTog4;
    public Com_UseItemSelectTog m_Com_UseItemSelectTog5;
    public CustomToggle m_Tog_Select1;
    public CustomToggle m_Tog_Select2;
    public CustomToggle m_Tog_Select3;
    public CustomToggle m_Tog_Select4;
    public CustomToggle m_Tog_Select5;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    /// <summary>
    /// The reference map order is fixed: 0 to 4 are the background button, close button, title, use
    /// button and scroll view; 5 to 10 are the six target slots, each wrapped in a
    /// Com_UseItemSelectTog; 11 to 15 are the five player toggles. A different prefab order makes
    /// the as casts yield null or the wrong object.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        m_Btn_Bg = referenceMap[0] as Button;
        m_Btn_Close = referenceMap[1] as CustomButton;
        m_Txt_Title = referenceMap[2] as TextMeshProUGUI;
        m_Btn_Use = referenceMap[3] as CustomButton;
        m_URollv_List = referenceMap[4] as ScrollRect;
        m_Com_UseItemSelectTog0 = new Com_UseItemSelectTog();
        m_Com_UseItemSelectTog0.InitGeneralObjects(referenceMap[5] as ExportUI);
        m_Com_UseItemSelectTog1 = new Com_UseItemSelectTog();
        m_Com_UseItemSelectTog1.InitGeneralObjects(referenceMap[6] as ExportUI);
        m_Com_UseItemSelectTog2 = new Com_UseItemSelectTog();
        m_Com_UseItemSelectTog2.InitGeneralObjects(referenceMap[7] as ExportUI);
        m_Com_UseItemSelectTog3 = new Com_UseItemSelectTog();
        m_Com_UseItemSelectTog3.InitGeneralObjects(referenceMap[8] as ExportUI);
        m_Com_UseItemSelectTog4 = new Com_UseItemSelectTog();
        m_Com_UseItemSelectTog4.InitGeneralObjects(referenceMap[9] as ExportUI);
        m_Com_UseItemSelectTog5 = new Com_UseItemSelectTog();
        m_Com_UseItemSelectTog5.InitGeneralObjects(referenceMap[10] as ExportUI);
        m_Tog_Select1 = referenceMap[11] as CustomToggle;
        m_Tog_Select2 = referenceMap[12] as CustomToggle;
        m_Tog_Select3 = referenceMap[13] as CustomToggle;
        m_Tog_Select4 = referenceMap[14] as CustomToggle;
        m_Tog_Select5 = referenceMap[15] as CustomToggle;
    }

    /// <summary>
    /// Must only run after InitGeneralObjects, because each slot wrapper is cleared through its own
    /// ClearGeneralObjects before its field is dropped, and a null wrapper would throw here.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Btn_Close = null;
        m_Txt_Title = null;
        m_Btn_Use = null;
        m_URollv_List = null;
        m_Com_UseItemSelectTog0.ClearGeneralObjects();
        m_Com_UseItemSelectTog0 = null;
        m_Com_UseItemSelectTog1.ClearGeneralObjects();
        m_Com_UseItemSelectTog1 = null;
        m_Com_UseItemSelectTog2.ClearGeneralObjects();
        m_Com_UseItemSelectTog2 = null;
        m_Com_UseItemSelectTog3.ClearGeneralObjects();
        m_Com_UseItemSelectTog3 = null;
        m_Com_UseItemSelectTog4.ClearGeneralObjects();
        m_Com_UseItemSelectTog4 = null;
        m_Com_UseItemSelectTog5.ClearGeneralObjects();
        m_Com_UseItemSelectTog5 = null;
        m_Tog_Select1 = null;
        m_Tog_Select2 = null;
        m_Tog_Select3 = null;
        m_Tog_Select4 = null;
        m_Tog_Select5 = null;
    }
    #endregion

    /// <summary>
    /// Player toggles in index order, so a toggle's index is also its index into info.Data or
    /// infoFromPlayer.Page.
    /// </summary>
    CustomToggle[] playerBtnList;
    /// <summary>
    /// Target slots; in backpack mode slot 0 is the player and slot n is that player's pet n-1.
    /// </summary>
    Com_UseItemSelectTog[] petBtnList;
    //选择使用道具目标的信息
    Proto_SC_Backpack info;
    //信息来自操作玩家角色
    Proto_SC_SelectObj infoFromPlayer;
    //选择来自
    SELECTPANEL_OPEN_FROM openFrom;
    //道具实例上的唯一标号
    string m_Uid;
    /// <summary>
    /// -1 means no player is chosen. RefreshUI resets it on a fresh open so that OnClickPlayer
    /// treats the next index as new and rebuilds the slots.
    /// </summary>
    private int selectPlayerIndex = -1;
    /// <summary>
    /// Holds a slot index into petBtnList, not a pet index; -1 makes the use button show a tip and
    /// send nothing.
    /// </summary>
    private int selectPetIndex = -1;
    /// <summary>
    /// True after Open, so the first refresh auto-selects the self entry. False after a manager
    /// event, so refreshes keep the current player and slot.
    /// </summary>
    private bool needSelectSelf = true;

    public SelectPanel() : base(EUILayer.Popup, EUIRepelType.None, EUIRepelType.RepelOthers, 0)
    {
    }

    //打开界面
    public void Open(SELECTPANEL_OPEN_FROM from,object obj)
    {
        // A source other than the two handled below leaves the previous data and m_Uid in place.
        openFrom=from;
        needSelectSelf=true;
        if (from==SELECTPANEL_OPEN_FROM.BACKPACK)
        {
            info = obj as Proto_SC_Backpack;
            m_Uid = info.KUid;
        }
        else if (from==SELECTPANEL_OPEN_FROM.PLAYERINFO)
        {
            infoFromPlayer=obj as Proto_SC_SelectObj;
            m_Uid=infoFromPlayer.KUid;
        }
        base.Open();
    }
    MEventHandle mEvent;
    MEventHandle EventPlayer;

    protected override void OnShow()
    {
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Bg.onClick.AddListener(Close);
        // Rebuilt on each show, so listeners are added to the same controls each time this runs.
        playerBtnList = new CustomToggle[] { m_Tog_Select1, m_Tog_Select2, m_Tog_Select3, m_Tog_Select4, m_Tog_Select5 };
        petBtnList = new Com_UseItemSelectTog[6] { m_Com_UseItemSelectTog0, m_Com_UseItemSelectTog1, m_Com_UseItemSelectTog2, m_Com_UseItemSelectTog3, m_Com_UseItemSelectTog4, m_Com_UseItemSelectTog5 };
        // Handles are kept so OnDestroy can remove exactly these subscriptions.
        mEvent=Manager<ItemManager>.Instance.OnEvent.Add(OnEvent);
        EventPlayer=Manager<RoleManager>.Instance.OnEvent.Add(OnEventFromPlayer);
        for (int i = 0; i < playerBtnList.Length; i++)
        {
            // The index is copied each iteration so every closure keeps its own slot number rather
            // than the final loop value. Only switching a toggle on selects it; switching off is
            // ignored.
            int index = i;
            playerBtnList[i].onValueChanged.AddListener((bool ison) =>
               {
                   if (ison)
                   {
                       OnClickPlayer(index);
                   }
               });
        }
        for (int i = 0; i < petBtnList.Length; i++)
        {
            int index = i;
            var btnCollector = petBtnList[i];
            // Every slot starts visible; OnClickPlayer hides the unused ones once a player is
            // chosen.
            btnCollector.collector.gameObject.SetActive(true);
            btnCollector.toggle.onValueChanged.AddListener((bool ison) =>
              {
                  if (ison)
                  {
                      OnClickPet(index);
                  }
              });
        }
        m_Btn_Use.onClick.AddListener(OnUseBtnClick);
        RefreshUI();
    }

    protected override void OnDestroy()
    {
        playerBtnList = null;
        petBtnList = null;
        Manager<ItemManager>.Instance.OnEvent.Remove(mEvent);
        Manager<RoleManager>.Instance.OnEvent.Remove(EventPlayer);
        mEvent = null;
    }

    void OnEvent(ITEM_TYPE_EVENT type, object obj)
    {
        // Runs whatever openFrom is, replacing the backpack data and refreshing in place, so the
        // current player and slot survive updated item data.
        if (type == ITEM_TYPE_EVENT.CHOSE_USE_ITEM_TARGET)
        {
            info = obj as Proto_SC_Backpack;
            m_Uid = info.KUid;
            needSelectSelf = false;
            RefreshUI();
        }
    }

    void OnEventFromPlayer(ROLE_TYPE_EVENT type, object obj)
    {
        // Same pattern as OnEvent, for the player info data.
        if (type == ROLE_TYPE_EVENT.SELECT_OBJ)
        {
            infoFromPlayer = obj as Proto_SC_SelectObj;
            m_Uid = infoFromPlayer.KUid;
            needSelectSelf = false;
            RefreshUI();
        }
    }

    public void RefreshUI()
    {
        if (needSelectSelf)
        {
            selectPlayerIndex = -1;
            selectPetIndex = -1;
        }
        // All toggles are disabled first, and only the first Count are re-enabled below, so team
        // slots without data stay unclickable.
        for (int i = 0; i < playerBtnList.Length; i++)
        {
            playerBtnList[i].interactable = false;
        }
        int selfIndex = 0;
        // With no first team entry, or one not in use, the first toggle is labelled as self;
        // otherwise it is labelled as team leader.
        if (PlayerDataHolder.teamData[0] == null || PlayerDataHolder.teamData[0].UseFlag == 0)
        {
            playerBtnList[0].Txt_Name.text = "自 己";
            playerBtnList[0].Txt_UnName.text = "自 己";
        }
        else
        {
            playerBtnList[0].Txt_Name.text = "队 长";
            playerBtnList[0].Txt_UnName.text = "队 长";
            // selfIndex stays 0 unless an in-use entry's player Uid equals m_Uid. For example, a
            // match in entry 2 makes toggle 2 the auto-selected one.
            for (int i = 0; i < PlayerDataHolder.teamData.Length; i++)
            {
                if (PlayerDataHolder.teamData[i].UseFlag == 1)
                {
                    if (PlayerDataHolder.teamData[i].Player.Uid == m_Uid)
                    {
                        selfIndex = i;
                        break;
                    }
                }
            }
        }
        if (openFrom == SELECTPANEL_OPEN_FROM.BACKPACK)
        {
            // info.Data must hold at most five entries, one per player toggle.
            for (int i = 0; i < info.Data.Count; i++)
            {
                playerBtnList[i].interactable = true;
                if (selfIndex == i && needSelectSelf)
                {
                    playerBtnList[i].IsOn = true;
                    // If setting IsOn already fired the listener, this call finds the same index
                    // and only refreshes the slots in place.
                    OnClickPlayer(i);
                }
            }
            // After an event, the previous player is re-applied through the same-index branch so
            // its slots pick up the new data.
            if (!needSelectSelf)
            {
                if (selectPlayerIndex != -1)
                    OnClickPlayer(selectPlayerIndex);
            }
        }
        else if (openFrom == SELECTPANEL_OPEN_FROM.PLAYERINFO)
        {
            for (int i = 0; i < infoFromPlayer.Page.Count; i++)
            {
                playerBtnList[i].interactable = true;
                if (selfIndex == i && needSelectSelf)
                {
                    playerBtnList[i].IsOn = true;
                    OnClickPlayer(i);
                }
            }
            if (!needSelectSelf)
            {
                if (selectPlayerIndex != -1)
                    OnClickPlayer(selectPlayerIndex);
            }
        }
    }

    void OnClickPlayer(int index)
    {
        // A different player: every slot is hidden and switched off, and the pet choice is reset
        // before the slots are refilled.
        if (selectPlayerIndex!=index)
        {
            for (int i = 0; i < petBtnList.Length; i++)
            {
                petBtnList[i].collector.gameObject.SetActive(false);
                petBtnList[i].toggle.isOn = false;
            }
            selectPlayerIndex = index;
            selectPetIndex = -1;
            if (openFrom == SELECTPANEL_OPEN_FROM.BACKPACK)
            {
                // Slot 0 holds the player's own data and pet i goes into slot i+1, so at most five
                // pets fit in the six slots.
                Proto_BackpackData temp = info.Data[selectPlayerIndex];
                petBtnList[0].SetData(temp);
                petBtnList[0].collector.gameObject.SetActive(true);
                var datas = info.Data[selectPlayerIndex].Pet;
                for (int i = 0; i < datas.Count; i++)
                {
                    petBtnList[i + 1].SetData(datas[i]);
                    petBtnList[i + 1].collector.gameObject.SetActive(true);
                }
                // A newly chosen player always starts with slot 0 selected.
                petBtnList[0].toggle.isOn = true;
                OnClickPet(0);
            }
            else if (openFrom == SELECTPANEL_OPEN_FROM.PLAYERINFO)
            {
                // Player info entries fill from slot 0, and only the first is flagged as self.
                var datas = infoFromPlayer.Page[selectPlayerIndex].Info;
                for (int i = 0; i < datas.Count; i++)
                {
                    bool isSelf = i == 0 ? true : false;
                    petBtnList[i].SetData(datas[i], isSelf);
                    petBtnList[i].collector.gameObject.SetActive(true);
                }
                petBtnList[0].toggle.isOn = true;
                OnClickPet(0);
            }
        }
        else
        {
            // Same player: slot data is rewritten without resetting the choice, and slots past the
            // new data are hidden.
            if (openFrom == SELECTPANEL_OPEN_FROM.BACKPACK)
            {
                Proto_BackpackData temp = info.Data[selectPlayerIndex];
                petBtnList[0].SetData(temp);
                var datas = info.Data[selectPlayerIndex].Pet;
                for (int i = 0; i < datas.Count; i++)
                {
                    petBtnList[i + 1].SetData(datas[i]);
                }
                for (int i = datas.Count + 1; i < petBtnList.Length; i++)
                {
                    petBtnList[i].collector.gameObject.SetActive(false);
                    petBtnList[i].toggle.isOn = false;
                }
                // Visible backpack slots run from 0 to datas.Count, so a larger index means the
                // chosen pet is gone. With 3 pets, slots 0 to 3 stay, and a choice of slot 4 falls
                // back to slot 0.
                if (selectPetIndex > datas.Count)
                {
                    petBtnList[0].toggle.isOn = true;
                    OnClickPet(0);
                }
            }
            else if (openFrom == SELECTPANEL_OPEN_FROM.PLAYERINFO)
            {
                var datas = infoFromPlayer.Page[selectPlayerIndex].Info;
                for (int i = 0; i < datas.Count; i++)
                {
                    bool isSelf = i == 0 ? true : false;
                    petBtnList[i].SetData(datas[i], isSelf);
                }
                for (int i = datas.Count; i < petBtnList.Length; i++)
                {
                    petBtnList[i].collector.gameObject.SetActive(false);
                    petBtnList[i].toggle.isOn = false;
                }
                // Here the visible slots run from 0 to Count-1, so the bound is >= rather than >.
                if (selectPetIndex >= datas.Count)
                {
                    petBtnList[0].toggle.isOn = true;
                    OnClickPet(0);
                }
            }
        }
    }

    /// <summary>
    /// Only records the slot; the toggles keep their own on/off state.
    /// </summary>
    void OnClickPet(int index)
    {
        selectPetIndex = index;
    }

    void OnUseBtnClick()
    {
        if (selectPetIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请选择使用对象", false);
            return;
        }
        if (openFrom == SELECTPANEL_OPEN_FROM.BACKPACK)
        {
            // The item is looked up again by uid at click time, so a stack used up since opening
            // is caught before sending.
            ItemData item = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[info.Haveitemindex];
            if (item == null || item.useFlag == 0)
            {
                Manager<NotifyManager>.Instance.Tip("该道具已经消耗光了", false);
                return;
            }
            // Slot 0 targets the player's own Id; any other slot maps back to pet
            // selectPetIndex-1, matching the layout built in OnClickPlayer.
            if (selectPetIndex == 0)
            {
                Manager<ItemManager>.Instance.SendUseItemToTargetMessage("使用道具到指定对象", info.Haveitemindex, info.Data[selectPlayerIndex].Id, m_Uid);
            }
            else
            {
                int index = info.Data[selectPlayerIndex].Pet[selectPetIndex - 1].Id;
                Manager<ItemManager>.Instance.SendUseItemToTargetMessage("使用道具到指定对象", info.Haveitemindex, index, m_Uid);
            }
        }
        else if (openFrom == SELECTPANEL_OPEN_FROM.PLAYERINFO)
        {
            // Sends the chosen entry's Index as a string, together with the Type and both append
            // values taken from the request that opened the panel. The panel is not closed here.
            Manager<RoleManager>.Instance.SendSelectObj(infoFromPlayer.Type, infoFromPlayer.Page[selectPlayerIndex].Info[selectPetIndex].Index.ToString(), infoFromPlayer.Append1, infoFromPlayer.Append2);
        }
    }
}
