/*
 * Read from and written back to api/recommendedfirmware by SecurityCenterProxy. Both lists start
 * empty, so a newly built report serializes them as [] rather than null. Of the timestamps, only
 * ExpirationTimestamp may be null.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// The firmware recommendations that the directory keeps for its units.
    /// </summary>
    public class RecommendedFirmwareReport
    {
        public DateTime? ExpirationTimestamp { get; set; }
        public DateTime LastUpdateTimestamp { get; set; }
        public string FallbackLanguage { get; set; }
        public string ServiceBaseUrl { get; set; }
        public List<RecommendedFirmware> RecommendedFirmwares { get; set; } = new List<RecommendedFirmware>();
        public List<RecommendedPlatform> RecommendedPlatforms { get; set; } = new List<RecommendedPlatform>();
    }
}
