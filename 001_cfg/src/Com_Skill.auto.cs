/*
 * Drives one skill slot widget that can show a tech entry, a character MagicData skill, a
 * mercenary skill or a pet potential attribute, or an empty "add" state. InitGeneralObjects binds
 * six widgets by collector index, and OnInit wires the CustomButton click to OnClickSkill and the
 * PointerClickListener drag and enter handlers. A SetData overload then stores m_Info and the
 * click callback, which it may replace with a tip or null when the skill can't be used. Dropping
 * one slot on another asks PetManager or RoleManager to swap indices, using the hovered data that
 * OnEnter saved on that manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using cfg.Pet;
using cfg.Skill;
public class Com_Skill : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_skill.prefab";
    public CustomButton Button;
    private PointerClickListener pointerClick;
    /// <summary>
    /// 自动生成脚本，请勿自行修改
    /// </summary>
    public ReferenceCollector collector;
    public Image m_Img_Icon;
    public TMPro.TextMeshProUGUI m_Txt_Level;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public Image m_Img_Disable;
    public Image m_Img_Add;
    public GameObject m_Obj_Select;
    private object m_Info;
    private Action<object> m_Callback;
    private Image m_DragImage;
    private bool m_IsDrag;
    /// <summary>
    /// Chooses which manager the drag and enter handlers use. The tech overload sets it true and
    /// the MagicData overload sets it false; the other overloads leave it as it was.
    /// </summary>
    private bool m_isPetSkillPoint;
    /// <summary>
    /// Passed on to SendPetHeadExchange when a pet skill is dropped on another slot.
    /// </summary>
    private int m_haveIndex;//正在使用的第几个技能

    /// <summary>
    /// Read only by SetData(PetPotentialAttrConfig), so set these before calling it.
    /// </summary>
    public bool PotentialIsLock;
    public bool PotentialIsHighLight;

    public MagicData GetMagic()
    {
        if (m_Info != null)
        {
            try
            {
                // If m_Info holds another type, such as a Proto_TechData, the cast throws and the
                // catch turns that into null.
                return (MagicData)m_Info;
            }
            catch (Exception)
            {
                return null;
            }
        }
        return null;
    }
    public Proto_TechData GetTechData()
    {
        if (m_Info != null)
        {
            try
            {
                return (Proto_TechData)m_Info;
            }
            catch (Exception)
            {
                return null;
            }
        }
        return null;
    }

    public void Call()
    {
        // Runs the Button's click listeners as a real click would; Button is only set after
        // OnInit.
        Button.onClick.Invoke();
    }

    public void OnClickSkill()
    {
        m_Callback?.Invoke(m_Info);
    }
    public void SetSkillIcon(int icon)
    {
        m_Img_Icon.gameObject.SetActive(true);
        // The path is built from the numeric icon id, so 1005 loads playerskill/1005.png.
        m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/playerskill/"+icon + ".png");
    }
    public void SetLevel(int value)
    {
        // A level of 0 or less hides the label, but its text is still written.
        m_Txt_Level.gameObject.SetActive(value > 0);
        m_Txt_Level.text = "Lv." + value;
    }
    public void SetName(string name)
    {
        m_Txt_Name.gameObject.SetActive(true);
        m_Txt_Name.text = name;
    }
    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }

    /// <summary>
    /// 战斗中使用
    /// </summary>
    /// <param name="info"></param>
    /// <param name="_callback"></param>
    public void SetBattleSkillData(Proto_TechData info, Action<object> _callback, bool checkSkill = false)
    {
        // mpEnough is fixed to true, so only the checkSkill flags can disable a battle skill.
        SetData(info, _callback, -1, null, false, checkSkill, true);
    }
    public void SetBattlePetSkillData(Proto_TechData info, Action<object> _callback, bool mpEnough = true)
    {
        // checkSkill is false here, so a pet skill is disabled only by a lack of MP.
        SetData(info, _callback, -1, null, false, false, mpEnough);
    }

    public void SetData(Proto_TechData info, Action<object> _callback, int haveIndex = -1, Image dragimg = null, bool isdrag = false, bool checkSkill = false, bool mpEnough = true)
    {
        m_Info = info;
        m_Callback = _callback;
        m_isPetSkillPoint = true;
        m_IsDrag = isdrag;
        m_DragImage = dragimg;
        m_haveIndex = haveIndex;
        if (pointerClick != null)
        {
            // The lambda passes this call's info but reads m_Callback when the click happens, so a
            // callback replaced below also applies to pointer clicks.
            pointerClick.onClick = (_) => { m_Callback?.Invoke(info); };
        }
        m_Img_Add.gameObject.SetActive(false);

        // The slot shows only when info exists and its Use flag is set.
        collector.gameObject.SetActive(info != null && info.Use);
        if (info != null && info.Use)
        {
            collector.gameObject.SetActive(true);
            SetSkillIcon(info.SkillId);
            SetLevel(info.Level);
            SetName(info.Name);
            // Checked in priority order: Bflg, then Cflg, then MP. A disabled slot's click shows a
            // tip instead of the caller's callback, and with low MP the click does nothing.
            if (checkSkill && info.Bflg)//不能放 放过CD
            {
                m_Img_Disable.gameObject.SetActive(true);
                m_Callback = (_) => { Manager<NotifyManager>.Instance.Tip("你好像忘了这个技能！", false); };
            }
            else if (checkSkill && info.Cflg)//不能放 没放过CD
            {
                m_Img_Disable.gameObject.SetActive(true);
                m_Callback = (_) => { Manager<NotifyManager>.Instance.Tip("技能CD中！", false); };
            }
            else if (!mpEnough)
            {
                m_Img_Disable.gameObject.SetActive(true);
                m_Callback = null;
            }
            else
            {
                m_Img_Disable.gameObject.SetActive(false);
            }
        }
        else
        {
            collector.gameObject.SetActive(false);
        }
    }
    //---------------------------------------

    //人物主界面
    public void SetData(MagicData info, Image dragimg, Action<object> _callback, bool isdrag = false, string uid = null)
    {
        // Unlike the tech overload, this one leaves m_haveIndex and pointerClick.onClick
        // unchanged.
        m_isPetSkillPoint = false;
        m_IsDrag = isdrag;
        m_Info = info;
        m_DragImage = dragimg;
        m_Callback = _callback;

        collector.gameObject.SetActive(info != null && info.useFlag == 1);
        if (info != null && info.useFlag == 1)
        {
            SetSkillIcon(info.Icon.ToInt(0));
            SetLevel(info.level);
            SetName(info.name);
            m_Img_Add.gameObject.SetActive(false);
        }
        else
        {
            // A hidden slot skips the battle checks below.
            return;
        }
        // Outside battle the disable overlay is not touched.
        if (BattleDataHolder.IsInBattle)
        {
            // GetOrDefault can return null; the third check below handles that before the
            // equipment branch dereferences it.
            var commonSkillCfg = Manager<cfg.ConfigManager>.Instance.GetTbCommSkillConfig().GetOrDefault(info.skillId);
            bool outUse = false;
            string limitstr = "";
            if (info.forgetInBatlle)
            {
                limitstr = "你好像忘记了这个技能！";
                outUse = true;
            }else if (info.isCD)
            {
                limitstr = "技能CD中！";
                outUse = true;
            }else if(commonSkillCfg == null || (commonSkillCfg.SKILLWHICHASSORT != 1 && commonSkillCfg.SKILLWHICHASSORT != 3 && commonSkillCfg.SKILLWHICHASSORT != 4))
            {
                limitstr = "该技能不能在战斗中使用！";
                outUse = true;
            }
            else if (!string.IsNullOrEmpty(uid))
            {
                //判断当前装备类型
                List<ItemData> weaponsList = PlayerDataHolder.GetItemDatasFromUid(uid);
                int mainHand = -1;
                int assHand = -1;
                if (weaponsList[2].useFlag == 1 && weaponsList[2].data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_IS_EQUIP))
                {
                    mainHand = weaponsList[2].data.Type;
                }
                if (weaponsList[3].useFlag == 1 && weaponsList[3].data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_IS_EQUIP))
                {
                    assHand = weaponsList[3].data.Type;
                }
                //装备类型没在已知范围
                if(mainHand >= 7)
                {
                    mainHand = -1;
                }

                if (assHand >= 7)
                {
                    assHand = -1;
                }
                // The main hand falls back to the off hand, and 7 is used when neither applies.
                // With no main hand and an off-hand type of 3, bit 3 (8) is tested; with neither
                // hand, bit 7 (128) is tested.
                if (mainHand != -1 || assHand != -1)
                {
                    if(mainHand == -1)
                    {
                        mainHand = assHand;
                    }
                }
                if(mainHand == -1)
                {
                    mainHand = 7;
                }
                // The skill is usable only if bit mainHand of SKILLNEEDEQUIP is set; for mainHand
                // 2, the mask must contain 4.
                if ((commonSkillCfg.SKILLNEEDEQUIP & (1 << mainHand)) != (1 << mainHand))
                {
                    outUse = true;
                    limitstr = "您不能使用该技能哟！";
                }
            }
            
            if (outUse)
            {
                m_Img_Disable.gameObject.SetActive(true);
                // The lambda captures limitstr, so a click shows the reason picked above.
                m_Callback = (_) => { Manager<NotifyManager>.Instance.Tip(limitstr, false); };
            }
            else
            {
                m_Img_Disable.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// The slot is always shown. This overload leaves the drag settings and m_isPetSkillPoint
    /// unchanged.
    /// </summary>
    public void SetData(Proto_MercenarySkillInfo info, Action<object> _callback)
    {
        m_Info = info;
        m_Callback = _callback;

        collector.gameObject.SetActive(true);
        SetSkillIcon(info.GraNo);
        SetLevel(info.Level);
        SetName(info.Name);
    }
    /// <summary>
    /// m_Info and the callback are not set here. config.Icon is appended to the path as it is, with
    /// no extension added, and the disable image is given the lock sprite.
    /// </summary>
    public void SetData(PetPotentialAttrConfig config)
    {

        m_IsDrag = false;
        m_Txt_Level.gameObject.SetActive(false);
        string icon = "assets/res/art/ui/atlastex/playerskill/" + config.Icon;
        m_Img_Icon.LoadSpriteFromProject(icon);
        m_Txt_Name.text = config.Name;
        m_Img_Disable.LoadSpriteFromProject("assets/res/art/ui/atlastex/Common_Moli/com_img_lock.png");
        m_Img_Disable.gameObject.SetActive(PotentialIsLock);
        // The selection mark shows only for a highlighted, unlocked attribute.
        m_Obj_Select.gameObject.SetActive(PotentialIsHighLight && !PotentialIsLock);
    }
    //-------------拖拽功能--------------
    public void OnBeginDrag(GameObject thisObj, PointerEventData eventData)
    {
        // A drag needs data, drag enabled and an icon sprite, and it reuses the icon sprite on the
        // shared drag image.
        if (m_Info == null || !m_IsDrag || m_Img_Icon.sprite == null) return;

        m_DragImage.sprite = m_Img_Icon.sprite;
        m_DragImage.gameObject.SetActive(true);
    }

    public void OnDrag(GameObject thisObj, PointerEventData eventData)
    {
        if (m_Info == null || !m_IsDrag) return;

        Vector2 localPos;
        // Uses Input.mousePosition rather than eventData and maps it into the slot parent's local
        // space through the UI camera, so the drag image follows the cursor.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(collector.transform.parent as RectTransform, Input.mousePosition, UIManager.UICamera, out localPos); //屏幕坐标转换成设置了锚点的坐标
        m_DragImage.transform.localPosition = localPos;
    }
    public void OnEndDrag(GameObject thisObj, PointerEventData eventData)
    {
        if (m_DragImage == null || !m_IsDrag) return;

        m_DragImage.gameObject.SetActive(false);
        //判断鼠标所在处是否是item

        GameObject pointGO = eventData.pointerCurrentRaycast.gameObject;
        // No swap happens in battle or when the pointer is released over nothing.
        if (pointGO == null || BattleDataHolder.IsInBattle)
        {
            return;
        }
        PointerClickListener targetListener = pointGO.GetComponentInParent<PointerClickListener>();
        // The target must carry a PointerClickListener whose onEnter belongs to a Com_Skill, that
        // is, another slot set up by OnInit.
        if (targetListener == null || !(targetListener.onEnter?.Target is Com_Skill))
        {
            return;
        }
        if (m_isPetSkillPoint)
        {
            // This is the data the target's OnEnter stored on the manager. Dropping a slot on
            // itself gives equal indices, so no request is sent.
            var pointSkill = Manager<PetManager>.Instance.PointerSkillPetData;//指针下的Skill
            var thisSkill = GetTechData();//本Skill
            if (pointSkill != null && thisSkill != null)
            {

                //设置技能位置索引
                if (pointSkill.Index != thisSkill.Index)
                {
                    Manager<PetManager>.Instance.SendPetHeadExchange("宠物技能换位", thisSkill.Index, pointSkill.Index, PlayerDataHolder.SelectPlayerUid, m_haveIndex);
                }
            }
        }
        else
        {
            var pointSkill = Manager<RoleManager>.Instance.PointerMagicData;//指针下的Skill
            var thisSkill = GetMagic();//本Skill
            if (pointSkill != null && thisSkill != null)
            {

                //设置技能位置索引
                if (pointSkill.index != thisSkill.index)
                {
                    Manager<RoleManager>.Instance.SendSkillExchange(thisSkill.index, pointSkill.index, PlayerDataHolder.SelectPlayerUid);
                }
            }
        }



    }

    /// <summary>
    /// Saves the hovered slot's data on the manager for OnEndDrag; an empty slot keeps the previous
    /// value.
    /// </summary>
    public void OnEnter(GameObject thisObj, PointerEventData eventData)
    {
        if (m_isPetSkillPoint)
        {
            if (GetTechData() != null)
                Manager<PetManager>.Instance.PointerSkillPetData = GetTechData();
        }
        else
        {
            if (GetMagic() != null)
                Manager<RoleManager>.Instance.PointerMagicData = GetMagic();
        }
    }



    //---------------------------------

    public void SetEnable(bool enable)
    {
        // Interactivity and the disable overlay are always switched together.
        Button.interactable = enable;
        m_Img_Disable.gameObject.SetActive(!enable);
    }

    /// <summary>
    /// Turns the slot into an empty "add" button. With m_Info null, the drag handlers return early
    /// and a click passes null to the callback.
    /// </summary>
    public void Add(Action<object> _callback)
    {
        m_Obj_Select.SetActive(false);
        m_Callback = _callback;
        m_Txt_Name.gameObject.SetActive(false);
        m_Txt_Level.gameObject.SetActive(false);
        m_Img_Icon.gameObject.SetActive(false);
        m_Img_Disable.gameObject.SetActive(false);
        m_Img_Add.gameObject.SetActive(true);
        m_Info = null;
        m_IsDrag = false;
    }

    private void OnInit()
    {
        // The Button is fetched and its listener added only when Button is null; OnClear nulls it,
        // so the next OnInit wires it again.
        if (Button == null)
        {
            Button = collector.gameObject.GetComponent<CustomButton>();
            Button.onClick.AddListener(OnClickSkill);
        }
        // The PointerClickListener is optional, and without it the slot has no drag or hover
        // handling.
        pointerClick = collector.gameObject.GetComponent<PointerClickListener>();
        if (pointerClick != null)
        {
            pointerClick.onBeginDrag = OnBeginDrag;
            pointerClick.onEndDrag = OnEndDrag;
            pointerClick.onDrag = OnDrag;
            pointerClick.onEnter = OnEnter;
        }
    }
    private void OnClear()
    {
        Button = null;
        m_Callback = null;
        m_Info = null;
        m_DragImage = null;
        m_IsDrag = false;
    }



    #region IUIGeneral

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
        {
            InitGeneralObjects(rc);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var rc = collector.ReferenceMap;
        m_Img_Icon = rc[0] as Image;
        m_Txt_Level = rc[1] as TMPro.TextMeshProUGUI;
        m_Txt_Name = rc[2] as TMPro.TextMeshProUGUI;
        m_Img_Disable = rc[3] as Image;
        m_Img_Add = rc[4] as Image;
        m_Obj_Select = rc[5] as GameObject;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_Icon = null;
        m_Txt_Level = null;
        m_Txt_Name = null;
        m_Img_Disable = null;
        m_Img_Add = null;
        m_Obj_Select = null;
    }

    #endregion IUIGeneral
}
