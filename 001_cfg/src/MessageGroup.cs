using System.Collections.Generic;
using Newtonsoft.Json;

namespace Customer
{
    /// <summary>
    /// The history messages of one date.
    /// </summary>
    public class MessageGroup
    {
        public string DateTime;
        public List<HistoryMessage> Data;

        public class HistoryMessage
        {
            [JsonProperty("message")]
            public object MessageContent;
            public string Type;
            /// <summary>
            /// "me" for the player's own messages.
            /// </summary>
            public string Sender;
            [JsonProperty("sender_id")]
            public int SenderId;
            [JsonProperty("recipient_id")]
            public int RecipientId;
            [JsonProperty("create_time")]
            public long CreateTime;
            /// <summary>
            /// 1 once read.
            /// </summary>
            public int Status;
        }
    }
}
