namespace Customer
{
    /// <summary>
    /// A customer-service agent: id, name, profile line and status (1 online).
    /// </summary>
    public class KbsData
    {
        public int Id;
        public string Nickname;
        public string Bio;
        public int Status;
    }
}
