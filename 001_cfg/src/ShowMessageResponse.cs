namespace Customer
{
    /// <summary>
    /// "show_msg": a notice text for the player.
    /// </summary>
    public class ShowMessageResponse
    {
        public string Event;
        public string Data;
    }
}
