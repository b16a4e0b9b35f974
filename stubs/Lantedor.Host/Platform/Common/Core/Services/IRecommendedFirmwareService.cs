// Stand-in for the host workspace's service that asks the update service for a device model's recommended firmware.
using Lantedor.Platform.Common.Core.RecommendedFirmware;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Common.Core.Services
{
    public interface IRecommendedFirmwareService
    {
        /// <summary>The recommended firmware of that device model, or null when the service knows none.</summary>
        GusRecommendedFirmware GetRecommendedFirmware(EntityType type, string manufacturer, string model, string firmwareVersion);
    }
}
