using Newtonsoft.Json;

namespace Customer
{
    /// <summary>
    /// "open_session": the chat session with the chosen agent.
    /// </summary>
    public class OpenSessionResponse
    {
        public string Event;
        public OpenSessionData Data;

        public class OpenSessionData
        {
            [JsonProperty("session_info")]
            public SessionInfoData SessionInfo;
        }

        public class SessionInfoData
        {
            public int Id;
        }
    }
}
