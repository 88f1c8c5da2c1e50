/*
 * Binds a prefab's text and image widgets to fields and shows a number with an optional signed
 * change. InitGeneralObjects must run before NameText or SetValue, because both write through the
 * bound fields.
 */
using Hotfix.Core;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_BpPointInfo : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/roleinfopanel/com_bppointinfo.prefab";

    public string GetResPath()
    {
        return RESPATH;
    }

    public ReferenceCollector collector;

    public TextMeshProUGUI m_Txt_NameText;

    public TextMeshProUGUI m_Txt_Value;

    public Image m_Img_JianTou;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // If the object has no ReferenceCollector, nothing is bound and the fields keep whatever
        // they held before.
        var reference = collectorObj.GetComponent<ReferenceCollector>();
        if (reference != null)
        {
            InitGeneralObjects(reference);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        // Binding is by position: slots 0 to 2 of ReferenceMap must hold these widget types in
        // this order, or the as cast leaves the field null.
        m_Txt_NameText = objs[0] as TextMeshProUGUI;
        m_Txt_Value = objs[1] as TextMeshProUGUI;
        m_Img_JianTou = objs[2] as Image;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_NameText = null;
        m_Txt_Value = null;
        m_Img_JianTou = null;
    }
    
    public string NameText
    {
        set { m_Txt_NameText.text = value; }
    }
    
    public void SetValue(int value, int addValue)
    {
        // The sign of addValue picks the form. Zero shows the bare number and hides the image.
        // Otherwise the change goes in a colored tag with a matching sprite, so value 10 with
        // addValue -3 shows "10" followed by "-3".
        if (addValue == 0)
        {
            m_Txt_Value.text = value.ToString();
            m_Img_JianTou.gameObject.SetActive(false);
        }
        else if (addValue > 0)
        {
            m_Txt_Value.text = $"{value}<color=#EC630E>+{addValue}</color>";
            m_Img_JianTou.LoadSpriteFromProject("assets/res/art/ui/atlastex/Pet/icon_ascension.png");
            m_Img_JianTou.gameObject.SetActive(true);
        }
        else
        {
            m_Txt_Value.text = $"{value}<color=#EC630E>-{Math.Abs(addValue)}</color>";
            m_Img_JianTou.LoadSpriteFromProject("assets/res/art/ui/atlastex/Pet/icon_debuffs.png");
            m_Img_JianTou.gameObject.SetActive(true);
        }
    }
}
