namespace Customer
{
    /// <summary>
    /// "load_session": one page of the session history.
    /// </summary>
    public class LoadSessionResponse
    {
        public string Event;
        public SessionData Data;
    }
}
