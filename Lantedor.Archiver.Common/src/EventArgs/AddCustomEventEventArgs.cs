using System;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups all the information for the AddCustomEvent callback.
    /// </summary>
    [DataContract]
    public class AddCustomEventEventArgs : System.EventArgs
    {
        /// <summary>
        /// The agent's guid that triggered that event. 
        /// </summary>
        [DataMember]
        public Guid AgentId { get; set; }

        /// <summary>
        /// The description of the custom event.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Constructs the arguments from the agent id and the event description.
        /// </summary>
        public AddCustomEventEventArgs(Guid agentId, String eventDescription)
            : base()
        {
            // The description is stored as given; no trimming or null check is applied.
            AgentId = agentId;
            Description = eventDescription;
        }
    }
}
