using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Archiver.Common
{
    public static class IBoRoleExtensions
    {
        /// <summary>
        /// Gets a list of sorted archiver agents associated with the current media role.
        /// </summary>
        /// <param name="role">The <see cref="IBORole"/> instance.</param>
        /// <returns>The ordered list of archiver agents.</returns>
        public static IReadOnlyCollection<IBOArchiverAgent> GetOrderedArchiverAgents(this IBORole role, IWFEntity entityManager)
        {
            // Agents missing from the entity manager are dropped, and so are agents whose server
            // has no entry in RoleServers, because the inner join discards them.
            return role.Agents
                        .Select(agentId => entityManager.GetEntity<IBOArchiverAgent>(agentId))
                        .Where(agent => agent != null)
                        .Join(role.RoleServers, agent => agent.ServerId, serverInfo => serverInfo.Key, (agent, serverInfo) => new { Agent = agent, serverInfo.Value.Order })
                        .OrderBy(pair => pair.Order)
                        .Select(pair => pair.Agent)
                        .ToList();
        }

        /// <summary>
        /// Gets the primary (first) archiver agent GUID in the current media role.
        /// </summary>
        public static Guid? GetPrimaryArchiverAgentId(this IBORole role, IWFEntity entityManager)
        {
            // Null when no agent survives the lookup and the join with the role servers.
            return role.GetOrderedArchiverAgents(entityManager).FirstOrDefault()?.EntityGuid;
        }
    }
}
