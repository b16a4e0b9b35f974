// Stand-in for the host platform's entity-type query on the entity manager: the stand-in proxy holds every entity it knows, so there is nothing more to load.
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public static class EntityTypeQueryExtensions
    {
        public static Task EntityQueryAsync(this IEntityManager entityManager, EntityTypeQuery query)
            => Task.FromResult(query.QueryTypeData.Count);
    }
}
