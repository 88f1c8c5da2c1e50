/*
 * Binds the shared tips popup's title and message text from its ReferenceCollector, slots 0 and 1
 * by index, and nulls them on clear. It has no behaviour of its own, so callers write the text
 * into these fields directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
/// <summary> 
/// Tips面板
/// assets/res/prefabs/ui/common/com_tips.prefab
/// 通用 
/// </summary> 
public class Com_Tips : IUIGeneral 
{
	public const string RESPATH= "assets/res/prefabs/ui/common/com_tips.prefab";
	public ReferenceCollector collector;
	public TextMeshProUGUI m_Txt_Title;
	public TextMeshProUGUI m_Txt_Message;	

   	/// <summary>
    /// 获取预制体路径
    /// </summary>
    public string GetResPath()
    {
		return RESPATH;
    }

    /// <summary> 初始化UI物体 </summary>
    public void InitGeneralObjects(GameObject collectorObj) 
	{
		// If the object has no ReferenceCollector, nothing is bound and both text fields stay
		// null.
		ReferenceCollector go = collectorObj.GetComponent<ReferenceCollector>();
		if (go != null)
		{
			InitGeneralObjects(go);
		}
	}

	/// <summary> 初始化UI物体  </summary>
	public void InitGeneralObjects(ReferenceCollector collector) 
	{
		this.collector = collector;
		UnityEngine.Object[] objs = collector.ReferenceMap;
		m_Txt_Title = objs[0] as TextMeshProUGUI;
		m_Txt_Message = objs[1] as TextMeshProUGUI;
	}
	/// <summary> 清理 </summary>
	public void ClearGeneralObjects()
	{
		this.collector = null;
		this.m_Txt_Title = null;
		this.m_Txt_Message = null;
	}
}
