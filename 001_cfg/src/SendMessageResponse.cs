using Newtonsoft.Json;

namespace Customer
{
    /// <summary>
    /// "send_message": the echo of a message this client sent, with its server time.
    /// </summary>
    public class SendMessageResponse
    {
        public string Event;
        public SendMessageData Data;

        public class SendMessageData
        {
            [JsonProperty("message_id")]
            public string MessageId;
            [JsonProperty("create_time")]
            public long CreateTime;
        }
    }
}
