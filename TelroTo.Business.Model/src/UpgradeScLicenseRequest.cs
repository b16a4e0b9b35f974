using System;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// A request for an upgrade license: the system, its validation key and the target Security
    /// Center version.
    /// </summary>
    public class UpgradeScLicenseRequest
    {
        /// <summary>
        /// Gets or sets the systemId.
        /// </summary>
        public string SystemId { get; set; }

        /// <summary>
        /// Gets or sets validationKey to ask for System upgrade license.
        /// </summary>
        public string ValidationKey { get; set; }

        /// <summary>
        /// Gets or sets targeted version of Security Center.
        /// </summary>
        public Version TargetVersion { get; set; }
    }
}
