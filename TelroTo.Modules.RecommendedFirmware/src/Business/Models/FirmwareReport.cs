using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Groups the platform version, directory language and the firmware and platform versions of
    /// models in use, as one input for recommendations.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FirmwareReport
    {
        /// <summary>
        /// Return the SecurityCenter version
        /// </summary>
        public string SecurityCenterVersion { get; set; }

        /// <summary>
        /// Return the Directory language
        /// </summary>
        public string DirectoryLanguage { get; set; }

        /// <summary>
        /// Return the models with their firmware
        /// </summary>
        public IEnumerable<ModelFirmware> ModelFirmwares { get; set; }

        /// <summary>
        /// Return all platform used in the SystemReport
        /// </summary>
        public IEnumerable<ModelPlatform> ModelPlatforms { get; set; }
    }
}
