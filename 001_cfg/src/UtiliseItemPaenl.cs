/*
 * Binds the three widgets of an item-use panel prefab from a reference collector and releases them
 * on clear: a background button, a submit button and a looping grid scroll.
 */
using UnityEngine;
using UnityEngine.UI;

//此脚本是自动生成的
public class UtiliseItemPaenl:IUIGeneral
{

    public const string RESPATH = "assets/res/prefabs/ui/panels/utiliseitempaenl.prefab";

    public ReferenceCollector collector;

    public Button m_Btn_Background;

    public CustomButton m_Btn_Submit;

    public LoopGridScroll m_GRoll_itemList;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }

    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var globalName = collector.ReferenceMap;
		// ReferenceMap slots are read by position with `as` casts, so the prefab's references must
		// be ordered background, submit, list; a mismatch leaves that field null.
		m_Btn_Background = globalName[0] as Button;
		m_Btn_Submit = globalName[1] as CustomButton;
		m_GRoll_itemList = globalName[2] as LoopGridScroll;
		
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
		m_Btn_Background = null;
		m_Btn_Submit = null;
		m_GRoll_itemList = null;
		
    }
}
