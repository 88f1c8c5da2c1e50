/*
 * Newtonsoft.Json deserializes an agent's chat message into this shape: the event name, then data
 * whose message_data holds the sender, recipient, body, kind and creation time.
 */
using Newtonsoft.Json;

namespace Customer
{
    /// <summary>
    /// "new_message": a message from an agent ("default" text or "image").
    /// </summary>
    public class NewMessageResponse
    {
        /// <summary>
        /// Fields without JsonProperty are matched to JSON keys by name, ignoring case.
        /// </summary>
        public string Event;
        public NewMessageData Data;

        public class NewMessageData
        {
            [JsonProperty("message_data")]
            public MessageInfo MessageData;
        }

        public class MessageInfo
        {
            [JsonProperty("sender_id")]
            public int SenderId;
            [JsonProperty("recipient_id")]
            public int RecipientId;
            public string Message;
            public string Type;
            [JsonProperty("create_time")]
            public long CreateTime;
        }
    }
}
