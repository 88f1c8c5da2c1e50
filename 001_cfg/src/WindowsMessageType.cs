/// <summary>
/// Kind of a server window, which decides the panel that shows it.
/// </summary>
public enum WindowsMessageType
{
    /// <summary>Text with reply buttons (UI_WindowsMessage).</summary>
    Message = 0,
    /// <summary>Long text with one confirm button (UI_WIDEMESSAGE).</summary>
    WideMessage = 1,
    /// <summary>The healer's list of injured party members (UI_INJURY).</summary>
    Injury = 2,
    /// <summary>An NPC shop; Extensions holds its Proto_Shop (NPCStorePanel).</summary>
    Shop = 3,
    /// <summary>The talk is over: the open NPC windows close.</summary>
    Close = 4,
}
