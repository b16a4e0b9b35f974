// Stand-in for the host platform's payload: cardholders whose group membership changed.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class CardholderMembershipInfo : OfflineSynchronizationInfoBase
    {
        public CardholderMembershipInfo(IEnumerable<Guid> cardholders) : base(OfflineSynchronizationOperationType.CardholderMembershipModified, SerializationId.None)
        { Cardholders = new List<Guid>(cardholders); }
        public List<Guid> Cardholders { get; }
        public override object Clone() => new CardholderMembershipInfo(Cardholders);
    }
}
