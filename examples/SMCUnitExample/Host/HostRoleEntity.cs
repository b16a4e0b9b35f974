// The access manager role as the example host's directory holds it: the role (its Guid the host's own) running on one
// server, this machine.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace SMCUnitExample.Host
{
    public sealed class HostRoleEntity : HostEntity, IBORole
    {
        /// <summary>
        /// The roleGuid argument becomes this entity's own Guid through the base constructor, so a
        /// caller can give the role a known id. The server argument is used twice, as the only key
        /// of RoleServers and as CurrentServer, so the two always agree after construction.
        /// </summary>
        public HostRoleEntity(Guid roleGuid, string name, Guid server)
            : base(EntityType.Role, name, roleGuid)
        {
            // RoleServers starts with exactly one entry, keyed by the given server; a second
            // server appears only if a caller adds it to this dictionary.
            RoleServers = new Dictionary<Guid, RoleServerInfo> { [server] = new RoleServerInfo(0) };
            CurrentServer = server;
            // Agents starts empty and has no setter, so callers add agents to this same list
            // instance.
            Agents = new List<Guid>();
        }

        /// <summary>
        /// SpecificXml starts as an empty string, not null, so readers can use it without a null
        /// check until someone assigns it.
        /// </summary>
        public string SpecificXml { get; set; } = string.Empty;
        public IList<Guid> Agents { get; }
        public IDictionary<Guid, RoleServerInfo> RoleServers { get; }
        /// <summary>
        /// RoleType, RoleSubType and AssociatedRootArea are fixed at Guid.Empty whatever the
        /// constructor was given.
        /// </summary>
        public Guid RoleType => Guid.Empty;
        public Guid RoleSubType => Guid.Empty;
        public Guid AssociatedRootArea => Guid.Empty;
        public Guid CurrentServer { get; }

        /// <summary>
        /// Copies the direct Children into the caller's collection without clearing it first. The
        /// recursive flag is ignored, so only one level is ever returned, and Guids the caller
        /// already held stay alongside the new ones.
        /// </summary>
        public void GetAllChildren(ICollection<Guid> children, bool recursive)
        {
            foreach (var child in Children)
                children.Add(child);
        }
        /// <summary>
        /// These explicit IBORole members are reached only through the interface, and every one of
        /// them throws NotSupportedException.
        /// </summary>
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBORole.ConvertOwnedEntitiesToLocalOnRoleDelete { get => throw new System.NotSupportedException(); set => throw new System.NotSupportedException(); }
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBORole.Disabled => throw new System.NotSupportedException();
        List<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBORole.GetOwnershipEntities(EntityType entityType, bool recursive, bool includeInactive) => throw new System.NotSupportedException();
        IList<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBORole.GetPartitions() => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBORole.IsBeingDeleted { get => throw new System.NotSupportedException(); set => throw new System.NotSupportedException(); }
        T Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBORole.GetSpecificDeserializeXml<T>(System.Func<string, T> deserialize) => throw new System.NotSupportedException();
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBORole.SendAction(Lantedor.Synergis.Routables.Actions.RoutableAction action) => throw new System.NotSupportedException();
    }
}
