// Stand-in for the host platform's set of partition ids (the partitions an entity or a routable belongs to).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common
{
    public class PartitionSet : HashSet<Guid>
    {
        public PartitionSet(IEnumerable<Guid> partitions)
            : base(partitions)
        {
        }
    }
}
