using UnityEngine;

/// <summary>
/// The halo layer of a character: its object, its sprite and the halo it shows.
/// </summary>
public class HaloEntity : ECSEntity
{
    public GameObjectSystem gameObjectSys;
    public RenderSystem renderSys;
    public AnimatorItemSystem animatorItemSys;
    public HaloSystem haloSys;

    public HaloEntity(GameObject gameObject)
    {
        gameObjectSys = GameObjectSystem.Create(gameObject);
        AddSystem(gameObjectSys);
        renderSys = AddSystem<RenderSystem>();
        animatorItemSys = AddSystem<AnimatorItemSystem>();
        haloSys = AddSystem<HaloSystem>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        gameObjectSys = null;
        renderSys = null;
        animatorItemSys = null;
        haloSys = null;
    }
}
