// Stand-in for the host platform's payload: credentials that were deleted.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class DeletedCredentialInfo : OfflineSynchronizationInfoBase
    {
        public DeletedCredentialInfo(IEnumerable<Guid> credentials) : base(OfflineSynchronizationOperationType.DeletedCredentialModified, SerializationId.None)
        { Credentials = new List<Guid>(credentials); }
        public List<Guid> Credentials { get; }
        public override object Clone() => new DeletedCredentialInfo(Credentials);
    }
}
