// Stand-in for the host platform's payload: credentials given to another cardholder.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class CredentialReassignmentInfo : OfflineSynchronizationInfoBase
    {
        public CredentialReassignmentInfo(IEnumerable<Guid> credentials) : base(OfflineSynchronizationOperationType.CredentialReassignmentInfoModified, SerializationId.None)
        { Credentials = new List<Guid>(credentials); }
        public List<Guid> Credentials { get; }
        public override object Clone() => new CredentialReassignmentInfo(Credentials);
    }
}
