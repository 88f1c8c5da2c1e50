/// <summary>
/// The reply button last chosen in an NPC window: the button value the server sent, None for a
/// text reply.
/// </summary>
public enum WindowButtonType
{
    None = 0,
}
