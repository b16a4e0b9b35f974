/*
 * Groups the role, agent and server identifiers into one serializable object, which
 * IAgentFactory.CreateAgent takes as its input.
 */
using System.Runtime.Serialization;

namespace Lantedor.Playback.Interfaces
{
    [DataContract]
    public class AgentConfiguration
    {
        [DataMember]
        public GuidId<RoleId> RoleId { get; set; }

        [DataMember]
        public GuidId<AgentId> AgentId { get; set; }

        [DataMember]
        public GuidId<ServerId> ServerId { get; set; }

        public AgentConfiguration(GuidId<RoleId> roleId, GuidId<AgentId> agentId, GuidId<ServerId> serverId)
        {
            RoleId = roleId;
            AgentId = agentId;
            ServerId = serverId;
        }

        /// <summary>
        /// Prints the class name and then one CRLF-separated line per identifier, in agent, server,
        /// role order rather than declaration order.
        /// </summary>
        public override string ToString() =>
            nameof(AgentConfiguration) +
            $"\r\n{nameof(AgentId)}: {AgentId}" +
            $"\r\n{nameof(ServerId)}: {ServerId}" +
            $"\r\n{nameof(RoleId)}: {RoleId}";
    }
}
