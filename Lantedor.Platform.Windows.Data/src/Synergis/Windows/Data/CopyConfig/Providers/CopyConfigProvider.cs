/*
 * Base copy-configuration provider that works out which entities a configuration may be copied to.
 * ExpandDestination runs a query for the inclusion IDs through the proxy's entity manager, merges
 * exclusions, and has the entity manager expand the hierarchy filtered by DestinationTypes.
 * Subclasses override the virtual members.
 */
using System.Collections.Generic;
using System.Linq;
using Enum = System.Enum;
using DependencyObject = System.Windows.DependencyObject;

namespace Lantedor.Synergis.Windows.Data.CopyConfig.Providers
{
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.CopyConfig;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.Pages;

    [CopyConfigProvider(EntityType.Entity,
                        EntityType.Door,
                        EntityType.Camera,
                        EntityType.Input,
                        EntityType.Output,
                        EntityType.UnlockSchedule,
                        EntityType.LockSchedule,
                        EntityType.Credential,
                        EntityType.Elevator,
                        EntityType.Group,
                        EntityType.ElevatorGroup,
                        EntityType.Alarm)]
    public class CopyConfigProvider : DependencyObject, ICopyConfigProvider
    {
        public virtual List<System.Guid> RoleTypes { get; set; }
        public virtual bool AllowsSynchronizedEntities { get { return false; } }
        public IEnumerable<System.Guid> DestinationExcludeEntities { get; set; }
        public virtual IEntityTypeCollectionData DestinationTypes { get; set; }
        protected IEntityTypeCollectionData m_destinationTypes;
        public IEnumerable<System.Guid> SourceExcludeEntities { get; set; }

        public virtual IEntityTypeCollectionData SourceType
        {
            get
            {
                // Each read builds a new EntityTypeCollectionData from the stored value, or an
                // empty one when none is set, so the getter never returns null.
                return (m_sourceTypes != null) ? new EntityTypeCollectionData(m_sourceTypes) : new EntityTypeCollectionData();
            }

            set
            {
                m_sourceTypes = value;
            }
        }

        protected IEntityTypeCollectionData m_sourceTypes;
        public IEnumerable<byte> SourceSubType { get; protected set; }
        public IEnumerable<byte> DestinationSubType { get; protected set; }

        public CopyConfigProvider()
        {
        }

        /// <summary>
        /// Both subtype lists get their own List from the same array, so they start equal but are
        /// separate objects; a null array gives two empty lists, while the parameterless
        /// constructor leaves both null.
        /// </summary>
        public CopyConfigProvider(params byte[] subtypes)
        {
            SourceSubType = subtypes != null ? new List<byte>(subtypes) : new List<byte>();
            DestinationSubType = subtypes != null ? new List<byte>(subtypes) : new List<byte>();
        }

        public virtual List<System.Guid> ExpandDestination(IDatastoreProxy proxy, IList<System.Guid> inclusion, IList<System.Guid> exclusion)
        {
            // Without a proxy or entity manager the method returns null, not an empty list.
            if (proxy != null && proxy.EntityManager != null)
            {
                var query = new EntityGuidQuery();
                // Each inclusion ID joins one query limited to non-deleted entities, and that
                // query runs before ExpandHierarchy; a null inclusion list throws here.
                foreach (var id in inclusion)
                {
                    query.AddQuery(id, EntityType.Entity, ValidFlags.NotDeleted);
                }

                proxy.EntityManager.EntityQuery(query);

                // The caller's exclusion list is copied, then DestinationExcludeEntities are
                // appended without duplicates: exclusion {A} with {A, B} gives {A, B}.
                var excludeEntities = new List<System.Guid>(exclusion);
                if (DestinationExcludeEntities != null)
                {
                    foreach (var excludeEntity in DestinationExcludeEntities)
                    {
                        if (!excludeEntities.Contains(excludeEntity))
                        {
                            excludeEntities.Add(excludeEntity);
                        }
                    }
                }

                // The third argument is true when synchronized entities are disallowed, which
                // holds by default.
                return proxy.EntityManager.ExpandHierarchy(inclusion, excludeEntities, !AllowsSynchronizedEntities, DestinationTypes);
            }

            return null;
        }

        public virtual bool IsDestinationValid(IDatastoreProxy proxy, IList<System.Guid> inclusion, System.Guid source)
        {
            // Accepts every destination.
            return true;
        }
    }
}
