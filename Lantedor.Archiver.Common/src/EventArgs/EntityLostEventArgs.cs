using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups all the information for the EntityLost callback.
    /// This class contains all the entities that are lost by the agent.
    /// </summary>
    [DataContract]
    public class EntityLostEventArgs : System.EventArgs
    {
        /// <summary>
        /// The agent's guid that triggered that event. 
        /// </summary>
        [DataMember]
        public Guid AgentId { get; set; }

        /// <summary>
        /// The list of entities that are lost by the <c>AgentId</c>.
        /// <para>The entity Id can refer to an Archiver, an IOUnit, an IVSAlarm, a VideoEncoder or a VideoDevice.</para>
        /// <para>An archiver can loose some or all the entities listed above.</para>
        /// </summary>
        [DataMember]
        public List<Guid> EntitiesId { get; set; }
    }
}
