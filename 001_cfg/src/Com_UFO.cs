/*
 * Runs one award slot: InitGeneralObjects binds four references by fixed index from a
 * ReferenceCollector and, through OnInit, wires the button click. SetData stores the award and
 * switches between the normal and gray objects. ShowBubble swaps the bubble sprite, and a click
 * shows the stored award's item. Binding must happen before SetData or ShowBubble, since both use
 * the bound fields.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Com_UFO : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/spacetravelpanel/com_ufo.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Normal;
    public Image m_Img_QiPao;
    public GameObject m_Obj_Gray;
    public Button m_Btn_UFO;

    void OnInit()
    {
        m_Btn_UFO.onClick.AddListener(OnClickUFO);
    }

    void OnClear()
    {
    }

    #region inspector references

    #endregion

    #region Initialize UI components

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector _collectorObj = collectorObj.GetComponent<ReferenceCollector>();
        if (_collectorObj != null)
        {
            this.InitGeneralObjects(_collectorObj);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        // Indices 0-3 must follow the order in the prefab's collector; a wrong type gives null
        // through `as` rather than throwing.
        m_Obj_Normal = objs[0] as GameObject;
        m_Img_QiPao = objs[1] as Image;
        m_Obj_Gray = objs[2] as GameObject;
        m_Btn_UFO = objs[3] as Button;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Obj_Normal = null;
        m_Img_QiPao = null;
        m_Obj_Gray = null;
        m_Btn_UFO = null;
    }

    #endregion
    /// <summary>
    /// Null until SetData runs; clicks do nothing while it is null.
    /// </summary>
    private Proto_AwardData m_Info;


    private void OnClickUFO()
    {
        if (m_Info != null)
        {
            Manager<ItemManager>.Instance.ShowItem(m_Info.Item, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        }
    }

    public void SetData(Proto_AwardData info)
    {
        m_Info = info;
        // Exactly one of the two objects is active: a true BFlag shows gray and hides normal, and
        // false does the reverse.
        m_Obj_Normal.SetActive(!info.BFlag);
        m_Obj_Gray.SetActive(info.BFlag);
    }

    public void ShowBubble(bool show)
    {
        // True picks the _03 sprite and false the plain one.
        var qipaoPath = show ? "assets/res/art/ui/atlastex/activity/img_qipao01_03.png" : "assets/res/art/ui/atlastex/activity/img_qipao01.png";
        SpriteLoaderExtension.LoadSpriteFromProject(m_Img_QiPao, qipaoPath);
    }
}
