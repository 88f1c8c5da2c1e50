/*
 * Pops up an interaction menu for the entities under a click. Open stores a mixed list of
 * CharacterData and ItemEntityData objects, and SetData turns each one into a MyEntity of type
 * Pet, Vender, Bus, Character or Item. With no entities every sub-view hides. With one, the
 * matching head or item view shows directly. With several, the Com_Entitys list shows, and a pick
 * from it goes into the same OnSelectClick path. OnSelectClick then queries player info, opens a
 * stall, sends a pickup request or just closes the panel. Update closes the panel when a left
 * click lands outside the visible sub-view.
 */
using System.Collections.Generic;
using Moli;
using UnityEngine;
using UnityEngine.UI;

public class EntityInteractionPanel : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/entityinteractionpanel/entityinteractionpanel.prefab";

    public ReferenceCollector collector;
    /// <summary>
    /// Root of the menu. OnShow shifts it horizontally, and showPlayerInfo places the info panel
    /// relative to its position and anchors.
    /// </summary>
    public GameObject m_Obj_Main ;
    public Com_Item m_Com_item ;
    public Com_PlayerHead m_Com_PlayerHead ;
    public Com_PetHead  m_Com_PetHead ;
    public Com_Entitys m_Com_Entitys ;

    List<MyEntity> myEntityList ;
    private MyEntity selectedEntity ;
    /// <summary>
    /// Set by SetData and cleared by the next mouse-down in Update, which skips its outside-click
    /// check for that one press.
    /// </summary>
    bool showFlag ;
    /// <summary>
    /// Raw entity objects from the last Open, kept so OnShow can build the menu from them.
    /// </summary>
    List<object> m_Info;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var res = collectorObj.GetComponent<ReferenceCollector>();
        if (res != null)
        {
            InitGeneralObjects(res);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objMap = collector.ReferenceMap;
        this.m_Obj_Main = objMap[0] as GameObject;
        // Each sub-view is created here and bound from an ExportUI slot. Slot 0 is a plain
        // GameObject, and slots 1 to 4 are the item, player head, pet head and list views in that
        // order.
        this.m_Com_item =  new Com_Item();
        this.m_Com_item.InitGeneralObjects(objMap[1] as ExportUI );
        this.m_Com_PlayerHead = new Com_PlayerHead();
        this.m_Com_PlayerHead.InitGeneralObjects(objMap[2] as ExportUI );
        this.m_Com_PetHead = new Com_PetHead();
        this.m_Com_PetHead.InitGeneralObjects(objMap[3] as ExportUI );
        this.m_Com_Entitys = new Com_Entitys();
        this.m_Com_Entitys.InitGeneralObjects(objMap[4] as ExportUI );
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Obj_Main = null;
        this.m_Com_item.ClearGeneralObjects();
        this.m_Com_item =  null;
        this.m_Com_PlayerHead.ClearGeneralObjects();
        this.m_Com_PlayerHead = null;
        this.m_Com_PetHead.ClearGeneralObjects();
        this.m_Com_PetHead = null;
        this.m_Com_Entitys.ClearGeneralObjects();
        this.m_Com_Entitys = null;
    }

    public EntityInteractionPanel() : base(EUILayer.Top, EUIRepelType.None, EUIRepelType.UIColliderOnly )
    {
        
    }

    /// <summary>
    /// 打开函数
    /// </summary>
    /// <param name="info">实体数据列表</param>
    public void Open(List<object> info)
    {   
        // When the panel is already open, the menu is rebuilt immediately. Otherwise the stored
        // list waits for OnShow, which passes it to SetData.
        this.m_Info = info ;
        if (this.eUIState == EUIState.Opened)
        {
            SetData(this.m_Info);
        }
        else
        {
            base.Open();
        }
    }
    protected override void OnShow()
    {
        // Created here rather than in InitGeneralObjects, so SetData depends on OnShow having run
        // first.
        this.myEntityList = new List<MyEntity>();
        
        this.m_Com_PlayerHead.button.onClick.AddListener(OnSelectClick);
        // The item view's onClick is assigned, replacing any earlier handler, while the two head
        // buttons get added listeners.
        this.m_Com_item.Button.onClick = delegate(GameObject arg0)
        {
            OnSelectClick();
        };
        this.m_Com_PetHead.Button.onClick.AddListener(OnSelectClick);
        NeedUpdate =  true;

        // Any screen effect event closes the panel through OnEvent, whatever the effect type.
        TrustEventHandle( SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnEvent)); 

        // The horizontal position depends on whether the task rect is active: -291 when it is, -70
        // otherwise. The y position is kept.
        float xy = Manager<TaskManager>.Instance.TaskRect.gameObject.activeSelf? -291 : -70;
        RectTransform rect = this.m_Obj_Main.transform.rectTransform();
        rect.anchoredPosition = new Vector2(xy, rect.anchoredPosition.y);
        
        SetData(this.m_Info);
    }

    protected override void OnDestroy()
    {
        this.myEntityList.Clear();
        this.myEntityList = null;
        this.m_Info = null;
    }

    void OnEvent(SCREEN_EFFECT_TYPE type)
    {
        Close();
    }

    void OnSelectClick()
    {
        // Runs before the switch for every type. The item and pet views are not hidden here.
        this.m_Com_PlayerHead.collector.gameObject.SetActive(false);
        this.m_Com_Entitys.collector.gameObject.SetActive(false);
        switch (this.selectedEntity.entityType)
        {
            case EntityType.Character:
                var charData = (CharacterData)this.selectedEntity.objectData;
                // The query's result is passed to showPlayerInfo. This menu stays open until the
                // info panel's callback closes it.
                PlayerDataHolder.initQueryCharacterInfo(charData.id , null , this.showPlayerInfo);
                break;
            case EntityType.Vender:
                Close();
                var selectPlayer = PlayerDataHolder.GetPlayerFromUid(PlayerDataHolder.SelectPlayerUid);
                // The panel closes first. The stall opens only when the selected player has mapId
                // 0 and floor 1000; otherwise a tip is shown.
                if (selectPlayer.mapId != 0 || selectPlayer.floor != 1000)
                {
                    Manager<NotifyManager>.Instance.Tip("当前选中的多控角色不在法兰城，查看摊位", false);
                    break;
                }
                var sellbus = (CharacterData)this.selectedEntity.objectData;
                Manager<StallManager>.Instance.lookStall(sellbus.id , PlayerDataHolder.SelectPlayerUid);
                break;
            case EntityType.Item:
                // Item and Pet both send a pickup request with the entity's objindex, then close.
                this.PickItemOrPetUp(this.selectedEntity);
                Close();
                break;
            case EntityType.Pet:
                this.PickItemOrPetUp(this.selectedEntity);
                Close();
                break;
            case EntityType.Bus:
                Close();
                break;
        }
    }

    protected void showPlayerInfo(Proto_PlayerInfo info)
    {
        RectTransform rectTransform = this.m_Obj_Main.transform.rectTransform();
        Vector2 vector;
        // The info panel goes 243 units left of and 64 units above the menu, with the same
        // anchors. For example, a menu at (-70, 100) puts it at (-313, 164).
        vector.x = rectTransform.anchoredPosition.x - 243f;
        vector.y = rectTransform.anchoredPosition.y + 64f;
        PlayerInfoData playerInfoData = new PlayerInfoData();
        playerInfoData.info = info;
        playerInfoData.ismid = false;
        playerInfoData.fixedpos = true;
        playerInfoData.pos = vector;
        playerInfoData.min = rectTransform.anchorMin;
        playerInfoData.max = rectTransform.anchorMax;
        // Closing the info panel also closes this menu.
        playerInfoData._callback = delegate()
        {
            this.Close();
        };
        
        UIManager.GetUIPanel<PlayerInfoPanel>().Open(playerInfoData, "");
    }

    void SetData(List<object> objectList)
    {
        // Arms the one-press skip in Update, so the click that produced this data does not
        // immediately close the menu.
        showFlag = true;
        this.myEntityList.Clear();
		foreach (var o in objectList)
		{
            // Order matters: the pet check comes first, then vender, then bus, and any other
            // CharacterData becomes Character. Objects of other types are skipped.
            if (o is CharacterData charData)
			{
                if (charData.charEntityType == CharacterEntityType.Pet)
                {
                    MyEntity pet = new MyEntity(EntityType.Pet, charData.name, charData.headId, charData.level, charData.headFrame, o);
                    this.myEntityList.Add(pet);
                }
                else if (charData.IsVender())
                {
                    MyEntity vender = new MyEntity(EntityType.Vender, charData.name, charData.headId, charData.level, 0, o);
                    this.myEntityList.Add(vender);
                }
                else if (charData.IsBus())
                {
                    MyEntity bus = new MyEntity(EntityType.Bus, charData.name, charData.headId, 0, 0 , o);
                    this.myEntityList.Add(bus);
                }
                else
                {
                    MyEntity player = new MyEntity(EntityType.Character, charData.name, charData.headId, charData.level, charData.headFrame, o);
                    this.myEntityList.Add(player);
                }
			}
            else if(o is ItemEntityData itemData)
			{
                // Items use animationDataID in the head id position, with level and frame 0.
                MyEntity item = new MyEntity(EntityType.Item, itemData.name, itemData.animationDataID, 0, 0, o);
                this.myEntityList.Add(item);
			}
		}

        //没有实体
        if (this.myEntityList.Count == 0)
        {
            // Only the four sub-views are hidden; the panel itself is not closed here.
            CloseAllPanels();
        }
        else if (this.myEntityList.Count == 1)//一个实体
        {
            // A single entity is selected right away, skipping the list.
            this.selectedEntity = this.myEntityList[0];
            ShowEntityOnSingleEntityButton();
        }
		else  //多个实体
		{
            ShowEntityListPanel();
		}
    }

    //显示列表
    void ShowEntityListPanel()
    {
        // A pick from the list sets selectedEntity and runs the same action path as a
        // single-entity button.
        this.m_Com_Entitys.Refresh(this.myEntityList, (MyEntity info) =>
        {
            this.selectedEntity = info;
            OnSelectClick();
        });
        this.m_Com_PetHead.collector.gameObject.SetActive(false);
        this.m_Com_item.collector.gameObject.SetActive(false);
        this.m_Com_PlayerHead.collector.gameObject.SetActive(false);
        this.m_Com_Entitys.collector.gameObject.SetActive(true);
    }

    void PickItemOrPetUp(MyEntity entity)
    {
        // Stays 0 for types other than Item and Pet. Only those two branches of OnSelectClick call
        // this method.
        int objIndex = 0 ;
        switch (entity.entityType)
        {
            case EntityType.Item:
                objIndex = ((ItemEntityData)entity.objectData).objindex;
                break;
            case EntityType.Pet:
                objIndex = ((CharacterData)entity.objectData).objindex;
                break;
        }
        Manager<ItemManager>.Instance.SendItemPickup(objIndex);
    }

    //显示单个实体按钮
    void ShowEntityOnSingleEntityButton()
    {
        this.m_Com_Entitys.collector.gameObject.SetActive(false);
        if (this.selectedEntity.entityType == EntityType.Pet)
        {
            this.m_Com_PetHead.SetData(this.selectedEntity);
        }
        else if(this.selectedEntity.entityType == EntityType.Vender)
        {
            // With the STALL_ONE flag set, a single vender opens its stall directly, using the
            // same location check as OnSelectClick. Both returns skip the visibility lines below.
            if (PlayerDataHolder.playerData.etcFlag.HasFlag(PROTO_CHAR_FS.PROTO_CHAR_FS_STALL_ONE))
            {
                Close();
                var selectPlayer = PlayerDataHolder.GetPlayerFromUid(PlayerDataHolder.SelectPlayerUid);
                if (selectPlayer.mapId != 0 || selectPlayer.floor != 1000)
                {
                    Manager<NotifyManager>.Instance.Tip("当前选中的多控角色不在法兰城，查看摊位", false);
                    return;
                }
                var sellbus = (CharacterData)this.selectedEntity.objectData;
                Manager<StallManager>.Instance.lookStall(sellbus.id , PlayerDataHolder.SelectPlayerUid);
                return;
            }
            this.m_Com_PlayerHead.SetData(this.selectedEntity);
        }
        else if (this.selectedEntity.entityType == EntityType.Bus)
        {
            this.m_Com_PlayerHead.SetData(this.selectedEntity);
        }

        else if (this.selectedEntity.entityType == EntityType.Character)
        {
            this.m_Com_PlayerHead.SetData(this.selectedEntity);
        }
        else if (this.selectedEntity.entityType == EntityType.Item)
        {
            this.m_Com_item.SetData(this.selectedEntity);
        }

        // Item shows the item view, Pet shows the pet head, and Character, Vender and Bus show the
        // player head.
        this.m_Com_item.collector.gameObject.SetActive(this.selectedEntity.entityType == EntityType.Item);
        this.m_Com_PlayerHead.collector.gameObject.SetActive(this.selectedEntity.entityType != EntityType.Item && (this.selectedEntity.entityType != EntityType.Pet));
        this.m_Com_PetHead.collector.gameObject.SetActive(this.selectedEntity.entityType == EntityType.Pet);

    }

    //关闭所有面板
    void CloseAllPanels()
    {
        this.m_Com_item.collector.gameObject.SetActive(false);
        this.m_Com_PlayerHead.collector.gameObject.SetActive(false);
        this.m_Com_Entitys.collector.gameObject.SetActive(false);
        this.m_Com_PetHead.collector.gameObject.SetActive(false);
    }

    protected override void Update()
    {
        // Only left-button presses are checked, once per press.
        if (Input.GetMouseButtonDown(0) )
        {
            if (this.showFlag)
            {
                this.showFlag = false;
                return;
            }

            // The sub-views are tested in this order, and only the first active one counts. A
            // press outside its rect closes the panel; a press inside is left to that view's
            // button.
            if (this.m_Com_PlayerHead.collector.gameObject.activeSelf && !RectTransformUtility.RectangleContainsScreenPoint(this.m_Com_PlayerHead.collector.gameObject.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
            {
                this.Close();
            }
            else if(this.m_Com_Entitys.collector.gameObject.activeSelf && !RectTransformUtility.RectangleContainsScreenPoint(this.m_Com_Entitys.collector.gameObject.GetComponent<RectTransform>(), Input.mousePosition,  UIManager.UICamera))
            {
                this.Close();
            }
            else if(this.m_Com_item.collector.gameObject.activeSelf && !RectTransformUtility.RectangleContainsScreenPoint(this.m_Com_item.collector.gameObject.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
            {
                this.Close();
            }
            else if(this.m_Com_PetHead.collector.gameObject.activeSelf && !RectTransformUtility.RectangleContainsScreenPoint(this.m_Com_PetHead.collector.gameObject.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
            {
                this.Close();
            }
        }
    }
}
