// Stand-in for the host platform's payload: one cardholder's group membership changed.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class CardholderMembershipInfo : OfflineSynchronizationInfoBase
    {
        public CardholderMembershipInfo(Guid cardholder) : base(OfflineSynchronizationOperationType.CardholderMembershipModified, SerializationId.None)
        { Cardholder = cardholder; }
        public Guid Cardholder { get; }
        public override object Clone() => new CardholderMembershipInfo(Cardholder);
    }
}
