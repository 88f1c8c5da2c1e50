/// <summary>
/// Plain value records for a sound effect entry and a map sprite entry.
/// </summary>
public struct SEInfo
{
    public short id;
    public string fileName;
    public byte volume;
    public byte note;
    public byte loopFlag;
}

public struct MapSpriteInfo
{
    /// <summary>
    /// A C# char is a 16-bit code unit, so each of these takes two bytes.
    /// </summary>
    public char atari_x;
    public char atari_y;
    public ushort hit;
    public short height;
    public uint bmpID;
}
