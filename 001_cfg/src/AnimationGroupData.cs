using UnityEngine;

/// <summary>
/// The sprite animations of one animation id: an action for each action type and direction, the
/// frame size and pivot, and the sprites. This client holds no animation art, so a group has no
/// actions and is not valid.
/// </summary>
public class AnimationGroupData
{
    public uint animId;

    public int width;

    public int height;

    public float pivoty;

    public AnimationGroupData(uint id)
    {
        animId = id;
    }

    public bool IsValid
    {
        get { return false; }
    }

    /// <summary>
    /// Whether the group has the start-run and end-run actions; no group has them here.
    /// </summary>
    public bool StartRun
    {
        get { return false; }
    }

    public bool EndRun
    {
        get { return false; }
    }

    public AnimationInfo GetFirstAnimInfo()
    {
        return null;
    }

    public AnimationInfo GetAnimInfo(ActionType actionType, Direction direction)
    {
        return null;
    }

    public Sprite GetSprite(uint spriteId)
    {
        return null;
    }
}
