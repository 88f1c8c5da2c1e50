using System.Collections.Generic;

namespace Customer
{
    /// <summary>
    /// "kbs_list": the agents the player can talk to.
    /// </summary>
    public class KbsListResponse
    {
        public string Event;
        public List<KbsData> Data;
    }
}
