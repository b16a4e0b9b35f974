// Stand-in for the host platform's payload: one cardholder's antipassback exemption changed.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class AntipassbackExemptionInfo : OfflineSynchronizationInfoBase
    {
        public AntipassbackExemptionInfo(Guid cardholderGuid) : base(OfflineSynchronizationOperationType.CardholderAntipassbackExemption, SerializationId.None)
        { CardholderGuid = cardholderGuid; }
        public Guid CardholderGuid { get; }
        public override object Clone() => new AntipassbackExemptionInfo(CardholderGuid);
    }
}
