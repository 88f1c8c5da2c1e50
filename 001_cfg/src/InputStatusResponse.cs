using Newtonsoft.Json;

namespace Customer
{
    /// <summary>
    /// "input_status": an agent starts or ends ("end") typing.
    /// </summary>
    public class InputStatusResponse
    {
        public string Event;
        public InputStatusData Data;

        public class InputStatusData
        {
            [JsonProperty("form_id")]
            public int FormId;
            public string Status;
        }
    }
}
