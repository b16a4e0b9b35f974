// Stand-in for the host platform's event of an access the unit denied on its own, with why.
using System;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Interfaces.AccessResponses
{
    public class AccessDeniedResponse : Event
    {
        public AccessDeniedResponse(DateTime timeStamp, AccessIdentificationInfo identification, AccessPointDeniedEventSubType reason)
        {
            TimeStamp = timeStamp;
            Identification = identification;
            Reason = reason;
        }

        public AccessIdentificationInfo Identification { get; }
        public AccessPointDeniedEventSubType Reason { get; }
    }
}
