// Stand-in for the host's owners of an entity: the role that masters it (and that role's kind of system) and the
// application that masters it.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class EntityOwners
    {
        public EntityOwners(Guid masterRole, ExternalSystemType masterRoleType, Guid masterApplication)
        {
            MasterRole = masterRole;
            MasterRoleType = masterRoleType;
            MasterApplication = masterApplication;
        }

        public Guid MasterRole { get; }
        public ExternalSystemType MasterRoleType { get; }
        public Guid MasterApplication { get; }
    }
}
