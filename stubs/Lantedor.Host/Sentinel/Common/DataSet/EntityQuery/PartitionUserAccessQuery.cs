// Stand-in for the host platform's query of the partitions a user or user group has access to.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class PartitionUserAccessQuery : EntityPageQuery
    {
        public PartitionUserAccessQueryType AccessType { get; set; }

        /// <summary>The user or user group whose partitions are asked for.</summary>
        public Guid User { get; set; }
    }
}
