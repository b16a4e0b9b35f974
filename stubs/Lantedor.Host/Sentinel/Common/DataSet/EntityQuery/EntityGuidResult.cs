// Stand-in for the host platform's result of a query by type: the Guids of the entities found.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityGuidResult : Lantedor.Synergis.Common.Interfaces.WFEntityQueryResult
    {
        public EntityGuidResult(IEnumerable<Guid> results)
            : base(true, results)
        {
        }
    }
}
