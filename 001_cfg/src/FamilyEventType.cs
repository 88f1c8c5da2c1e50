/// <summary>
/// Family event kinds with explicit values, Normal being zero.
/// </summary>
public enum FamilyEventType
{
    Normal = 0,
    Trial = 1,
    RedPacket = 2,
    RedPacket_Get = 3,
    RedPacket_Over = 4,
    Brawl = 5,
}
