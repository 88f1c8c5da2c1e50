/// <summary>
/// Hands out the sprite animation data of an animation id. This client holds no animation art:
/// the art of every id is its blank placeholder (AnimationGroupData).
/// </summary>
public class AnimationManager : Manager<AnimationManager>
{
    public AnimationGroupData GetAnimationData(uint animId, bool load)
    {
        return new AnimationGroupData(animId);
    }

    public bool HaveAnimAsset(uint animId)
    {
        return true;
    }

    public void RecycleAnimationData(AnimationGroupData data)
    {
    }
}
