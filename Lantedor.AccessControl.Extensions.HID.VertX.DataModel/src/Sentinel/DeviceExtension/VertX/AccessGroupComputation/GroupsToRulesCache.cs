/*
 * Caches each cardholder group's related access point rules under the group's Guid. They are
 * computed through GetAllRelatedAccessPointRules, which throws when that call reports failure, and
 * stored as an array.
 */
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DeviceExtension.VertX.AccessGroupComputation
{
    public class GroupsToRulesCache : GeneralizedCache<IBOCardholderGroup>
    {
        internal override Guid GetKey(IBOCardholderGroup ent) => ent.EntityGuid;

        internal override IEnumerable<Guid> Compute(IBOCardholderGroup ent)
        {
            List<Guid> result = new List<Guid>();
            if (!ent.GetAllRelatedAccessPointRules(ref result))
            {
                throw new Exception("CardholderGroup GetAllRelatedAccessPointRules failed");
            }

            return result.ToArray();
        }
    }
}
