using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DeviceExtension.VertX.AccessGroupComputation
{
    /// <summary>
    /// Cache for the rules related to a given cardholder. Since cardholders evolve frequently, cache only last for up to
    /// 10 seconds.
    /// </summary>
    public class CardholderToRulesCache : GeneralizedCache<IBOCardholder>
    {
        /// <summary>
        /// Entries are keyed by the cardholder's entity guid.
        /// </summary>
        internal override Guid GetKey(IBOCardholder ent) => ent.EntityGuid;

        internal override IEnumerable<Guid> Compute(IBOCardholder ent)
        {
            List<Guid> result = new List<Guid>();
            // An error is thrown instead of caching an empty result when the lookup fails, so a
            // failure is never served as "no rules".
            if (!ent.GetAllRelatedAccessPointRules(ref result))
            {
                throw new Exception("Cardholder GetAllRelatedAccessPointRules failed");
            }

            return result.ToArray();
        }
    }
}
