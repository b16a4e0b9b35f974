// Stand-in for the host platform's payload: credentials whose access status changed.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class AccessStatusInfo : OfflineSynchronizationInfoBase
    {
        public AccessStatusInfo(IEnumerable<Guid> credentials) : base(OfflineSynchronizationOperationType.AccessStatusModified, SerializationId.None)
        { Credentials = new List<Guid>(credentials); }
        public List<Guid> Credentials { get; }
        public override object Clone() => new AccessStatusInfo(Credentials);
    }
}
