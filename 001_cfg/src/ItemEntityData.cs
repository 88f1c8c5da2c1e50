/// <summary>
/// A map item's index, name, animation id, position, facing, category and pile.
/// </summary>
public struct ItemEntityData
{
    public int objindex;
    public string name;
    public uint animationDataID;
    public int x;
    public int y;
    public int dir;
    public CHAROBJ_TYPE category;
    public int pile;
}
