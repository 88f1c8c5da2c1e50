using System.Collections.Generic;
using Newtonsoft.Json;

namespace Customer
{
    /// <summary>
    /// A page of session history: the page number, whether an older page follows and the messages
    /// grouped by date.
    /// </summary>
    public class SessionData
    {
        public PageData Data;
        [JsonProperty("next_page")]
        public bool NextPage;
        public List<MessageGroup> Message;

        public class PageData
        {
            public int Page;
        }
    }
}
