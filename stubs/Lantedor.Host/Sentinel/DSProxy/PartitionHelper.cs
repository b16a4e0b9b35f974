// Stand-in for the host's partition rules: a shared partition holds only entities the directory can federate
// (anything but users, user groups, roles, servers and partitions themselves, which stay local).
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DSProxy
{
    public static class PartitionHelper
    {
        public static bool SupportsSharedPartition(IDatastoreProxy proxy, IBOEntity entity)
        {
            switch (entity.Type)
            {
                case EntityType.User:
                case EntityType.UserGroup:
                case EntityType.Role:
                case EntityType.Server:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>The entity loaded through the proxy; an empty id gives false.</summary>
        public static bool SupportsSharedPartition(IDatastoreProxy proxy, System.Guid? entity)
        {
            var boEntity = entity.HasValue ? proxy?.EntityManager.GetEntity<IBOEntity>(entity.Value) : null;
            return boEntity != null && SupportsSharedPartition(proxy, boEntity);
        }

        /// <summary>The child partitions of a partition that the user or workstation may reach (all of them without one).</summary>
        public static System.Collections.Generic.List<System.Guid> GetChildPartitions(IDatastoreProxy proxy, IBOEntity partition, IBOPrivilegedEntity privilegedEntity)
        {
            var result = new System.Collections.Generic.List<System.Guid>();
            if (!(partition is IBOPartition boPartition))
            {
                return result;
            }
            foreach (var child in boPartition.ChildPartitions)
            {
                var childPartition = proxy.EntityManager.GetEntity<IBOPartition>(child);
                if (childPartition == null)
                {
                    continue;
                }
                if (privilegedEntity == null
                    || (privilegedEntity.Type == EntityType.Workstation || privilegedEntity.Type == EntityType.BOWorkstation
                        ? childPartition.GetPartitionInfoForWorkstation(privilegedEntity.EntityGuid)
                        : childPartition.GetPartitionInfoForUser(privilegedEntity.EntityGuid)).HasAccess)
                {
                    result.Add(child);
                }
            }
            return result;
        }

        /// <summary>The entities that belong to no partition or to at least one of the accessible partitions.</summary>
        public static System.Collections.Generic.List<System.Guid> FilterAccessibleEntities(IDatastoreProxy proxy, IBOUser user, System.Collections.Generic.IEnumerable<System.Guid> entities, System.Collections.Generic.IEnumerable<System.Guid> accessiblePartitions)
        {
            var accessible = new System.Collections.Generic.HashSet<System.Guid>(accessiblePartitions ?? System.Linq.Enumerable.Empty<System.Guid>());
            var result = new System.Collections.Generic.List<System.Guid>();
            foreach (var guid in entities)
            {
                var partitions = proxy?.EntityManager.GetEntity<IBOEntity>(guid)?.Partitions;
                if (partitions == null || partitions.Count == 0 || System.Linq.Enumerable.Any(partitions, accessible.Contains))
                {
                    result.Add(guid);
                }
            }
            return result;
        }
    }
}
