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

        /// <summary>The same Guids and outcome as a result of a query by type.</summary>
        public static implicit operator WFEntityQueryResult(EntityGuidResult result)
            => result == null ? null : new WFEntityQueryResult(result.Successful, result.Results);
    }
}
