// Stand-in for the host platform's result of an entity query: the Guids of the entities found.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityQueryResult : EntityGuidResult
    {
        public EntityQueryResult(bool successful, IEnumerable<Guid> results)
            : base(results)
        {
            Successful = successful;
        }

        public int ResultCount => Results.Count;
    }
}
