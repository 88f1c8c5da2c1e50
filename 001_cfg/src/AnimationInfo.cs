/// <summary>
/// One action of a sprite animation: its frames (sprite ids) and their total time in milliseconds.
/// </summary>
public class AnimationInfo
{
    public int frameCount;

    public int duration;

    public uint[] frameSprites = new uint[0];

    public bool IsValid()
    {
        return frameCount > 0 && frameSprites.Length >= frameCount;
    }
}
