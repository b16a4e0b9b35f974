// Stand-in for the host platform's result of an entity query: the Guids of the entities found.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityQueryResult
    {
        public EntityQueryResult(bool successful, IEnumerable<Guid> results)
        {
            Successful = successful;
            Results = new List<Guid>(results);
        }

        public bool Successful { get; }

        public List<Guid> Results { get; }

        public int ResultCount => Results.Count;

        /// <summary>Why the query failed (null when it did not).</summary>
        public string Error { get; set; }
    }
}
