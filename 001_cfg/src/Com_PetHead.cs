/*
 * Draws a pet portrait with a frame and a background chosen by a tier from 1 to 7, plus a level
 * label and mutation and wild badges. It can be filled from pet records, entities, enemy configs
 * or a bare head id. When the prefab carries a PointerClickListener, its drag and enter callbacks
 * let the player drop one head onto another to request a position swap. The last head the pointer
 * entered is shared by every instance through a static field and PetManager.PointerPetData, which
 * is how the dragged head's drop handler finds its target. InitGeneralObjects must run before any
 * setter.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Com_PetHead : IUIGeneral
{
    public CustomButton Button;
    public const string RESPATH = "assets/res/prefabs/ui/common/com_pethead.prefab";

    public ReferenceCollector collector;
    public Image m_Img_Bg;
    public Image m_Img_Head;
    public Image m_Img_shut;
    public Image m_Img_Lock;
    public Image m_Img_Box;
    public TextMeshProUGUI m_Txt_Level;
    public Image m_Img_Mutation;
    public Image m_Img_Wild;
    public Image m_Img_RedDot;
    public Image m_Img_Select;
    public Image m_Img_Empty;
    
    private Proto_PetInfo m_Info;
    /// <summary>
    /// Static so every head sees the same last-entered object; only OnEnter writes it, and nothing
    /// here clears it.
    /// </summary>
    private static GameObject s_PointerHeadObj;
    PointerClickListener pointerClick;
    private Image m_DragImage;

    public void SetData(Proto_PetInfo info, bool isLock = false, Image dragimg = null)
    {
        // Stored before the null check so the drag handlers see null for an empty slot and do
        // nothing.
        m_Info = info;
        m_DragImage = dragimg;
        if (info == null)
        {
            SetEmpty();
            return;
        }

        if (isLock)
        {
            // With isLock the shut overlay shows only for LockStatus 1; without it the overlay is
            // hidden.
            m_Img_shut.gameObject.SetActive(info.LockStatus == 1);
        }
        else
        {
            m_Img_shut.gameObject.SetActive(false);
        }

        Manager<ResourceManagerHotfix>.Instance.SetPetHeadIcon(m_Img_Head, (uint) info.AnimationDataID);
        // 显示时取消显色透显
        var showColor = m_Img_Head.color;
        // Color channels run from 0 to 1, so 255 puts alpha at the opaque end and undoes any
        // earlier fade of the head.
        showColor.a = 255;
        m_Img_Head.color = showColor;
        var boxType = info.Headid;

        // Clamps the frame tier into 1 to 7; for example, Headid 0 becomes 1 and 9 becomes 7.
        if (boxType < 1)
        {
            boxType = 1;
        }
        else if (boxType > 7)
        {
            boxType = 7;
        }

        SetHeadBox(boxType, info.Level);

        // Both badge setters read m_Info, so they must run after it is assigned above.
        SetMutation();
        SetWild();
    }
    
    /// <summary>
    /// Unlike the pet record overload, this leaves m_Info untouched, so dragging still follows the
    /// last pet record that was set.
    /// </summary>
    public void SetData(MyEntity info)
    {
        if (info.avatarID == 0)
        {
            SetEmpty();
            return;
        }
        Manager<ResourceManagerHotfix>.Instance.SetPetHeadIcon(m_Img_Head, info.avatarID);
        var boxType = info.headFrame;

        if (boxType < 1)
        {
            boxType = 1;
        }
        else if (boxType > 7)
        {
            boxType = 7;
        }

        SetHeadBox(boxType, info.level);

        m_Img_Mutation.gameObject.SetActive(false);
        m_Img_Wild.gameObject.SetActive(false);
    }

    public void SetData(Proto_PetBookList info)
    {
        // Only toggles the lock overlay; the portrait, frame and level stay as they were.
        m_Img_Lock.gameObject.SetActive(info.Flg == 0);
    }

    public void SetData(cfg.Pet.EnemyCommBaseConfig info)
    {
        if (info.ETIMGNUMBER == 0)
        {
            SetEmpty();
            return;
        }
        
        Manager<ResourceManagerHotfix>.Instance.SetPetHeadIcon(m_Img_Head, (uint)info.ETIMGNUMBER);
        var boxType = info.ETGET;

        if (boxType < 1)
        {
            boxType = 1;
        }
        else if (boxType > 7)
        {
            boxType = 7;
        }

        // Level 0 selects the frame variant without a level and an empty level label.
        SetHeadBox(boxType, 0);

        m_Img_Mutation.gameObject.SetActive(false);
        m_Img_Wild.gameObject.SetActive(false);
    }

    public void SetEmpty()
    {
        // A null sprite also makes OnBeginDrag ignore this head.
        m_Img_Head.sprite = null;
        m_Img_Box.LoadSpriteFromProject(
            "assets/res/art/ui/atlastex/common_moli/frame_zjuesebg02.png");
        m_Img_Bg.LoadSpriteFromProject(
            "assets/res/art/ui/atlastex/petbook/frame_petbg2.png");
        m_Img_RedDot.gameObject.SetActive(false);
        m_Txt_Level.text = "";
        m_Img_Mutation.gameObject.SetActive(false);
        m_Img_Wild.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets only the portrait; the frame, background and level keep their previous state.
    /// </summary>
    public void SetHead(int headId)
    {
        if (headId == 0)
        {
            SetEmpty();
            return;
        }

        Manager<ResourceManagerHotfix>.Instance.SetPetHeadIcon(m_Img_Head, (uint) headId);
    }

    public void SetHeadBox(int boxId, int level)
    {
        var boxType = boxId;
        if (boxType < 1)
        {
            boxType = 1;
        }
        else if (boxType > 7)
        {
            boxType = 7;
        }

        // Level 0 picks the zero-padded frame name and clears the label, so tier 3 gives
        // frame_petbox03.png. Level 12 at tier 3 gives frame_petbox3.png and the text "12". The
        // background always uses the unpadded tier.
        if (level == 0)
        {
            m_Img_Box.LoadSpriteFromProject(
                $"assets/res/art/ui/atlastex/petbook/frame_petbox0{boxType}.png");
            m_Txt_Level.text = "";
        }
        else
        {
            m_Img_Box.LoadSpriteFromProject(
                $"assets/res/art/ui/atlastex/petbook/frame_petbox{boxType}.png");
            m_Txt_Level.text = level.ToString();
        }

        m_Img_Bg.LoadSpriteFromProject(
            $"assets/res/art/ui/atlastex/petbook/frame_petbg{boxType}.png");
    }

    public void OnBeginDrag(GameObject thisObj, PointerEventData eventData)
    {
        if (m_Info == null || m_Img_Head.sprite == null || m_DragImage == null)
        {
            return;
        }

        m_DragImage.sprite = m_Img_Head.sprite;
        m_DragImage.gameObject.SetActive(true);
    }

    public void OnDrag(GameObject thisObj, PointerEventData eventData)
    {
        if (m_Info == null || m_DragImage == null)
        {
            return;
        }
        // Converts the mouse position into the local space of the collector's grandparent
        // RectTransform through the UI camera, then moves the drag image there.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            collector.transform.parent.parent as RectTransform, Input.mousePosition, UIManager.UICamera,
            out var localpos
        );
        m_DragImage.transform.localPosition = localpos;
    }

    public void OnEndDrag(GameObject thisObj, PointerEventData eventData)
    {
        if (m_DragImage == null)
        {
            return;
        }

        // The drag image is hidden before any early return, so it never stays on screen after a
        // drop.
        m_DragImage.gameObject.SetActive(false);
        // Dropping onto nothing, or during battle, ends the drag without a swap.
        if (eventData.pointerCurrentRaycast.gameObject == null)
        {
            return;
        }

        if (BattleDataHolder.IsInBattle)
        {
            return;
        }

        // PointerPetData is the last head the pointer entered (see OnEnter). A swap is sent only
        // when the drop lands on that head and its pet differs from the dragged one.
        var fromInfo = Manager<PetManager>.Instance.PointerPetData;
        // IsChildOf also accepts the head object itself, so a drop on any part of the last-entered
        // head counts.
        if (s_PointerHeadObj == null ||
            !eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(s_PointerHeadObj.transform))
        {
            fromInfo = null;
        }
        var toInfo = m_Info;
        // Dropping a head onto itself gives equal indices, so nothing is sent.
        if (fromInfo != null && toInfo != null && toInfo.Index != fromInfo.Index)
        {
            Manager<PetManager>.Instance.SendPetHeadExchange("宠物换位",
                toInfo
                    .Index,
                fromInfo.Index,
                PlayerDataHolder.SelectPlayerUid, -1);
        }
    }

    public void OnEnter(GameObject thisObj, PointerEventData eventData)
    {
        if (m_Info == null)
        {
            return;
        }

        // A head with no pet record never becomes a drop target.
        Manager<PetManager>.Instance.PointerPetData = m_Info;
        s_PointerHeadObj = collector.gameObject;
    }

    private void SetMutation()
    {
        if (m_Info != null)
        {
            m_Img_Mutation.gameObject.SetActive(m_Info.Mutation);
        }
        else
        {
            m_Img_Mutation.gameObject.SetActive(false);
        }
    }

    private void SetWild()
    {
        if (m_Info != null)
        {
            // Wild values of 0 and 1 keep the badge hidden; it shows only for values above 1.
            m_Img_Wild.gameObject.SetActive(m_Info.Wild > 1);
        }
        else
        {
            m_Img_Wild.gameObject.SetActive(false);
        }
    }

    private void OnInit()
    {
        Button = collector.gameObject.GetComponent<CustomButton>();
        pointerClick = collector.gameObject.GetComponent<PointerClickListener>();
        // Without the listener the head still displays, but it supports no dragging or hover.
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
        m_Info = null;
        m_DragImage = null;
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
        m_Img_Bg = materialDic[0] as UnityEngine.UI.Image;
        m_Img_Head = materialDic[1] as UnityEngine.UI.Image;
        m_Img_shut = materialDic[2] as UnityEngine.UI.Image;
        m_Img_Lock = materialDic[3] as UnityEngine.UI.Image;
        m_Img_Box = materialDic[4] as UnityEngine.UI.Image;
        m_Txt_Level = materialDic[5] as TextMeshProUGUI;
        m_Img_Mutation = materialDic[6] as UnityEngine.UI.Image;
        m_Img_Wild = materialDic[7] as UnityEngine.UI.Image;
        m_Img_RedDot = materialDic[8] as UnityEngine.UI.Image;
        m_Img_Select = materialDic[9] as UnityEngine.UI.Image;
        m_Img_Empty = materialDic[10] as UnityEngine.UI.Image;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Img_Bg = null;
        m_Img_Head = null;
        m_Img_shut = null;
        m_Img_Lock = null;
        m_Img_Box = null;
        m_Txt_Level = null;
        m_Img_Mutation = null;
        m_Img_Wild = null;
        m_Img_RedDot = null;
        m_Img_Select = null;
        m_Img_Empty = null;
    }
}
