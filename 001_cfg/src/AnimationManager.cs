/// <summary>
/// Hands out the sprite animation data of an animation id. This client holds no animation art:
/// every id answers an empty group, and no asset exists.
/// </summary>
public class AnimationManager : Manager<AnimationManager>
{
    public AnimationGroupData GetAnimationData(uint animId, bool load)
    {
        return new AnimationGroupData(animId);
    }

    public bool HaveAnimAsset(uint animId)
    {
        return false;
    }

    public void RecycleAnimationData(AnimationGroupData data)
    {
    }
}
