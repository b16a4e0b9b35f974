/*
 * Works out which archiver and access manager units a copy-config operation covers, and which role
 * kinds those unit types belong to. Assigning SourceType or DestinationTypes stores the collection
 * and rebuilds RoleTypes from it, so whichever setter runs last decides RoleTypes. GetChildren
 * takes a list of entity GUIDs, groups them by type through the datastore proxy, and flattens them
 * to unit GUIDs. It does this by keeping units as they are and expanding each role into its member
 * entities, recursively.
 */
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Diagnostics.Logging;
using Lantedor.Synergis.Windows.Data.CopyConfig.Providers;

namespace Lantedor.Platform.Windows.Data.CopyConfig.Providers
{
    /// <summary>
    /// Copy config provider for units.
    /// </summary>
    [CopyConfigProvider(EntityType.ArchiverUnit, EntityType.AccessManagerUnit)]
    public class CopyConfigUnitProvider : CopyConfigMultipleDestinationProvider
    {
        public CopyConfigUnitProvider()
            : base(new EntityTypeCollectionData(EntityType.ArchiverUnit, EntityType.AccessManagerUnit))
        {
        }

        /// <summary>
        /// The destination types that this provider allows to paste to.
        /// </summary>
        public override IEntityTypeCollectionData DestinationTypes
        {
            get
            {
                // Each read builds a new EntityTypeCollectionData from the field, so callers never
                // hold the stored object itself.
                return new EntityTypeCollectionData(m_destinationTypes);
            }
            set
            {
                m_destinationTypes = value;
                // Role is added to the assigned object itself, so the caller's collection also
                // gains the Role entry.
                m_destinationTypes.Add(EntityType.Role, new byte[] { });
                // This reads the getter's new collection, which already includes Role.
                GetRoleTypes(DestinationTypes);
            }
        }

        /// <summary>
        /// The entity type this instance of provider can copy from.
        /// </summary>
        public override IEntityTypeCollectionData SourceType
        {
            get
            {
                if (m_sourceTypes == null)
                {
                    return new EntityTypeCollectionData();
                }
                else
                {
                    return new EntityTypeCollectionData(m_sourceTypes);
                }
            }
            set
            {
                m_sourceTypes = value;
                // This rebuilds RoleTypes from the source types and overwrites any list derived
                // from DestinationTypes.
                GetRoleTypes(SourceType);
            }
        }

        /// <summary>
        /// Replaces RoleTypes with at most one role GUID. Archiver is checked first, so a
        /// collection holding both unit types gives only the archiver role; a collection holding
        /// neither leaves the list empty.
        /// </summary>
        private void GetRoleTypes(IEntityTypeCollection entityType)
        {
            RoleTypes = new List<Guid>();

            if (entityType.Contains(EntityType.ArchiverUnit))
            {
                RoleTypes.Add(Define.RoleGuids.Archiver);
            }
            else if (entityType.Contains(EntityType.AccessManagerUnit))
            {
                RoleTypes.Add(Define.RoleGuids.AccessManager);
            }
        }

        protected override IList<Guid> GetChildren(IDatastoreProxy proxy, IList<Guid> entities)
        {

            var entitiesByType = GroupByEntityType(proxy, entities);

            var toReturn = new List<Guid>();

            foreach (var groupedEntity in entitiesByType)
            {
                switch (groupedEntity.Key)
                {
                    case EntityType.Role:
                        {
                            // Members are deduplicated across every role in this group, so a unit
                            // shared by two roles is expanded once here.
                            List<Guid> roleMemberEntitiesGuids = new List<Guid>();

                            foreach (var roleGuid in groupedEntity.Value)
                            {

                                // A GUID that does not resolve to a role gives null and
                                // contributes no members.
                                var boRole = proxy.EntityManager.GetEntity<IBORole>(roleGuid);

                                if (boRole != null)
                                {
                                    foreach (var roleMemberGuid in boRole.Children)
                                    {
                                        if (!roleMemberEntitiesGuids.Contains(roleMemberGuid))
                                        {
                                            roleMemberEntitiesGuids.Add(roleMemberGuid);
                                        }
                                    }
                                }
                            }

                            IList<Guid> unitChildren = null;
                            try
                            {
                                // The recursion expands nested roles, because members that are
                                // themselves roles fall back into the Role case. It ends when a
                                // level contains no roles.
                                unitChildren = GetChildren(proxy, roleMemberEntitiesGuids);
                            }
                            catch (StackOverflowException e)
                            {
                                var logger = GlobalLogManager.CreateInstanceLogger(this);
                                logger?.TraceError(e);
                            }
                            finally
                            {
                                // unitChildren stays null when the recursive call throws, so a
                                // failed expansion adds nothing and the other groups are still
                                // processed.
                                if (unitChildren != null)
                                {
                                    toReturn.AddRange(unitChildren);
                                }
                            }

                            break;
                        }
                    case EntityType.ArchiverUnit:
                    case EntityType.AccessManagerUnit:
                        {
                            // Units are returned as given. A unit listed directly and also reached
                            // through a role appears twice, because toReturn is not deduplicated
                            // across groups.
                            toReturn.AddRange(groupedEntity.Value);
                            break;
                        }
                }
            }

            // Entities of any type other than roles and the two unit types are dropped from the
            // result.
            return toReturn;

        }
    }
}
