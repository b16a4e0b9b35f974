// Stand-in for the host platform's payload: one credential given to another cardholder.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class CredentialReassignmentInfo : OfflineSynchronizationInfoBase
    {
        public CredentialReassignmentInfo(Guid credential, Guid formerCardholder, Guid newCardholder)
            : base(OfflineSynchronizationOperationType.CredentialReassignmentInfoModified, SerializationId.None)
        { Credential = credential; FormerCardholder = formerCardholder; NewCardholder = newCardholder; }
        public Guid Credential { get; }
        public Guid FormerCardholder { get; }
        public Guid NewCardholder { get; }
        public override object Clone() => new CredentialReassignmentInfo(Credential, FormerCardholder, NewCardholder);
    }
}
