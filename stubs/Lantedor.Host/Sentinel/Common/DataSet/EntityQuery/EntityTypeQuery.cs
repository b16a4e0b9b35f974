// Stand-in for the host platform's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityTypeQuery (a query of every entity of some types).
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityTypeQuery
    {
        /// <summary>The entity types to list.</summary>
        public List<EntityType> QueryTypeData { get; } = new List<EntityType>();
    }
}
