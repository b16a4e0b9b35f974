// Stand-in for the host platform's owners of an entity (the role that masters it, and that role's kind of system).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class EntityOwners
    {
        public EntityOwners(Guid masterRole, ExternalSystemType masterRoleType)
        {
            MasterRole = masterRole;
            MasterRoleType = masterRoleType;
        }

        /// <summary>The role that masters the entity (empty for a local entity).</summary>
        public Guid MasterRole { get; }

        public ExternalSystemType MasterRoleType { get; }
    }
}
