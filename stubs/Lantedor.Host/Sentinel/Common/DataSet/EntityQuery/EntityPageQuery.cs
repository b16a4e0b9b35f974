// Stand-in for the host platform's query of the entities of some types (with the fields to load).
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityPageQuery : EntityQuery
    {
        public List<EntityType> EntityTypes { get; } = new List<EntityType>();

        public ValidFlags ValidFlag { get; set; }
    }
}
