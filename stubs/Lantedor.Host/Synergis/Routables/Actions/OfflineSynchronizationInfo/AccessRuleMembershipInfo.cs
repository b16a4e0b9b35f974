// Stand-in for the host platform's payload: a cardholder joined or left an access rule.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class AccessRuleMembershipInfo : OfflineSynchronizationInfoBase
    {
        public AccessRuleMembershipInfo(Guid cardholder) : base(OfflineSynchronizationOperationType.AccessRuleMembershipModified, SerializationId.None)
        { Cardholder = cardholder; }
        public Guid Cardholder { get; }
        public override object Clone() => new AccessRuleMembershipInfo(Cardholder);
    }
}
