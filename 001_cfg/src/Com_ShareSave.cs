/*
 * Holds the widget references of the save popup: a mask button, a back image, a tab list with two
 * toggles, a save button and a raw image. It only binds these by fixed ReferenceMap slot and
 * clears them. Com_Share wires the save and mask buttons, captures m_Img_Back and writes its QR
 * texture into m_RImg_Icon.
 */
using Proto;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using DG.DemiLib;

/// <summary>
///  Com_ShareSave
/// </summary>
public class Com_ShareSave : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_sharesave.prefab";
	
	public ReferenceCollector collector;
	public Button m_Btn_Mask;
	public Image m_Img_Back;
	public GameObject m_Obj_TabList;
	public CustomToggle m_Tog_Tab_1;
	public CustomToggle m_Tog_Tab_2;
	public CustomButton m_Btn_Save;
	public RawImage m_RImg_Icon;
	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
        // Slots 0 to 6 must match the prefab's reference order; a mismatched type yields null
        // through the as cast.
        var objs = collector.ReferenceMap;
		m_Btn_Mask = objs[0] as Button;
		m_Img_Back = objs[1] as Image;
		m_Obj_TabList = objs[2] as GameObject;
		m_Tog_Tab_1 = objs[3] as CustomToggle;
		m_Tog_Tab_2 = objs[4] as CustomToggle;
		m_Btn_Save = objs[5] as CustomButton;
		m_RImg_Icon = objs[6] as RawImage;
	}

    public void ClearGeneralObjects()
	{
		this.collector = null;
		m_Btn_Mask = null;
		m_Img_Back = null;
		m_Obj_TabList = null;
		m_Tog_Tab_1 = null;
		m_Tog_Tab_2 = null;
		m_Btn_Save = null;
		m_RImg_Icon = null;
	}
}
