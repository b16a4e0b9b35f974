// Stand-in for the host platform's page query of the members of one partition.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class PartitionMembersPageQuery : EntityPageQuery
    {
        /// <summary>The partition whose members are asked for.</summary>
        public new Guid Partition { get; set; }
    }
}
