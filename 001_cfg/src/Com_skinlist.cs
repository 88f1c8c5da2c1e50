/// <summary>
/// A skin-list cell with a price and an animated or static preview. OnInit wraps the bound
/// GameObject in an AnimatorBaseEntity, exposed through AnimatorEnity, and OnClear destroys it.
/// SetAnim decides from the id whether to show a static sprite or play an animation.
/// </summary>
public class Com_skinlist : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/com_skinlist.prefab";
	public ReferenceCollector collector;
	public Com_Money m_Com_Money;
	public UnityEngine.GameObject m_Obj_Animator;
	void OnInit()
	{
		AnimatorEnity = new AnimatorBaseEntity(m_Obj_Animator);
	}
	void OnClear()
	{
		AnimatorEnity.Destroy();
        AnimatorEnity = null;
	}
	public string GetResPath()
	{
		return RESPATH;
	}
	
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
	{
		ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
		if(referenceCollector != null)
		{
			InitGeneralObjects(referenceCollector);
		}
	}
	
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var referenceMap = collector.ReferenceMap;
		m_Com_Money = new Com_Money();
		m_Com_Money.InitGeneralObjects(referenceMap[0] as ExportUI);
		m_Obj_Animator = referenceMap[1] as UnityEngine.GameObject;
		OnInit();
	}

	public void ClearGeneralObjects()
	{
		OnClear();
		collector = null;
		m_Com_Money.ClearGeneralObjects();
		m_Com_Money = null;
		m_Obj_Animator = null;
	}
	/// <summary>
	/// Set in OnInit and nulled in OnClear, so SetAnim works only between InitGeneralObjects and
	/// ClearGeneralObjects.
	/// </summary>
	public AnimatorBaseEntity AnimatorEnity { get; private set; }
	
	public void SetAnim(uint animId)
	{
		// An id that is not an animator id is loaded as a static sprite. Its x scale is -1.4
		// (mirrored) when the NPC mirror table has an entry for the id, and 1.4 otherwise.
		if (!GraphicsDefine.CheckIsAnimator(animId))
		{
			AnimatorEnity.Animator.ResetData();
			AnimatorEnity.renderSys.LoadSprite(animId, true);
			var npcMirrorCfg = Manager<cfg.ConfigManager>.Instance.GetTbNpcMirrorConfig().GetOrDefault((int)animId);
			AnimatorEnity.gameObjectSys.SetScale(npcMirrorCfg==null?new UnityEngine.Vector3(1.4f,1.4f,1): new UnityEngine.Vector3(-1.4f, 1.4f, 1));
			return;
		}
		// For an animator id, the animator is reset, given the id and set to play idle facing
		// down.
		AnimatorEnity.Animator.ResetData();
		AnimatorEnity.Animator.SetAnimId(animId);
		AnimatorEnity.Animator.PlayIdle(Direction.Down);
	}
}
