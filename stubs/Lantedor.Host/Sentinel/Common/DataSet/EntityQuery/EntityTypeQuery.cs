// Stand-in for the host platform's query of every entity of some types (it loads them into the proxy's cache).
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityTypeQuery
    {
        public List<EntityType> QueryTypeData { get; } = new List<EntityType>();
    }
}
