using System;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The data collection policy and when it was last set. This object must stay XML serializable:
    /// it is stored in the parameters file.
    /// </summary>
    public class CollectionPolicyInformation
    {
        public CollectionPolicy? CollectionPolicy { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
