/*
 * Holds the three UI references of one random attribute row: attribute text, star-count text and
 * star image. They are taken from the ReferenceCollector by position 0 to 2. The class only binds
 * and clears these references; none of its own methods write to them.
 */
using System;
using Proto;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文件名: Com_RandomAttr.cs
/// 文件描述:洗炼属性UI
/// </summary>
public class Com_RandomAttr : IUIGeneral
{
    #region Constant
    public const string RESPATH = "assets/res/prefabs/ui/panels/makepanel/com_randomattr.prefab";
    #endregion
    #region Field
    #endregion
    #region Property
    #endregion

    public string GetResPath()
    {
        return RESPATH;
    }

    public ReferenceCollector collector;
    #region UI
    public TextMeshProUGUI m_Txt_Attr;
    public TextMeshProUGUI m_Txt_StarNum;
    public Image m_Img_Star;
    public void InitGeneralObjects(GameObject collectorObj)
    {
        // A GameObject without a ReferenceCollector leaves all three fields unassigned.
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Txt_Attr = objs[0] as TMPro.TextMeshProUGUI;
        m_Txt_StarNum = objs[1] as TMPro.TextMeshProUGUI;
        m_Img_Star = objs[2] as UnityEngine.UI.Image;
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Attr = null;
        m_Txt_StarNum=null;
        m_Img_Star = null;
    }
    #endregion

}
