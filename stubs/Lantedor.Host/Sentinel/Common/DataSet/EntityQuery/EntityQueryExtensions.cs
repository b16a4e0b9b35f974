// Stand-in for the host platform's entity query run on the entity manager when only the query's base type is known.
using System;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public static class EntityQueryExtensions
    {
        /// <summary>Runs the query through the overload of its kind (page queries are the only kind here).</summary>
        public static Task<EntityQueryResult> EntityQueryAsync(this IEntityManager entityManager, EntityQuery query)
        {
            if (query is EntityPageQuery pageQuery)
                return entityManager.EntityQueryAsync(pageQuery);
            throw new NotSupportedException(query?.GetType().FullName);
        }
    }
}
