// Stand-in for the host's owners of an entity: the role that masters it (and that role's kind of system) and the
// application that masters it.
using System;
using Lantedor.Synergis.Common.Enumerations;
using System.Collections.Generic;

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

        /// <summary>The owning roles (the master role when there is one).</summary>
        public List<Guid> Roles => MasterRole == Guid.Empty ? new List<Guid>() : new List<Guid> { MasterRole };

        /// <summary>The owning applications (the master application when there is one).</summary>
        public List<Guid> Applications => MasterApplication == Guid.Empty ? new List<Guid>() : new List<Guid> { MasterApplication };

        public bool HasOwnerOfType(ExternalSystemType type) => MasterRole != Guid.Empty && MasterRoleType == type;

        /// <summary>How many roles and applications own the entity.</summary>
        public int Count => Roles.Count + Applications.Count;
    }
}
