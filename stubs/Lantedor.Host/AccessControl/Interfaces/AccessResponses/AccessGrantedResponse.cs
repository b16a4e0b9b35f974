// Stand-in for the host platform's event of an access the unit granted on its own.
using System;

namespace Lantedor.AccessControl.Interfaces.AccessResponses
{
    public class AccessGrantedResponse : Event
    {
        public AccessGrantedResponse(DateTime timeStamp, AccessIdentificationInfo identification)
        {
            TimeStamp = timeStamp;
            Identification = identification;
        }

        public AccessIdentificationInfo Identification { get; }
    }
}
