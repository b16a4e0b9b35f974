using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads the health reports of the unit and its interface modules.
    /// </summary>
    public static class GetHealthReports
    {
        public static IRequestWithResponseParser<global::SMC.Protocol.HealthReport.HealthReport[]> Create()
            => new Request<global::SMC.Protocol.HealthReport.HealthReport[]>(DateTime.UtcNow, Method.Get, "/HealthReports", RequestSettings.Default,
                new XmlSerializerParser<global::SMC.Protocol.HealthReport.HealthReport[]>("HealthReports"));
    }
}
