/*
 * Wraps a prefab with no bound children: initialization only keeps the ReferenceCollector,
 * reachable through collector, and clearing drops it.
 */
using evmerix;
using UnityEngine;

public class Btn_SmallButton : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/btn_smallbutton.prefab";

	public ReferenceCollector collector;

	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector component = collectorObj.GetComponent<ReferenceCollector>();
		if (component != null)
		{
			InitGeneralObjects(component);
		}
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		// The map is read, but no slot is bound.
		_ = collector.ReferenceMap;
	}

	public void ClearGeneralObjects()
	{
		collector = null;
	}
}
