// Stand-in for the host platform's query of the logical children of the given entities.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityLogicalChildQuery : EntityPageQuery
    {
        /// <summary>The entities whose logical children are asked for, by Guid.</summary>
        public Dictionary<Guid, EntityGuidQueryData> QueryData { get; set; }

        /// <summary>The partition the children are limited to.</summary>
        public Guid SpecificPartition { get; set; }
    }
}
