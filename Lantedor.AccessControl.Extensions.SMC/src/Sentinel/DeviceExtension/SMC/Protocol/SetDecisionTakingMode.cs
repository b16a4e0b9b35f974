using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Sets who takes the access decisions of the unit.
    /// </summary>
    public static class SetDecisionTakingMode
    {
        public static IRequest Create(DecisionTakingMode mode)
            => new Request(DateTime.UtcNow, Method.Put, "/Controller/DecisionTakingMode/Set?value=" + mode, RequestSettings.Default);
    }
}
