/*
 * Keeps a blocking panel on the Drag layer at the end of its parent's child order. OnShow fetches
 * the ScreenLockerHandle from the bound object, resets it and turns on NeedUpdate. Update then
 * moves the panel's transform back to last sibling whenever another sibling sits after it.
 */
using UnityEngine;

public class ScreenLocker : UIPanel, IUIGeneral
{
    #region 模板方法

	public const string RESPATH = "assets/res/prefabs/ui/panels/screenlocker.prefab";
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
		this.m_Obj_LockHandle = serializeReference[0] as UnityEngine.GameObject;
	}

	public void ClearGeneralObjects()
	{
		this.collector = null;
		this.m_Obj_LockHandle = null;
	}
	#endregion
    public UnityEngine.GameObject m_Obj_LockHandle;

    private ScreenLockerHandle m_LockHandle;
    public ScreenLocker():base(EUILayer.Drag, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    protected override void OnShow()
    {
        m_LockHandle = m_Obj_LockHandle.GetComponent<ScreenLockerHandle>();
        m_LockHandle.ResetHandle();

        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        m_LockHandle = null;
    }

    protected override void Update()
    {
        // Example: with 5 children and this panel at index 2, 2 != 4, so it moves to index 4;
        // Unity UI draws later siblings on top of earlier ones.
        if (this.transform.GetSiblingIndex() != this.transform.parent.childCount - 1)
        {
            this.transform.SetAsLastSibling();
        }
    }
}
