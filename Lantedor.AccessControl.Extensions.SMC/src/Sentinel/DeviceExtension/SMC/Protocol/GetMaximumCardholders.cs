using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads how many cardholders the unit can hold.
    /// </summary>
    public static class GetMaximumCardholders
    {
        public static IRequestWithResponseParser<int> Create()
            => new Request<int>(DateTime.UtcNow, Method.Get, "/Capacity/MaximumCardholders", RequestSettings.Default, XmlValueParsers.Int32);
    }
}
