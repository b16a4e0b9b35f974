using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups all the information for the GetCustomEventIdList callback.
    /// </summary>
    [DataContract]
    public class GetCustomEventIdListArgs : System.EventArgs
    {
        /// <summary>
        /// The agent's guid that triggered that event. 
        /// </summary>
        [DataMember]
        public Guid AgentId { get; set; }

        /// <summary>
        /// List of the custom event description.
        /// Get sent by the Health Monitoring Server.
        /// </summary>
        [DataMember]
        public List<string> EventDescriptionList { get; private set; }

        /// <summary>
        /// Constructs the arguments from a comma separated list of event descriptions.
        /// </summary>
        public GetCustomEventIdListArgs(Guid agentId, String eventDescriptionListFormattedStr)
            : base()
        {
            AgentId = agentId;
            // Commas inside a description arrive encoded as "%2C" and are restored after
            // splitting. Example: "a,b%2Cc" gives ["a", "b,c"]. An empty input yields one empty
            // entry; a null input throws.
            String[] descList = eventDescriptionListFormattedStr.Split(',');
            EventDescriptionList = new List<string>();
            foreach (String i in descList)
            {
                EventDescriptionList.Add(i.Replace("%2C", ","));
            }
        }

    }
}
