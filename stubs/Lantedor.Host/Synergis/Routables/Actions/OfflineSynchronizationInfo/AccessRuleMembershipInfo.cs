// Stand-in for the host platform's payload: access rules whose members changed.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class AccessRuleMembershipInfo : OfflineSynchronizationInfoBase
    {
        public AccessRuleMembershipInfo(IEnumerable<Guid> accessRules) : base(OfflineSynchronizationOperationType.AccessRuleMembershipModified, SerializationId.None)
        { AccessRules = new List<Guid>(accessRules); }
        public List<Guid> AccessRules { get; }
        public override object Clone() => new AccessRuleMembershipInfo(AccessRules);
    }
}
