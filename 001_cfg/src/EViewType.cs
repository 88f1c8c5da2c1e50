/// <summary>
/// View kinds; NpcBase is the repel group of the NPC store (every screen region).
/// </summary>
public enum EViewType
{
    NpcBase = EUIRepelGroup.ALL,
}
