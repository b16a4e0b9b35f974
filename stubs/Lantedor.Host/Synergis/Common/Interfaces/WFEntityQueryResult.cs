// Stand-in for the host platform's result of an entity query run through the datastore proxy (Lantedor.Synergis.Common.Interfaces.WFEntityQueryResult).
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;

namespace Lantedor.Synergis.Common.Interfaces
{
    public class WFEntityQueryResult : EntityQueryResult
    {
        public WFEntityQueryResult(bool successful, IEnumerable<Guid> results)
            : base(successful, results)
        {
        }

        /// <summary>Each entity found with its one-based place in the results.</summary>
        public Dictionary<Guid, long> ReturnedEntitiesWithIndex
        {
            get
            {
                var result = new Dictionary<Guid, long>();
                for (int i = 0; i < Results.Count; i++)
                {
                    result[Results[i]] = i + 1;
                }
                return result;
            }
        }
    }
}
