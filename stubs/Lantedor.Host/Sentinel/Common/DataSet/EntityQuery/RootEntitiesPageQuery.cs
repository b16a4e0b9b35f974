// Stand-in for the host platform's page query of the entities at the root of one partition.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class RootEntitiesPageQuery : EntityPageQuery
    {
        /// <summary>The partition whose direct members are asked for.</summary>
        public Guid SpecificPartition { get; set; }
    }
}
