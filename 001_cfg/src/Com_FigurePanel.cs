/*
 * Drives a character-appearance change panel: a recycled scroll list of head icons on the left, a
 * portrait preview, and buttons to recolour, rotate, cycle nearby model ids, toggle a fat/thin
 * variant and pick the currency. Picking a head sets currentAnimationId, and the colour, variant
 * and cycle buttons then shift that id by fixed offsets before pushing it to the portrait.
 * InitGeneralObjects must run first, because OnInit wires listeners to the fields it fills.
 * ShowFigurePanel stores the target uid, and OnClickFigureRefresh loads the list. The confirm
 * button sends the current id and currency choice to the server.
 */
using System;
using System.Collections.Generic;
using cfg;
using DG.Tweening;
using Fight;
using Proto;
using SprotoType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_FigurePanel : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/roleinfopanel/com_figurepanel.prefab";
    public ReferenceCollector collector = null;
    public LoopGridScroll m_GRoll_LeftHeadScrollView;//LoopGridScroll
    public Com_PlayerHead m_Com_PlayerHead;//Com_PlayerHead
    public CustomButton m_Btn_SelectedBtn2;//CustomButton
    public GameObject m_Obj_Selected2;//GameObject
    public Com_UICharacterDisplay m_Com_Portrait;//Com_UICharacterDisplay
    public CustomButton m_Btn_ChangeColor;//CustomButton
    public CustomButton m_Btn_ChangeActor;//CustomButton
    public CustomButton m_Btn_ChangeArms;//CustomButton
    public CustomButton m_Btn_SelectedBtn;//CustomButton
    public GameObject m_Obj_Selected;//GameObject
    public Image m_Img_Icon;//Image
    public Com_Money m_Com_Money;//Com_Money
    public CustomButton m_Btn_ConfirmChange;//CustomButton


    /// <summary>
    /// Model id shown in the portrait: the selected head's image id plus 2, then shifted by colour
    /// steps and the 5000 variant offset.
    /// </summary>
    private uint currentAnimationId;
    /// <summary>
    /// Colour step added so far; it takes the values 0, 6, 12 or 18.
    /// </summary>
    private uint currentColorNum;
    private Image m_currSelectHeadIcon;

    /// <summary>
    /// Index of the last head shown through ShowRoleDraw; -1 means none yet, which blocks the
    /// confirm request.
    /// </summary>
    private int nowindex = -1;
    /// <summary>
    /// Head wrappers keyed by the hash code of the recycled cell GameObject, so each pooled cell is
    /// wrapped only once.
    /// </summary>
    private Dictionary<int, Com_PlayerHead> m_playerHeadsDic;
    
    /// <summary>
    /// Six candidate ids built around currentAnimationId, cycled by ChangeArms through
    /// currentPetAnimation.
    /// </summary>
    private List<uint> currentPlayerPet = new List<uint>();
    private int currentPetAnimation = 1;

    private GameObject m_SelectHeadIcon;//宠物头的选中框
    private bool m_IsUseGLODPay;
    private bool m_isFirstInitHead;
    private int m_itemIndex;
    
    private PROTO_CURRENCY m_selectType;
    private string m_Uid;
    private UICharacterDisplay mObjPortraitAnimSys;
    /// <summary>
    /// Runs at the end of InitGeneralObjects, once every button field is assigned. The currency
    /// button flips m_IsUseGLODPay between gold and crystal.
    /// </summary>
    private void OnInit()
    {
        m_playerHeadsDic = new Dictionary<int, Com_PlayerHead>();
        m_Btn_ChangeArms.onClick.AddListener(ChangeArms);
        m_Btn_ChangeColor.onClick.AddListener(ChangeRoleColor);
        mObjPortraitAnimSys = UICharacterDisplay.Create(m_Com_Portrait, true);
        m_Btn_ChangeActor.onClick.AddListener(() => { mObjPortraitAnimSys.Rotate(true); });
        m_Btn_ConfirmChange.onClick.AddListener(OnClickPropertyConfirmButton);
        m_Btn_SelectedBtn.onClick.AddListener(() =>
        {
            m_IsUseGLODPay = !m_IsUseGLODPay;
            if (m_IsUseGLODPay)
            {
                RefreUseGOLDPay(PROTO_CURRENCY.PROTO_CURRENCY_GOLD);
            }
            else
            {
                RefreUseGOLDPay(PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL);
            }
        });
        m_Btn_SelectedBtn2.onClick.AddListener(RefreFatOrThin);
        m_Obj_Selected2.SetActive(fatOrThin);
    }

    /// <summary>
    /// Destroys the portrait display and clears every cached head wrapper before
    /// ClearGeneralObjects nulls the fields.
    /// </summary>
    private void OnClear()
    {
        mObjPortraitAnimSys.Destroy();
        mObjPortraitAnimSys = null;
        if (m_playerHeadsDic != null)
        {
            foreach (var item in m_playerHeadsDic)
            {
                item.Value.ClearGeneralObjects();
            }

            m_playerHeadsDic.Clear();
            m_playerHeadsDic = null;
        }
    }

    #region MonoBehaviour
    public string GetResPath() => RESPATH;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }

    /// <summary>
    /// ReferenceMap slots are read by fixed position (0 to 12), so the prefab's reference order
    /// must match these indices.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        m_GRoll_LeftHeadScrollView = objs[0] as LoopGridScroll;//LoopGridScroll
        m_Com_PlayerHead = new Com_PlayerHead();//Com_PlayerHead
        m_Com_PlayerHead.InitGeneralObjects((ReferenceCollector)(objs[1] as ExportUI));
        m_Btn_SelectedBtn2 = objs[2] as CustomButton;//CustomButton
        m_Obj_Selected2 = objs[3] as GameObject;//GameObject
        m_Com_Portrait = new Com_UICharacterDisplay();//Com_UICharacterDisplay
        m_Com_Portrait.InitGeneralObjects((ReferenceCollector)(objs[4] as ExportUI));
        m_Btn_ChangeColor = objs[5] as CustomButton;//CustomButton
        m_Btn_ChangeActor = objs[6] as CustomButton;//CustomButton
        m_Btn_ChangeArms = objs[7] as CustomButton;//CustomButton
        m_Btn_SelectedBtn = objs[8] as CustomButton;//CustomButton
        m_Obj_Selected = objs[9] as GameObject;//GameObject
        m_Img_Icon = objs[10] as Image;//Image
        m_Com_Money = new Com_Money();//Com_Money
        m_Com_Money.InitGeneralObjects((ReferenceCollector)(objs[11] as ExportUI));
        m_Btn_ConfirmChange = objs[12] as CustomButton;//CustomButton
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_GRoll_LeftHeadScrollView = null;//LoopGridScroll
        m_Com_PlayerHead.ClearGeneralObjects();//Com_PlayerHead
        m_Com_PlayerHead = null;//Com_PlayerHead
        m_Btn_SelectedBtn2 = null;//CustomButton
        m_Obj_Selected2 = null;//GameObject
        m_Com_Portrait.ClearGeneralObjects();//Com_UICharacterDisplay
        m_Com_Portrait = null;//Com_UICharacterDisplay
        m_Btn_ChangeColor = null;//CustomButton
        m_Btn_ChangeActor = null;//CustomButton
        m_Btn_ChangeArms = null;//CustomButton
        m_Btn_SelectedBtn = null;//CustomButton
        m_Obj_Selected = null;//GameObject
        m_Img_Icon = null;//Image
        m_Com_Money.ClearGeneralObjects();//Com_Money
        m_Com_Money = null;//Com_Money
        m_Btn_ConfirmChange = null;//CustomButton
    }
    #endregion

    /// <summary>
    /// 展示玩家的属性
    /// <param name="uid"></param>
    /// </summary>
    public void ShowFigurePanel(string uid)
    {
        m_Uid = uid;
    }

    /// <summary>
    /// 衣服刷新
    /// </summary>
    public void OnClickFigureRefresh()
    {
        // Loading the list binds cell 0, which auto-clicks the first head; the currency is then
        // reset to crystal.
        CreatePlayerHead();
        RefreUseGOLDPay(PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL);
    }

    /// <summary>
    /// Resets the cycle to index 1, so the first ChangeArms call shows id-2. Example: id N gives
    /// [N, N-2, N-1, N+1, N+2, N+3].
    /// </summary>
    private void InitPlayerPet()
    {
        currentPlayerPet.Clear();
        currentPetAnimation = 1;
        currentPlayerPet.Add(currentAnimationId);
        currentPlayerPet.Add(currentAnimationId - 2);
        currentPlayerPet.Add(currentAnimationId - 1);
        currentPlayerPet.Add(currentAnimationId + 1);
        currentPlayerPet.Add(currentAnimationId + 2);
        currentPlayerPet.Add(currentAnimationId + 3);
    }

    /// <summary>
    /// 右侧武器切换
    /// </summary>
    private void ChangeArms()
    {
        // Shows the current entry, then advances; after index 5 it wraps to 0, the unshifted id
        // itself.
        mObjPortraitAnimSys.SetCharacter(currentPlayerPet[currentPetAnimation]);
        currentPetAnimation++;
        if (currentPetAnimation > 5)
        {
            currentPetAnimation = 0;
        }
    }

    /// <summary>
    /// 确定改变角色形象
    /// </summary>
    private void OnClickPropertyConfirmButton()
    {
        // A confirm is sent only after a head has been selected. If the currency is neither gold
        // nor crystal, Type is left unset.
        if (nowindex != -1)
        {
            Proto_CS_ChangeCharacter sendInfo = new Proto_CS_ChangeCharacter();
            if (m_selectType == PROTO_CURRENCY.PROTO_CURRENCY_GOLD)
            {
                sendInfo.Type = "更改形像魔币";
            }
            else if (m_selectType == PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL)
            {
                sendInfo.Type = "更改形像魔晶";
            }

            sendInfo.Grano = ((int) currentAnimationId);
            sendInfo.KUid = m_Uid;
            Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_CHARACTER_CHANGE_FUNC, sendInfo);
        }
    }

    /// <summary>
    /// 创建玩家人物头像 
    /// </summary>
    private void CreatePlayerHead()
    {
        m_isFirstInitHead = true;
        // The callback must be set before Load so that Load can bind each visible cell through
        // OnItemByIndex.
        m_GRoll_LeftHeadScrollView.OnCellValid = OnItemByIndex;
        m_GRoll_LeftHeadScrollView.Load(CharacterAndRidePetsPortraitData.MAX_CHARACTER_COUNT, 0);
    }

    /// <summary>
    /// 左侧头像
    /// </summary>
    /// <param name="index"></param>
    /// <param name="_obj"></param>
    private void OnItemByIndex(int index, GameObject _obj)
    {
        if (CharacterAndRidePetsPortraitData.MinCharacterImage == null || index < 0 || index >= CharacterAndRidePetsPortraitData.MAX_CHARACTER_COUNT)
        {
            return;
        }
        var indexT = index;
        // The cast value is only a lookup index for the head icon; ShowRoleDraw derives the model
        // id from the same table.
        var iconId = (int)CharacterAndRidePetsPortraitData.MinCharacterImage[index];
        int hashCode = _obj.gameObject.GetHashCode();
        Com_PlayerHead prefab;
        if (m_playerHeadsDic.ContainsKey(hashCode))
        {
            prefab = m_playerHeadsDic[hashCode];
        }
        else
        {
            prefab = new Com_PlayerHead();
            prefab.InitGeneralObjects(_obj.gameObject);
            m_playerHeadsDic.Add(hashCode, prefab);
        }
        prefab.collector.gameObject.SetActive(true);
        prefab.SetEmpty();
        prefab.SetHead(iconId);
        prefab.SetBox(0, 0);
        // Cells are reused for other indices, so old listeners are removed to keep one click
        // action per cell.
        prefab.button.onClick.RemoveAllListeners();
        prefab.button.onClick.AddListener(() =>
        {
            // Hides the previous selection frame and keeps this head's icon image, so that
            // ChangeRoleColor can update it.
            if (m_SelectHeadIcon != null)
            {
                m_SelectHeadIcon.gameObject.SetActive(false);
            }
            m_SelectHeadIcon = prefab.m_Obj_Select;
            m_SelectHeadIcon.gameObject.SetActive(true);
            m_currSelectHeadIcon = prefab.m_Img_Icon;
            ShowRoleDraw(indexT);
            m_itemIndex = indexT;
        });
        // A recycled cell shows the frame only if its index matches the selected index. Before any
        // selection, every frame is hidden.
        if (m_SelectHeadIcon != null)
        {
            prefab.m_Obj_Select.SetActive(m_itemIndex == index);
        }
        else
        {
            prefab.m_Obj_Select.SetActive(false);
        }
        // Only the first binding of cell 0 after CreatePlayerHead auto-selects it, so the preview
        // always starts with a head shown.
        if (index == 0 && m_isFirstInitHead)
        {
            m_isFirstInitHead = false;
            prefab.button.onClick?.Invoke();
        }
    }

    /// <summary>
    /// 人物形象变更
    /// </summary>
    /// <param name="roldIconId">头像序号</param>
    private void ShowRoleDraw(int roldIconId)
    {
        nowindex = roldIconId;
        // Every selection resets the colour step and reapplies the current fat/thin toggle to the
        // new id.
        currentAnimationId = (uint)CharacterAndRidePetsPortraitData.MinCharacterImage[roldIconId] + 2;
        currentColorNum = 0;
        if (fatOrThin)
        {
            // Ids below 105000 are shifted up by 5000. Higher ids stay unchanged, and a tip is
            // shown instead.
            if (currentAnimationId < 105000)
            {
                currentAnimationId = currentAnimationId + 5000;
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("当前形象没有胖版");
            }
        }
        else if (currentAnimationId >= 105000 && currentAnimationId <= 105423)
        {
            currentAnimationId = currentAnimationId - 5000;
        }
        mObjPortraitAnimSys.SetCharacter(currentAnimationId);
        InitPlayerPet();
    }

    /// <summary>
    /// 角色变色
    /// </summary>
    private void ChangeRoleColor()
    {
        // Four steps form a loop: N, N+6, N+12, N+18, and then 24 exceeds 18, so the step resets
        // to 0 and the id returns to N.
        currentColorNum = currentColorNum + 6;
        currentAnimationId = currentAnimationId + 6;
        if (currentColorNum > 18)
        {
            currentColorNum = 0;
            currentAnimationId -= 24;
        }
        InitPlayerPet();
        mObjPortraitAnimSys.SetCharacter(currentAnimationId);
        var iconId = currentAnimationId;
        // For the head icon, the 5000 shift is removed and the earlier +2 is undone. Example: base
        // image B shown as B+2, one colour step makes B+8, so the icon uses B+6.
        if (currentAnimationId >= 105000 && currentAnimationId <= 105423)
        {
            iconId = currentAnimationId - 5000;
        }
        Manager<ResourceManagerHotfix>.Instance.SetPlayerHeadIcon(m_currSelectHeadIcon, iconId - 2);
    }

    /// <summary>
    /// 使用金魔还是魔晶
    /// </summary>
    /// <param name="type">魔币类型</param>
    private void RefreUseGOLDPay(PROTO_CURRENCY type)
    {
        // Stores the choice read by OnClickPropertyConfirmButton, shows or hides the tick, and
        // displays the first cost entry from the frame config for that currency.
        m_selectType = type;
        if (type == PROTO_CURRENCY.PROTO_CURRENCY_GOLD)
        {
            m_Obj_Selected.SetActive(true);
            m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, type,
                Manager<ConfigManager>.Instance.GetTbModelChangeFrameConfig().CostMB[0].Count, true, "#008000");
        }
        else if (type == PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL)
        {
            m_Obj_Selected.SetActive(false);
            m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, type,
                Manager<ConfigManager>.Instance.GetTbModelChangeFrameConfig().CostMJ[0].Count, true, "#008000");
        }
    }

    /// <summary>
    /// When true, the +5000 variant is applied, both here and whenever ShowRoleDraw selects a new
    /// head.
    /// </summary>
    private bool fatOrThin;
    /// <summary>
    /// 瘦或胖
    /// </summary>
    private void RefreFatOrThin() 
    {
        // Uses the same shift rules as ShowRoleDraw, applied to the id currently shown. The pet
        // list is then rebuilt around the new id.
        fatOrThin = !fatOrThin;
        if (fatOrThin)
        {
            if (currentAnimationId < 105000)
            {
                currentAnimationId = currentAnimationId + 5000;
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("当前形象没有胖版");
            }
        }
        else if (currentAnimationId >= 105000 && currentAnimationId <= 105423)
        {
            currentAnimationId = currentAnimationId - 5000;
        }
        m_Obj_Selected2.SetActive(fatOrThin);
        InitPlayerPet();
        mObjPortraitAnimSys.SetCharacter(currentAnimationId);
    }
}
