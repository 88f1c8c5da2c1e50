/// <summary>
/// The kind of an NPC marked on a map.
/// </summary>
public enum MapNpcType
{
    None,
}
