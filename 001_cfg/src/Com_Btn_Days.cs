/*
 * Binds a day tab. Three references come from the ReferenceCollector by index. OnInit then takes
 * the CustomButton from the collector's own GameObject and the TMP_Outline from the selected-day
 * label. ClearGeneralObjects drops the collector-bound fields but leaves button and outline set.
 */
using cfg;
using DG.Tweening;
using Hotfix;
using Proto;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
// UI代码生成工具自动生成，请勿手动修改

public class Com_Btn_Days : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/com_btn_days.prefab";
	public ReferenceCollector collector;
	public GameObject m_Obj_Selected ;
	public GameObject m_Obj_Green ;
    public TextMeshProUGUI m_Txt_DaysSelected ;
    public CustomButton button;
    public TMP_Outline outline;

    void OnInit()
    {
        // These two are found with GetComponent rather than by index, so the prefab root must
        // carry a CustomButton and the label a TMP_Outline.
        button = collector.GetComponent<CustomButton>();
        outline = m_Txt_DaysSelected.GetComponent<TMP_Outline>();
        outline = m_Txt_DaysSelected.GetComponent<TMP_Outline>();
    }

    void OnClear()
    {
        
    }

	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		var _collector = collectorObj.GetComponent<ReferenceCollector>();
		if(_collector != null)
		{
			InitGeneralObjects(_collector);
		}
	}
	public void InitGeneralObjects(ReferenceCollector _collector)
	{
		collector = _collector;
		var _collectorObjects = _collector.ReferenceMap;
		m_Obj_Selected  = _collectorObjects[0] as GameObject;
		m_Obj_Green  = _collectorObjects[1] as GameObject;
		m_Txt_DaysSelected  = _collectorObjects[2] as TextMeshProUGUI;

        // OnInit runs after binding because it reads collector and m_Txt_DaysSelected.
        OnInit();

	}
	
	public void ClearGeneralObjects()
	{
	    OnClear();
		collector = null;
		m_Obj_Selected = null;
		m_Obj_Green = null;
		m_Txt_DaysSelected = null;
	}
}
