// Stand-in for the host platform's access decision: granted or denied, with the reason.
using System;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Interfaces
{
    public abstract class AccessDecision
    {
        public sealed class Granted : AccessDecision
        {
            public Granted(AccessPointGrantedEventSubType reason) { Reason = reason; }
            public AccessPointGrantedEventSubType Reason { get; }
            public override string ToString() => "Granted(" + Reason + ")";
        }

        public sealed class Denied : AccessDecision
        {
            public Denied(AccessPointDeniedEventSubType reason) { Reason = reason; }
            public AccessPointDeniedEventSubType Reason { get; }
            public override string ToString() => "Denied(" + Reason + ")";
        }
    }
}
