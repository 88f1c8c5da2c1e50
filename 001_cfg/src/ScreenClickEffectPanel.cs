/*
 * Binds a Transform from slot 0 of its prefab's ReferenceCollector and registers itself on the top
 * UI layer with hide-type repel; GetResPath supplies the prefab path for loading.
 */
using UnityEngine;

public class ScreenClickEffectPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/screenclickeffectpanel.prefab";
    #region 模板方法

	public ReferenceCollector collector;
	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
			InitGeneralObjects(collector);
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		UnityEngine.Object[] serializeReference = collector.ReferenceMap;
		// The as-cast leaves m_ScreenClickEffect null if slot 0 holds another type, and a
		// ReferenceMap with no entries throws here.
		this.m_ScreenClickEffect = serializeReference[0] as UnityEngine.Transform;
	}

	public void ClearGeneralObjects()
	{
		this.collector = null;
		this.m_ScreenClickEffect = null;
	}
	#endregion
    public UnityEngine.Transform m_ScreenClickEffect;

    public ScreenClickEffectPanel():base(EUILayer.Top, EUIRepelType.None, EUIRepelType.Hide,0)
    {

    }


    protected override void OnShow()
    {

    }


    private void playEffect(Vector3 worldPos)
    {

    }

    protected override void OnDestroy()
    {
        
    }
}
