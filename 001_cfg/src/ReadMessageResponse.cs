using Newtonsoft.Json;

namespace Customer
{
    /// <summary>
    /// "read_message": the agent read the messages sent to it.
    /// </summary>
    public class ReadMessageResponse
    {
        public string Event;
        public ReadMessageData Data;

        public class ReadMessageData
        {
            [JsonProperty("to_id")]
            public int ToId;
        }
    }
}
