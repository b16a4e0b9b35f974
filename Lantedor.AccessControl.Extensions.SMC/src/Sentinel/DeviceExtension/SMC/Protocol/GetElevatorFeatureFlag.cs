using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Tells whether the unit's firmware controls elevators.
    /// </summary>
    public static class GetElevatorFeatureFlag
    {
        public static IRequestWithResponseParser<bool> Create()
            => new Request<bool>(DateTime.UtcNow, Method.Get, "/Features/Elevators", RequestSettings.Default, XmlValueParsers.Boolean);
    }
}
