namespace Customer
{
    /// <summary>
    /// "login_success": the chat user id of this player.
    /// </summary>
    public class LoginResponse
    {
        public string Event;
        public LoginData Data;

        public class LoginData
        {
            public int Id;
        }
    }
}
