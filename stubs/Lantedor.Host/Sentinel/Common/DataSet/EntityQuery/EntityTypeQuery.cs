// Stand-in for the host platform's query of every entity of some types.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityTypeQuery
    {
        public List<EntityType> QueryTypeData { get; } = new List<EntityType>();
    }
}
