using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Installation arguments object.
    /// </summary>
    public class SoftwareInstallationArguments
    {
        /// <summary>
        /// Gets or sets the installation error code.
        /// </summary>
        /// <value>
        /// The installation error code.
        /// </value>
        public InstallationErrorCode InstallationError { get; set; }

        /// <summary>
        /// Gets or sets shadow service indication on whether the check for update preference has been set.
        /// </summary>
        public bool? CheckForUpdates { get; set; }
    }
}
