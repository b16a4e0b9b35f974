// Stand-in for the host platform's query of the partitions a workstation has access to.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class PartitionWorkstationAccessQuery : EntityPageQuery
    {
        public PartitionUserAccessQueryType AccessType { get; set; }

        /// <summary>The workstation whose partitions are asked for.</summary>
        public Guid Workstation { get; set; }
    }
}
