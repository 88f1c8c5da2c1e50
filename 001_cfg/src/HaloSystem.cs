/// <summary>
/// Shows a halo under or over a character: the halo's animation played in a loop on its own
/// layer; a halo id of 0 or less hides it.
/// </summary>
public class HaloSystem : ECSSystem
{
    private AnimatorItemSystem m_AnimItemSys;
    private GameObjectSystem m_GameObjectSys;

    public int haloId { get; private set; }

    protected override void OnAdd()
    {
        m_AnimItemSys = entity.GetSystem<AnimatorItemSystem>();
        m_GameObjectSys = entity.GetSystem<GameObjectSystem>();
    }

    public void SetHalo(int id)
    {
        haloId = id;
        if (id <= 0)
        {
            m_AnimItemSys.ResetData();
            m_GameObjectSys.gameObject.SetActive(false);
            return;
        }
        m_GameObjectSys.gameObject.SetActive(true);
        m_AnimItemSys.isLoop = true;
        m_AnimItemSys.SetAnimId((uint)id);
        m_AnimItemSys.SetActionAndDirection(ActionType.IDLE, Direction.Down);
    }

    public override void Tick(float deltaTime)
    {
        if (haloId > 0)
        {
            m_AnimItemSys.Update(deltaTime);
        }
    }

    protected override void OnDestroy()
    {
        m_AnimItemSys = null;
        m_GameObjectSys = null;
        haloId = 0;
    }
}
