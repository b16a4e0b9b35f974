using System;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Parameters for system upgrade operation
    /// </summary>
    public class SystemUpgradeParameters
    {
        /// <summary>
        /// Gets or sets system validation key
        /// </summary>
        public string ValidationKey { get; set; }

        /// <summary>
        /// Gets or sets security center version
        /// </summary>
        public Version SecurityCenterVersion { get; set; }
    }
}
