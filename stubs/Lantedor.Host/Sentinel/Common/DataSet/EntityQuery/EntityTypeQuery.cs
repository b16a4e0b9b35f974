// Stand-in for the host's query of every entity of some types.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityTypeQuery
    {
        public IList<EntityType> QueryTypeData { get; } = new List<EntityType>();
    }
}
