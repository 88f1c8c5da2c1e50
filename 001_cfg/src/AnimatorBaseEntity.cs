using UnityEngine;

/// <summary>
/// A single animated sprite on an existing object (an NPC picture in a window, a skin preview):
/// its object, its sprite and the animation played on it.
/// </summary>
public class AnimatorBaseEntity : ECSEntity
{
    public GameObjectSystem gameObjectSys { get; private set; }
    public RenderSystem renderSys { get; private set; }
    public AnimatorItemSystem animatorItemSys { get; private set; }
    public AnimatorBaseSystem Animator { get; private set; }

    public AnimatorBaseEntity(GameObject gameObject)
    {
        gameObjectSys = GameObjectSystem.Create(gameObject);
        AddSystem(gameObjectSys);
        renderSys = AddSystem<RenderSystem>();
        animatorItemSys = AddSystem<AnimatorItemSystem>();
        Animator = AddSystem<AnimatorBaseSystem>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        gameObjectSys = null;
        renderSys = null;
        animatorItemSys = null;
        Animator = null;
    }
}
