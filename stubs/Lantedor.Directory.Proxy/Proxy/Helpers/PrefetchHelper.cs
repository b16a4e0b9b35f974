// Stand-in for the host platform's Lantedor.Directory.Proxy.Helpers.PrefetchHelper (loads entities into the proxy's cache in one query).
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class PrefetchHelper
    {
        /// <summary>Queries the entities (of any type) with the given fields, so they are in the proxy's cache.</summary>
        public static void PrefetchEntitiesStandard(this IDatastoreProxy proxy, IEnumerable<Guid> entities, ValidFlags flags)
        {
            var query = new EntityGuidQuery();
            foreach (var entity in entities)
            {
                query.AddQuery(entity, EntityType.Unknown, flags);
            }
            proxy.EntityManager.EntityQuery(query);
        }

        /// <summary>Queries the entities of one type, so they are in the proxy's cache (the order of a cache is none); how many the proxy has.</summary>
        public static int PrefetchEntitiesStandard(IDatastoreProxy proxy, IEnumerable<Guid> entities, EntityType type, ValidFlags flags, SortingOption sorting)
        {
            entities = new List<Guid>(entities);
            PrefetchEntitiesStandard(proxy, entities, type, flags);
            var found = 0;
            foreach (var entity in entities)
            {
                if (proxy.EntityManager.EntityExist(entity, false))
                    found++;
            }
            return found;
        }

        /// <summary>Queries the entities (of any type) with the given fields, so they are in the proxy's cache; completes with the query.</summary>
        public static System.Threading.Tasks.Task PrefetchEntitiesStandardAsync(IDatastoreProxy proxy, IEnumerable<Guid> entities, ValidFlags flags)
        {
            var query = new EntityGuidQuery();
            foreach (var entity in entities)
            {
                query.AddQuery(entity, EntityType.Unknown, flags);
            }
            return proxy.EntityManager.EntityQueryAsync(query);
        }
    

        /// <summary>Queries the entities of one type with the given fields, so they are in the proxy's cache.</summary>
        public static void PrefetchEntitiesStandard(IDatastoreProxy proxy, IEnumerable<Guid> entities, EntityType type, ValidFlags flags)
        {
            var query = new EntityGuidQuery();
            foreach (var entity in entities)
            {
                query.AddQuery(entity, type, flags);
            }
            proxy.EntityManager.EntityQuery(query);
        }

        /// <summary>Queries the entities, then, in a second query, what each relation adds for each of them (e.g. the
        /// areas of a unit).</summary>
        public static void PrefetchEntitiesWithRelation(IDatastoreProxy proxy, IEnumerable<Guid> entities, ValidFlags flags, EntityType type,
            IList<Action<Guid, EntityGuidQuery>> relations)
        {
            var list = new List<Guid>(entities);
            PrefetchEntitiesStandard(proxy, list, type, flags);

            var related = new EntityGuidQuery();
            foreach (var entity in list)
            {
                foreach (var relation in relations)
                {
                    relation(entity, related);
                }
            }
            if (related.QueryData.Count > 0)
            {
                proxy.EntityManager.EntityQuery(related);
            }
        }

        /// <summary>Queries the entities (of any type) with their basic fields, so they are in the proxy's cache.</summary>
        public static void PrefetchEntitiesStandard(IDatastoreProxy proxy, IEnumerable<Guid> entities)
        {
            PrefetchEntitiesStandard(proxy, entities, ValidFlags.Basic);
        }
    }
}
