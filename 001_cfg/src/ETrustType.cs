/// <summary>
/// Kinds of bounty (trust) task, Proto_TrustTask.Type: defeat an NPC, hand in a pet, hand in items.
/// </summary>
public enum ETrustType
{
    Npc = 1,
    Pet = 2,
    Item = 3,
}
