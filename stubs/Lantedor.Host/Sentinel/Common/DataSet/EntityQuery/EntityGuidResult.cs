// Stand-in for the host platform's result of a query by type: the Guids of the entities found.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityGuidResult
    {
        public EntityGuidResult(IEnumerable<Guid> results)
        {
            Results = new List<Guid>(results);
        }

        public List<Guid> Results { get; }

        /// <summary>Whether the query ran: a result built from the Guids found is successful; a failed query sets false.</summary>
        public bool Successful { get; set; } = true;
    }
}
