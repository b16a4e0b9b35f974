// Stand-in for the host platform's question "does the unit support this capability?".
using System;

namespace Lantedor.AccessControl.Interfaces.AccessManager
{
    public abstract class UnitCapabilityRequest
    {
        protected UnitCapabilityRequest(Capabilities idCapability) { IdCapability = idCapability; }

        public Capabilities IdCapability { get; }

        public override string ToString() => GetType().Name + "(" + IdCapability + ")";
    }
}
