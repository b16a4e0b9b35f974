// Stand-in for the host platform's role entity.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBORole : IBOEntity
    {
        /// <summary>The role's own configuration, as XML text.</summary>
        string SpecificXml { get; set; }

        /// <summary>The role's agents (one per server it runs on).</summary>
        IList<Guid> Agents { get; }

        /// <summary>The servers the role runs on, by server Guid, with their failover order.</summary>
        IDictionary<Guid, RoleServerInfo> RoleServers { get; }

        Guid RoleType { get; }

        Guid RoleSubType { get; }
        /// <summary>The id of the role's type (see RoleGuids).</summary>

        /// <summary>The root area the role's entities are placed under.</summary>
        Guid AssociatedRootArea { get; }
        /// <summary>The role's type (a role type Guid).</summary>
        /// <summary>Adds the role's children (all descendants when recursive) to the collection.</summary>
        void GetAllChildren(ICollection<Guid> children, bool recursive);

        bool Disabled { get; }
        /// <summary>The entities of that type the role owns (all descendants when recursive).</summary>
        List<Guid> GetOwnershipEntities(EntityType entityType, bool recursive, bool includeInactive);
        /// <summary>The role's own configuration read through the given deserializer.</summary>
        T GetSpecificDeserializeXml<T>(Func<string, T> deserialize) where T : class;
        bool IsBeingDeleted { get; set; }
        bool ConvertOwnedEntitiesToLocalOnRoleDelete { get; set; }
        /// <summary>The server the role runs on now (empty when none).</summary>
        Guid CurrentServer { get; }
        IList<Guid> GetPartitions();
        /// <summary>Sends the action to the role, which relays it to the action's recipient.</summary>
        void SendAction(Lantedor.Synergis.Routables.Actions.RoutableAction action);
    }
}
