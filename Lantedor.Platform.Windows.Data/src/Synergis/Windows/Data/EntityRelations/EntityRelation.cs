using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    using Guids = Common.Guids;

    /// <summary>
    /// Base class to describe relation between Hub entities.
    /// </summary>
    public abstract class EntityRelation
    {
        private readonly List<EntityType> m_supportedTypes = new List<EntityType>();

        /// <summary>
        /// Gets the entity types that can be added as children to this entity type.
        /// </summary>
        public List<EntityType> SupportedTypes => m_supportedTypes;

        /// <summary>
        /// Gets the proxy.
        /// </summary>
        protected IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        protected IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityRelation"/> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        protected EntityRelation(IWorkspace workspace)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
        }

        /// <summary>
        /// Special method that will add children from the partitions but also check for additional article/driver/format in them
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="entities"></param>
        /// <param name="partitions"></param>
        /// <returns></returns>
        public static bool AddChildrenExpanded(IDatastoreProxy proxy, IList<Guid> entities, IList<IBOPartition> partitions)
        {
            // An empty entity list returns false before any query runs, even when partitions are
            // given.
            if (proxy == null || entities.Count < 1)
                return false;

            var result = false;
            var query = new EntityTypeQuery();
            query.QueryTypeData.Add(EntityType.Partition);
            // Loads all partitions into the entity manager before the expansion reads entities
            // through it.
            proxy.EntityManager.ExecuteEntityQuery(query);

            // The expansion also prefetches the given entities; the GUIDs it returns (federated
            // master roles and role root areas) are added to the caller's list itself.
            var extraGuids = PrefetchAndCompleteExpand(proxy, entities);

            extraGuids.ForEach(e =>
            {
                // This changes the caller's list, so it must be writable; the same GUID may appear
                // twice if it was already in the list.
                entities.Add(e);
            });

            foreach (var partition in partitions)
            {
                foreach (var guid in entities)
                {
                    // Uses |= rather than || so every GUID is added to every partition; the result
                    // is true if at least one add reported a change.
                    result |= partition.AddChild(guid);
                }
            }

            return result;
        }

        /// <summary>
        /// Expand list of entity guids to all entities which need to be handled when moving object into partition
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="areaGuids"></param>
        /// <param name="roleGuids"></param>
        public static List<Guid> ExpandChildrenForAdding(IDatastoreProxy proxy, IList<Guid> areaGuids, IList<Guid> roleGuids)
        {
            var result = new List<Guid>();

            if (proxy == null)
                return result;

            var query = new EntityTypeQuery();
            query.QueryTypeData.Add(EntityType.Partition);
            proxy.EntityManager.ExecuteEntityQuery(query);

            // Passing every EntityType value means the expansion is not limited to any type.
            var types = (IEnumerable<EntityType>)Enum.GetValues(typeof(EntityType));
            // The expansion result may be null, and that case is skipped so an empty list is
            // returned instead.
            var additionalAreaGuids = proxy.EntityManager.ExpandHierarchy(areaGuids, new List<Guid>(), types.ToArray());
            if (additionalAreaGuids != null)
                result.AddRange(additionalAreaGuids);

            // Only direct role children are taken here, while the removal path gathers all of a
            // role's children.
            foreach (var guid in roleGuids)
            {
                var role = proxy.EntityManager.GetEntity<IBORole>(guid);
                if (role != null)
                    result.AddRange(role.Children);
            }

            return result;
        }

        /// <summary>
        /// Expand list of entity guids to all entities which need to be removed at the same time (entities might become not part of any other entity)
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="areaGuids"></param>
        /// <param name="roleGuids"></param>
        public static HashSet<Guid> ExpandChildrenForRemoving(IDatastoreProxy proxy, IList<Guid> areaGuids, IList<Guid> roleGuids)
        {
            // A HashSet is used so that areas and roles that share descendants yield each GUID
            // once.
            var result = new HashSet<Guid>();

            if (proxy == null)
                return result;

            var types = (IEnumerable<EntityType>)Enum.GetValues(typeof(EntityType));

            // use expand hierarchy straight away since we will not store anything in the cache for this query and in all situation this logic is executed, it is used afterwards
            if (proxy.EntityManager.ExpandHierarchy(areaGuids, new List<Guid>(), types.ToArray()) != null)
            {
                // The expansion runs a second time here; the first call only serves as the null
                // check.
                result.UnionWith(proxy.EntityManager.ExpandHierarchy(areaGuids, new List<Guid>(), types.ToArray()));
            }

            foreach (var guid in roleGuids)
            {
                var role = proxy.EntityManager.GetEntity<IBORole>(guid);
                if (role != null)
                    role.GetAllChildren(result, true);
            }

            return result;
        }

        /// <summary>
        /// Get the list of partition in which the following entity should belong to (from the hierarchy of object which own them)
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static List<Guid> GetInheritedPartitionMembership(IDatastoreProxy proxy, IBOEntity entity)
        {
            var result = new List<Guid>();

            var parents = new List<Guid>();
            // Entities whose parents cannot be collected give an empty list; a null proxy with a
            // non-null entity that has parents is not guarded.
            if (entity != null && entity.GetAllParents(ref parents, false))
            {
                foreach (var partentGuid in parents)
                {
                    var parent = proxy.EntityManager.GetEntity<IBOEntity>(partentGuid);
                    if (parent != null)
                    {
                        foreach (var paritionMemebrsip in parent.Partitions)
                        {
                            // Keeps the first-seen order of partitions and skips ones inherited
                            // from more than one parent.
                            if (result.Contains(paritionMemebrsip))
                                continue;
                            result.Add(paritionMemebrsip);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a <see cref="EntityRelation"/> object giving the type, the workspace and the current context.
        /// </summary>
        /// <param name="type">The entity type.</param>
        /// <param name="workspace">The workspace.</param>
        /// <returns>An instance of <see cref="EntityRelation"/>.</returns>
        public static EntityRelation GetManager(EntityType type, IWorkspace workspace)
        {
            EntityRelation entityRelation = null;

            // Types with no case, and Role among them, return null; callers such as Prefetch treat
            // that as nothing to do.
            switch (type)
            {
                case EntityType.AccessPoint:
                    entityRelation = new AccessPointHierarchicalRelation(workspace);
                    break;
                case EntityType.Area:
                    entityRelation = new AreaHierarchicalRelation(workspace);
                    break;
                case EntityType.Cardholder:
                    entityRelation = new CardholderHierarchicalRelation(workspace);
                    break;
                case EntityType.CardholderGroup:
                    entityRelation = new CardholderGroupHierarchicalRelation(workspace);
                    break;
                case EntityType.Device:
                    entityRelation = new DeviceHierarchicalRelation(workspace);
                    break;
                case EntityType.Door:
                    entityRelation = new DoorHierarchicalRelation(workspace);
                    break;
                case EntityType.SafetyGroup:
                    // SafetyGroup and SecurityGroup share the same relation type.
                    entityRelation = new AccessPointGroupHierarchicalRelation(workspace);
                    break;
                case EntityType.IntrusionArea:
                    entityRelation = new IntrusionAreaHierarchicalRelation(workspace);
                    break;
                case EntityType.LprUnit:
                    entityRelation = new LprUnitHierarchicalRelation(workspace);
                    break;
                case EntityType.Network:
                    entityRelation = new NetworkHierarchicalRelation(workspace);
                    break;
                case EntityType.Partition:
                    entityRelation = new PartitionHierarchicalRelation(workspace);
                    break;
                case EntityType.SystemConfiguration:
                    entityRelation = new SystemConfigurationHierarchicalRelation(workspace);
                    break;
                case EntityType.UserGroup:
                    entityRelation = new UserGroupHierarchicalRelation(workspace);
                    break;
                case EntityType.SecurityGroup:
                    entityRelation = new AccessPointGroupHierarchicalRelation(workspace);
                    break;
                case EntityType.ParkingZone:
                    entityRelation = new ParkingZoneHierarchicalRelation(workspace);
                    break;
                case EntityType.NamedFolder:
                    entityRelation = new FolderHierarchicalRelation(workspace);
                    break;
                case EntityType.CustomEntity:
                    entityRelation = new CustomEntityHierarchicalRelation(workspace);
                    break;
            }

            return entityRelation;
        }

        /// <summary>
        /// Special method that will remove children from the partitions but also check for additional article/driver/format in them
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="entities"></param>
        /// <param name="partitions"></param>
        /// <returns></returns>
        public static bool RemoveChildrenExpanded(IDatastoreProxy proxy, HashSet<Guid> entities, IList<IBOPartition> partitions)
        {
            // Unlike the add path, an empty set is not rejected early, and partitions are not
            // preloaded first.
            if (proxy == null)
                return false;

            var result = false;

            var extraGuids = PrefetchAndCompleteExpand(proxy, entities);
            extraGuids.ForEach(e =>
            {
                // Adds to the caller's set, so extra GUIDs are deduplicated and also remain
                // visible to the caller afterwards.
                entities.Add(e);
            });

            foreach (var partition in partitions)
            {
                foreach (var guid in entities)
                {
                    // Every GUID is removed from every partition; true means at least one removal
                    // reported a change.
                    result |= partition.RemoveChild(guid);
                }
            }

            return result;
        }

        /// <summary>
        /// Same as less genericized AddChild, specifying null
        /// as the specific partition.
        /// </summary>
        public bool AddChild(IBOEntity parent, IBOEntity child)
        {
            return AddChild(parent, child, null);
        }

        /// <summary>
        /// Same as less genericized AddChild, processing the children.
        /// </summary>
        public virtual bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            return AddChild(parent, child, specificPartition, true);
        }

        /// <summary>
        /// Add a child to a parent
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="specificPartition"></param>
        /// <param name="processChildren"></param>
        public virtual bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition, bool processChildren)
        {
            // The base relation supports no children; derived relations override this or the
            // shorter overloads.
            return false;
        }

        /// <summary>
        /// Fills a prefetch entity query and every children should be added into it using the query.FillQuery method. This method should only be called once the Supports function has been called. This method shouldn't execute the prefetch query to allow multiple process.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="child"></param>
        /// <param name="parent"></param>
        /// <param name="queryId"></param>
        public virtual void FillPrefetchQuery(EntityGuidQuery query, IBOEntity child, IBOEntity parent, int queryId)
        {
        }

        /// <summary>
        /// Prefetched all entities contained in the children list and do a recursion loop on their children/dependencies until no objects were retrieved
        /// </summary>
        /// <param name="children"></param>
        /// <param name="parent"></param>
        /// <param name="workspace"></param>
        public static void Prefetch(IEnumerable<IBOEntity> children, IBOEntity parent, IWorkspace workspace)
        {
            if (children == null || parent == null || workspace == null || workspace.Proxy == null)
                return;

            var relation = GetManager(parent.Type, workspace);
            if (relation == null)
                return;

            // The prefetch id tells FillPrefetchQuery which round it is in, so a relation can ask
            // for deeper dependencies each round.
            int prefetchId = 0;
            while (true)
            {
                var eq = new EntityGuidQuery();
                foreach (var child in children)
                {
                    relation.FillPrefetchQuery(eq, child, parent, prefetchId);
                }
                // The loop ends only when a round adds no query, so a relation that keeps adding
                // queries never lets it finish.
                if (eq.QueryData.Count <= 0)
                    break;
                workspace.Proxy.EntityManager.ExecuteEntityQuery(eq);
                prefetchId++;
            }
        }

        /// <summary>
        /// Same as less genericized RemoveChild, specifying
        /// null as the new parent and null as the specific partition
        /// </summary>
        public bool RemoveChild(IBOEntity parent, IBOEntity child)
        {
            return RemoveChild(parent, child, null);
        }

        /// <summary>
        /// Same as less genericized RemoveChild, specifying
        /// null as the specific partition.
        /// </summary>
        public bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent)
        {
            return RemoveChild(parent, child, newParent, null, null);
        }

        /// <summary>
        /// Remove a child from the dictionary
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="newParent"></param>
        /// <param name="specificPartition"></param>
        /// <param name="newSpecificPartition"></param>
        public virtual bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
        {
            return RemoveChild(parent, child, newParent, specificPartition, newSpecificPartition, true);
        }

        /// <summary>
        /// Remove a child from the dictionary
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="newParent"></param>
        /// <param name="specificPartition"></param>
        /// <param name="newSpecificPartition"></param>
        /// <param name="processChildren"></param>
        public virtual bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition, bool processChildren)
        {
            // The base relation removes nothing; derived relations override this.
            return false;
        }

        /// <summary>
        /// Same as less genericized SupportsAdd, specifying
        /// null as the source parent and specific partition.
        /// </summary>
        public bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent = null, Guid? specificPartition = null)
        {
            return SupportsAdd(parent, child, sourceParent, specificPartition, out var _);
        }

        /// <summary>
        /// Test if this entity support adding a entity to his children list
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="sourceParent"></param>
        /// <param name="specificPartition"></param>
        /// <param name="insufficientPrivilege"></param>
        /// <returns></returns>
        public virtual bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege)
        {
            insufficientPrivilege = false;

            if (parent == null || child == null) return false;

            // Those entities were created from the member manager
            bool mayBeSynchronised = child.Type == EntityType.Cardholder || child.Type == EntityType.Badge;

            // Shared device can't be added to other entity
            if (!mayBeSynchronised)
            {
                if (parent.Shared || child.Shared)
                    return false;
            }

            // Shared partition can't be added in other entity
            if (child.Shared && child.Type == EntityType.Partition)
                return false;

            // Checked before the synchronised branch, so synchronised parents also need
            // Administrate rights on both entities.
            if (!HasAccess(parent, child)) return false;

            // Entities were created from the Member Manager
            if (parent.Synchronised)
            {
                bool legalPluginBasedAddition = false;
                bool legalWithDatabaseChiefLicense = false;

                // Those entities can be added to the other entity
                if (!child.Synchronised
                    && GlobalTypes.HierarchichalEntityTypes.Contains(child.Type)
                    && parent.IsOwnedByPlugin
                    )
                    legalPluginBasedAddition = true;

                if (!child.Synchronised
                    && parent.Type == EntityType.Door
                    && child.Type == EntityType.Camera)
                    legalPluginBasedAddition = true;

                if (!child.Synchronised
                    && child.Type == EntityType.Badge)
                    legalWithDatabaseChiefLicense = true;

                return legalPluginBasedAddition || legalWithDatabaseChiefLicense;
            }

            // Only reached for parents that are not synchronised.
            if (!SupportedTypes.Contains(child.Type)) return false;
            // The system partition never accepts children through this relation.
            if (parent.EntityGuid == Guids.SystemPartition) return false;

            return true;
        }

        /// <summary>
        /// Validate if the user can perform an action on these two entity
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <returns></returns>
        protected virtual bool HasAccess(IBOEntity parent, IBOEntity child)
        {
            // Both parent and child need Administrate access for the logged-on user; a null Proxy
            // throws here.
            return Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Administrate, parent.EntityGuid) &&
                Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Administrate, child.EntityGuid);
        }

        /// <summary>
        /// Same function as supportsAdd but the parent and the child cant be the same (child==parent)
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="specificParentPartition"></param>
        public virtual bool SupportsCopy(IBOEntity parent, IBOEntity child, Guid specificParentPartition)
        {
            bool insufficientPrivilege = false;
            return SupportsCopy(parent, child, specificParentPartition, out insufficientPrivilege);
        }

        /// <summary>
        /// Same function as supportsAdd but the parent and the child cant be the same (child==parent)
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="specificParentPartition"></param>
        /// <param name="insufficientPrivilege"></param>
        public virtual bool SupportsCopy(IBOEntity parent, IBOEntity child, Guid specificParentPartition, out bool insufficientPrivilege)
        {
            insufficientPrivilege = false;

            if (child == null) return false;

            // When a target partition is given, the copy follows the plain add rules with no extra
            // checks.
            if (specificParentPartition != Guid.Empty)
                return SupportsAdd(parent, child, null, specificParentPartition, out insufficientPrivilege);

            // For children under the system configuration, only an unsynchronised camera copied
            // onto a door passes on to the add rules; parent is not null-checked here.
            if (child.HierarchicalParents.Contains(Guids.SystemConfiguration))
            {
                if (child.Synchronised || parent.Type != EntityType.Door || child.Type != EntityType.Camera)
                    return false;
            }

            return SupportsAdd(parent, child, null, specificParentPartition, out insufficientPrivilege);
        }

        /// <summary>
        /// Test if a entity can be removed from the children hierarchy list
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public virtual bool SupportsRemove(IBOEntity parent, IBOEntity child)
        {
            if (parent == null || child == null) return false;

            // Badges are exempt, so they can be removed from synchronised parents if the other
            // checks pass.
            if (parent.Synchronised && child.Type != EntityType.Badge)
            {
                // && binds tighter than ||: an unsynchronised camera is rejected only if its
                // parent's master role type is not VideoMagix and the parent is not a door.
                if (child.Synchronised || child.Type != EntityType.Camera || parent.Owners.MasterRoleType != ExternalSystemType.VideoMagix && parent.Type != EntityType.Door)
                    return false;
            }

            if (parent.EntityGuid == Guids.SystemPartition) return false;

            if (!HasAccess(parent, child)) return false;

            return true;
        }

        #region Private methods

        /// <summary>
        /// Runs three query rounds in order, since each round reads entities the previous round
        /// loaded; the GUIDs it returns are role master roles and role root areas to add to the
        /// partitions.
        /// </summary>
        protected static IList<Guid> PrefetchAndCompleteExpand(IDatastoreProxy proxy, IEnumerable<Guid> entities)
        {
            var eq = new EntityGuidQuery();
            foreach (var guid in entities)
            {
                // Unknown GUIDs are skipped and add no query.
                var entity = proxy.EntityManager.GetEntity<IBOEntity>(guid);
                if (entity != null)
                {
                    // Access the children and hierarchical parent list in one go
                    eq.AddQuery(guid, entity.Type, ValidFlags.HierarchicalParents | ValidFlags.Parents | ValidFlags.Children | ValidFlags.Articles);
                    if (entity.Type == EntityType.Area)
                    {
                        eq.AddQuery(guid, EntityType.Area, ValidFlags.AreaProperties);
                    }
                    else if (entity.Type == EntityType.Role)
                    {
                        eq.AddQuery(guid, EntityType.Role, ValidFlags.RoleProperties);
                    }
                }
            }
            // Must run before the next loop so that roles found through GetEntity have
            // AssociatedRootArea loaded.
            proxy.EntityManager.ExecuteEntityQuery(eq);

            // fetch area for role
            eq = new EntityGuidQuery();
            foreach (var guid in entities)
            {
                var role = proxy.EntityManager.GetEntity<IBORole>(guid);
                if (role != null)
                {
                    var area = role.AssociatedRootArea;
                    // An empty root area GUID means the role has no area to fetch.
                    if (area != Guid.Empty)
                    {
                        eq.AddQuery(area, EntityType.Area, ValidFlags.AssociatedRole | ValidFlags.Type | ValidFlags.Children);
                    }
                }
            }
            if (eq.QueryData.Count > 0)
            {
                // Skipped when no role has a root area, so no empty query is sent.
                proxy.EntityManager.ExecuteEntityQuery(eq);
            }

            // fetch access point in area
            eq = new EntityGuidQuery();
            var rootPartitionToProcess = new List<Guid>();
            foreach (var guid in entities)
            {
                var entity = proxy.EntityManager.GetEntity<IBOEntity>(guid);

                // for beware to add access point group and not security group (since AreaPointGroup is a Access Point Interface too)
                if (entity is IBOAccessPointGroup areaPointGroup)
                {
                    // Only areas, not every access point group, may add a federated directory's
                    // master role.
                    if (entity is IBOArea area)
                    {
                        if (area.IsFederatedDirectory)
                        {
                            var masterRoleGuid = area.Owners.MasterRole;
                            rootPartitionToProcess.Add(masterRoleGuid);
                            eq.AddQuery(masterRoleGuid, EntityType.Role, ValidFlags.AssociatedRootArea);
                        }
                    }

                    foreach (var child in areaPointGroup.Children)
                    {
                        // Each child is queried as an access point with parents and children,
                        // whatever its real type.
                        eq.AddQuery(child, EntityType.AccessPoint, ValidFlags.Type | ValidFlags.Children | ValidFlags.Parents);
                    }
                }
                else if (entity is IBORole role)
                {
                    var assocAreadGuid = role.AssociatedRootArea;
                    if (assocAreadGuid != Guid.Empty)
                    {
                        rootPartitionToProcess.Add(assocAreadGuid);
                        var fullArea = proxy.EntityManager.GetEntity<IBOArea>(assocAreadGuid);
                        if (fullArea != null)
                        {
                            foreach (var child in fullArea.Children)
                            {
                                eq.AddQuery(child, EntityType.AccessPoint, ValidFlags.Type | ValidFlags.Children | ValidFlags.Parents);
                            }
                        }
                    }
                }
            }

            // Unlike the round above, this runs even when no query was added.
            proxy.EntityManager.ExecuteEntityQuery(eq);

            return rootPartitionToProcess;
        }

        #endregion Private methods
    }
}
