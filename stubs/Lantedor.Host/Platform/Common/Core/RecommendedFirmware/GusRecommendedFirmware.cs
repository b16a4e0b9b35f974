// Stand-in for the host platform's recommended firmware of a device model, as the update service (GUS) gives it.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Common.Core.RecommendedFirmware
{
    public class GusRecommendedFirmware
    {
        /// <summary>The recommended firmware version, or null when there is none.</summary>
        public string FirmwareVersion { get; set; }

        /// <summary>The id of the package (gpack) to download the firmware from, or null.</summary>
        public int? GpackId { get; set; }

        /// <summary>The upgrade's flags (the numeric value of the platform's UpdateFlags).</summary>
        public int UpdateFlags { get; set; }

        public RecommendedFirmwareStatus Status { get; set; }

        /// <summary>The description of the device's entity type.</summary>
        public string EntityType { get; set; }
    }
}
