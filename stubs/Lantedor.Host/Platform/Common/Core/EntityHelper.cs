// Stand-in for the host platform's entity helpers.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Common.Core
{
    public static class EntityHelper
    {
        /// <summary>The name of the entity as shown to the user.</summary>
        public static string GetFullEntityName(IDatastoreProxy proxy, IBOEntity entity) => entity.Name;

        /// <summary>The full name of a device as the device gives it.</summary>
        public static string GetDeviceFullName(IDatastoreProxy proxy, IBODevice device) => device.GetDeviceFullName(proxy);

        /// <summary>The custom entity types that can hold entities of the set's types (and, when recursive, hold those in turn).</summary>
        public static System.Collections.Generic.HashSet<System.Guid> GetParentCustomEntityTypes(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, Lantedor.Synergis.Common.Config.EntityTypeCollectionData entityTypes, bool recursive)
        {
            var result = new System.Collections.Generic.HashSet<System.Guid>();
            var descriptors = workspace?.Proxy?.EntityManager.SystemConfiguration?.ListCustomEntityTypeDescriptors();
            if (descriptors == null)
            {
                return result;
            }
            var children = new System.Collections.Generic.HashSet<System.Guid>(entityTypes.CustomTypes);
            bool added;
            do
            {
                added = false;
                foreach (var descriptor in descriptors)
                {
                    if (!result.Contains(descriptor.Type)
                        && (System.Linq.Enumerable.Any(descriptor.ChildEntityTypesSupported, t => t != Lantedor.Synergis.Common.Enumerations.EntityType.CustomEntity && entityTypes.Contains(t))
                            || System.Linq.Enumerable.Any(descriptor.ChildCustomEntityTypesSupported, c => c.HasValue && children.Contains(c.Value))))
                    {
                        result.Add(descriptor.Type);
                        children.Add(descriptor.Type);
                        added = true;
                    }
                }
            }
            while (recursive && added);
            return result;
        }

        /// <summary>The local time the entity's maintenance mode ends, empty when it has no end.</summary>
        public static string GetEntityMaintenanceEndTime(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, IBOEntity entity)
            => entity?.Maintenance?.EndTime?.ToLocalTime().ToString(System.Globalization.CultureInfo.CurrentCulture) ?? string.Empty;

        /// <summary>The ids of the custom entity types the directory describes.</summary>
        public static System.Collections.Generic.List<System.Guid> GetCustomTypes(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            var descriptors = workspace?.Proxy?.EntityManager.SystemConfiguration?.ListCustomEntityTypeDescriptors();
            return descriptors == null ? new System.Collections.Generic.List<System.Guid>() : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(descriptors, d => d.Type));
        }
    
        /// <summary>The name of the visual option that asks for full entity names.</summary>
        public const string DisplayFullEntityNameKey = "DisplayFullEntityName";

        /// <summary>
        /// The paths of the entity's hierarchical parents: for each parent, its own parents' names
        /// then its name, joined by "/" (the entity's own name is added when includeSelf).
        /// </summary>
        public static System.Threading.Tasks.Task<FullPathResult> DetermineFullPathTitleAsync(IDatastoreProxy proxy, System.Guid entityId, bool includeSelf)
        {
            return System.Threading.Tasks.Task.Run(() =>
            {
                var paths = new System.Collections.Generic.List<string>();
                IBOEntity entity = proxy?.EntityManager.GetEntity<IBOEntity>(entityId);
                if (entity != null)
                {
                    foreach (System.Guid parent in entity.HierarchicalParents ?? new System.Collections.Generic.List<System.Guid>())
                    {
                        string path = PathOf(proxy, parent, new System.Collections.Generic.HashSet<System.Guid> { entityId });
                        paths.Add(includeSelf ? path + "/" + entity.Name : path);
                    }
                    if (paths.Count == 0 && includeSelf)
                    {
                        paths.Add(entity.Name);
                    }
                }
                return new FullPathResult(paths.Count > 0 ? paths[0] : string.Empty, paths);
            });
        }

        private static string PathOf(IDatastoreProxy proxy, System.Guid entityId, System.Collections.Generic.HashSet<System.Guid> seen)
        {
            IBOEntity entity = proxy.EntityManager.GetEntity<IBOEntity>(entityId);
            if (entity == null || !seen.Add(entityId))
            {
                return string.Empty;
            }
            System.Collections.Generic.IList<System.Guid> parents = entity.HierarchicalParents;
            if (parents == null || parents.Count == 0)
            {
                return entity.Name;
            }
            string parentPath = PathOf(proxy, parents[0], seen);
            return string.IsNullOrEmpty(parentPath) ? entity.Name : parentPath + "/" + entity.Name;
        }

        /// <summary>The entity's name, followed on a second line by the end of its maintenance mode when it is in maintenance.</summary>
        public static string GetEntityMaintenanceTooltip(IBOEntity entity, string entityName, Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            if (entity?.Maintenance == null)
            {
                return entityName;
            }
            var endTime = GetEntityMaintenanceEndTime(workspace, entity);
            return string.IsNullOrEmpty(endTime) ? entityName : entityName + System.Environment.NewLine + endTime;
        }
    }
}
