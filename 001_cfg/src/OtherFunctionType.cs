/// <summary>
/// Events of BountyOfferedManager: the bounty board reply (Proto_SC_Trust) and the dungeon entry
/// reply (Proto_SC_DungeonEnter).
/// </summary>
public enum OtherFunctionType
{
    BountyOffered,
    DungeonEnter,
}
