/*
 * Expands copy-config destinations. ExpandDestination queries the included entities and asks the
 * subclass's GetChildren for their children. It then merges the caller's exclusions with
 * DestinationExcludeEntities and has the entity manager expand the hierarchy, limited to
 * DestinationTypes. GroupByEntityType sorts entity ids into one list per type, keeping only types
 * in DestinationTypes, which the constructor sets for both methods.
 */
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Windows.Data.CopyConfig.Providers
{
    /// <summary>
    /// A generic class to manage copy config to a single or multiple destination.
    /// </summary>
    public abstract class CopyConfigMultipleDestinationProvider : CopyConfigProvider
    {
        #region Fields

        /// <summary>
        /// Gets the children of the specified entities.
        /// </summary>
        protected abstract IList<Guid> GetChildren(IDatastoreProxy proxy, IList<Guid> entities);
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyConfigMultipleDestinationProvider"/> class.
        /// </summary>
        protected CopyConfigMultipleDestinationProvider(IEntityTypeCollectionData destinationEntityTypes)
        {
            DestinationTypes = destinationEntityTypes;
        }

        #endregion Constructors

        #region Methods

        #region Public Methods

        /// <summary>
        /// Expand an inclusion.
        /// </summary>
        /// <param name="proxy">The datastore proxy.</param>
        /// <param name="inclusion">The inclusion.</param>
        /// <param name="exclusion">The exclusion.</param>
        /// <returns>The destination.</returns>
        public sealed override List<Guid> ExpandDestination(IDatastoreProxy proxy, IList<Guid> inclusion, IList<Guid> exclusion)
        {
            // Without a proxy or entity manager nothing is expanded, and the method returns null,
            // not an empty list.
            if (proxy != null && proxy.EntityManager != null)
            {
                EntityGuidQuery entityGuidQuery = new EntityGuidQuery();

                foreach (Guid inc in inclusion)
                {
                    // Type Unknown puts no limit on the entity type, but deleted entities are
                    // filtered out.
                    entityGuidQuery.AddQuery(inc, EntityType.Unknown, ValidFlags.NotDeleted);
                }
                // The query runs before GetChildren, so the subclass runs after the manager has
                // been asked for the included entities.
                proxy.EntityManager.EntityQuery(entityGuidQuery);

                IList<Guid> children = GetChildren(proxy, inclusion);

                // The merge below works on a copy, so the caller's exclusion list stays unchanged.
                List<Guid> listOfDestinationExclusion = new List<Guid>(exclusion);
                if (DestinationExcludeEntities != null)
                {
                    foreach (Guid excludeDestination in DestinationExcludeEntities)
                    {
                        // This check stops only repeats coming from DestinationExcludeEntities,
                        // and repeats already in exclusion stay until Distinct below. For
                        // exclusion [A, A] and DestinationExcludeEntities [A, B], the list becomes
                        // [A, A, B], then [A, B].
                        if (!listOfDestinationExclusion.Contains(excludeDestination))
                        {
                            listOfDestinationExclusion.Add(excludeDestination);
                        }
                    }
                }

                // Children also go through Distinct, so a child reported more than once is passed
                // only once.
                return proxy.EntityManager.ExpandHierarchy(children.Distinct().ToList(), listOfDestinationExclusion.Distinct().ToList(), DestinationTypes);
            }

            return null;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Groups the entities by type.
        /// </summary>
        /// <param name="proxy">The datastore proxy.</param>
        /// <param name="entities">The entities.</param>
        /// <returns>Return a dictionary containing entities grouped by entity type.</returns>
        protected Dictionary<EntityType, List<Guid>> GroupByEntityType(IDatastoreProxy proxy, IList<Guid> entities)
        {
            Dictionary<EntityType, List<Guid>> groups = new Dictionary<EntityType, List<Guid>>();
            foreach (Guid entity in entities)
            {
                IBOEntity entityData = proxy.EntityManager.GetEntity<IBOEntity>(entity);
                // Ids the manager cannot resolve, or whose type is outside DestinationTypes, are
                // dropped silently. The result may therefore hold fewer ids than given, or be
                // empty.
                if (entityData != null && DestinationTypes.Contains(entityData.Type))
                {
                    if (!groups.ContainsKey(entityData.Type))
                    {
                        // Each list keeps the input order. For example, [c1, d1, c2] with both
                        // types allowed gives {C: [c1, c2], D: [d1]}.
                        groups.Add(entityData.Type, new List<Guid> { entity });
                    }
                    else
                    {
                        groups[entityData.Type].Add(entity);
                    }
                }
            }

            return groups;
        }

        #endregion Protected Methods

        #endregion Methods
    }
}
