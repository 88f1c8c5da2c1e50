namespace Customer
{
    /// <summary>
    /// "open": the chat socket is open; the client logs in next.
    /// </summary>
    public class OpenResponse
    {
        public string Event;
    }
}
