// Stand-in for the host platform's query of the access-point groups (areas, zones) of some types linked to given entities.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class AccessPointGroupPageQuery : EntityPageQuery
    {
        public AccessPointGroupPageQuery(IEnumerable<EntityType> entityTypes)
        {
            EntityTypes.AddRange(entityTypes);
        }

        /// <summary>The entities the groups found must be linked to.</summary>
        public List<System.Guid> Links { get; set; } = new List<System.Guid>();
    }
}
