/*
 * Carries the answer that SystemReportService.GetRecommendedFirmwareReport reads back after
 * posting a FirmwareReport: firmware lists for four kinds of unit and platform lists for three of
 * them.
 */
namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    /// <summary>
    /// The report service's recommendations, per kind of unit.
    /// </summary>
    public class RecommendedFirmwareReport
    {
        /// <summary>
        /// Nullable, unlike LastUpdateTimestamp, so a report may carry no expiration.
        /// </summary>
        public System.DateTime? ExpirationTimestamp { get; set; }
        public System.DateTime LastUpdateTimestamp { get; set; }
        public string FallbackLanguage { get; set; }
        public string ServiceBaseUrl { get; set; }
        /// <summary>
        /// No list has an initializer, so any of them is null until set.
        /// </summary>
        public System.Collections.Generic.List<RecommendedFirmware> VideoRecommendedFirmwares { get; set; }
        public System.Collections.Generic.List<RecommendedFirmware> AccessControlRecommendedFirmwares { get; set; }
        public System.Collections.Generic.List<RecommendedFirmware> LPRRecommendedFirmwares { get; set; }
        /// <summary>
        /// Interface modules get firmware recommendations only; there is no platform list for them.
        /// </summary>
        public System.Collections.Generic.List<RecommendedFirmware> InterfaceModuleRecommendedFirmwares { get; set; }
        public System.Collections.Generic.List<RecommendedPlatform> VideoRecommendedPlatforms { get; set; }
        public System.Collections.Generic.List<RecommendedPlatform> AccessControlRecommendedPlatforms { get; set; }
        public System.Collections.Generic.List<RecommendedPlatform> LPRRecommendedPlatforms { get; set; }
    }
}
