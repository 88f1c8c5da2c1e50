/// <summary>
/// Events of StallManager (its OnEvent) to the open stall panels.
/// </summary>
public enum STALLTYPE
{
    /// <summary>
    /// Another player's stall; the argument is the Proto_SC_Street.
    /// </summary>
    CHECK_OTHER_STALL,
    /// <summary>
    /// A page of the own stall log; the argument is the page.
    /// </summary>
    STALL_LOG,
    /// <summary>
    /// A page of the full log; the argument is the page.
    /// </summary>
    STALL_ALL_LOG,
    /// <summary>
    /// The own stall; the argument is the Proto_SC_Street.
    /// </summary>
    MANAGE_STALL,
    /// <summary>
    /// The stall market; the argument is the Proto_SC_Auction.
    /// </summary>
    STALL_MARKET,
}
