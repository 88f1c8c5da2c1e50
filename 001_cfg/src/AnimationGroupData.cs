using UnityEngine;

/// <summary>
/// The sprite animations of one animation id: an action for each action type and direction, the
/// frame size and pivot, and the sprites. This client holds no animation art, so a group is its
/// blank placeholder: every action in every direction is one blank frame, with no start-run and
/// end-run actions.
/// </summary>
public class AnimationGroupData
{
    /// <summary>
    /// How long an action of the placeholder plays, in milliseconds.
    /// </summary>
    private const int PlaceholderDuration = 100;

    public uint animId;

    public int width = 8;

    public int height = 8;

    public float pivoty;

    private Sprite m_Sprite;

    private readonly AnimationInfo m_Action = new AnimationInfo { frameCount = 1, duration = PlaceholderDuration, frameSprites = new uint[] { 0 } };

    public AnimationGroupData(uint id)
    {
        animId = id;
    }

    public bool IsValid
    {
        get { return true; }
    }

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
        return m_Action;
    }

    public AnimationInfo GetAnimInfo(ActionType actionType, Direction direction)
    {
        return m_Action;
    }

    /// <summary>
    /// The frame's art, a blank placeholder named after the animation (the one frame there is).
    /// </summary>
    public Sprite GetSprite(uint spriteId)
    {
        if (m_Sprite == null)
        {
            m_Sprite = ResourceManager.Instance.LoadAsset("assets/res/art/animation/" + animId + ".png", typeof(Sprite)) as Sprite;
        }
        return m_Sprite;
    }
}
