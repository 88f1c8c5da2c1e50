using Newtonsoft.Json;

namespace Customer
{
    /// <summary>
    /// "update_status": an agent went on- or offline (1 online).
    /// </summary>
    public class UpdateStatusRequest
    {
        public string Event;
        public UpdateStatusData Data;

        public class UpdateStatusData
        {
            [JsonProperty("user_id")]
            public int UserId;
            public int Status;
        }
    }
}
