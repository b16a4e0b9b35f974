// Stand-in for the host platform's "not supported" capability answer, with its reason.
using System;

namespace Lantedor.AccessControl.Interfaces.AccessManager
{
    public class UnitCapabilityNotSupportedResponse : IUnitCapabilityResponse
    {
        public UnitCapabilityNotSupportedResponse(string reason) { Reason = reason; }
        public string Reason { get; }
    }
}
