/// <summary>
/// Kinds of graphics ids: ids from 100000 up are sprite animations, lower ids are static pictures.
/// </summary>
public static class GraphicsDefine
{
    public const uint MIN_ANIMATOR_ID = 100000;

    public static bool CheckIsAnimator(uint id)
    {
        return id >= MIN_ANIMATOR_ID;
    }
}
