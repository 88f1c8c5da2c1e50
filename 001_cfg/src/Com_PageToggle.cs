/*
 * Drives one expandable page tab built from a prefab whose ReferenceCollector lists a highlight
 * image, an arrow image and a dot object, in that order. InitGeneralObjects must run first. It
 * fills those fields, then resolves the button, the toggle and the "Name" and "UnName" texts from
 * the collector's own object. Setting IsClick redraws the expanded look, and the button reports
 * ItemIndex to whatever handler SetClickCallBack installed.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_PageToggle : IUIGeneral
{
    /// <summary>
    /// Stays -1 until a caller assigns ItemIndex, so a tab that was never given an index reports -1
    /// when clicked.
    /// </summary>
    private int m_ItemIndex = -1;
    public int ItemIndex
    {
        get { return m_ItemIndex; }
        set { m_ItemIndex = value; }
    }

    public Button button;
    public CustomToggle Toggle;
    
    private Action<int> m_ClickHandler;

    // 记录 toggle 的值
    private bool isClick = false;
    public bool IsClick
    {
        get { return isClick; }
        set
        {
            isClick = value;
            // Assigning the flag is what redraws the tab; no separate refresh call is needed.
            SetExpand(value);
        }
    }

    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_UnName;
    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_pagetoggle.prefab";

    public ReferenceCollector collector;
    
    public Image m_Img_highlight;
    public Image m_Img_Shrink;
    
    public GameObject m_Obj_dot;

    void SetExpand(bool value)
    {
        m_Img_highlight.gameObject.SetActive(value);
        var path = value ? "assets/res/art/ui/atlastex/Leaderboard/icon_shrink03.png" : "assets/res/art/ui/atlastex/Leaderboard/icon_unfold03.png";
        // When expanded, the arrow turns 180 degrees about z so it points the other way, alongside
        // the shrink sprite.
        m_Img_Shrink.rectTransform.localRotation = value ?  Quaternion.Euler(0, 0, 180) : Quaternion.Euler(0,0,0);
        m_Img_Shrink.LoadSpriteFromProject(path);
        m_Txt_Name.color = value ? new Color32(253,229,190, 255) : new Color32(199,177,141, 255);
    }

    public void SetClickCallBack(Action<int> clickHandler)
    {
        // Clearing first stops repeated calls from stacking listeners, so each click invokes only
        // the latest handler, once.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnButtonClicked);
        m_ClickHandler = clickHandler;
    }

    private void OnButtonClicked()
    {
        m_ClickHandler?.Invoke(m_ItemIndex);
    }
    
    // 上下的箭头
    public  void RotateShrink(bool up)
    {
        // Only rotates the arrow; unlike IsClick it leaves the sprite, the highlight and the name
        // colour as they were.
        m_Img_Shrink.rectTransform.localRotation = up ?  Quaternion.Euler(0, 0, 180) : Quaternion.Euler(0,0,0);
    }

    private void OnInit()
    {
        button = collector.GetComponent<Button>();
        Toggle = collector.GetComponent<CustomToggle>();
        m_Txt_Name = collector.transform.Find("Name").GetComponent<TextMeshProUGUI>();
        m_Txt_UnName = collector.transform.Find("UnName").GetComponent<TextMeshProUGUI>();
    }

    private void OnClear()
    {
        button = null;
        Toggle = null;
        m_Txt_Name = null;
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
        // Indices follow the prefab's reference order; an entry of the wrong type becomes null
        // through "as" rather than throwing.
        m_Img_highlight = materialDic[0] as UnityEngine.UI.Image;
        m_Img_Shrink = materialDic[1] as UnityEngine.UI.Image;
        m_Obj_dot = materialDic[2] as UnityEngine.GameObject;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Img_highlight = null;
        m_Img_Shrink = null;
        m_Obj_dot = null;
    }

}
