using TelroTo.Business.Model.ProductModels;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Security Center installation arguments object.
    /// </summary>
    public class ScInstallationArguments
    {
        /// <summary>
        /// Gets or sets the indication on whether password for Security Center is set.
        /// </summary>
        public bool IsPasswordSet { get; set; }

        /// <summary>
        /// Gets or sets the Security Center password.
        /// </summary>
        public string Password { get; set; }
        
        /// <summary>
        /// Gets or sets the InstallationError.
        /// </summary>
        public InstallationErrorCode InstallationError { get; set;  }

        /// <summary>
        /// Gets or sets the collection policy.
        /// </summary>
        public int? CollectionPolicy { get; set; }

        /// <summary>
        /// Gets or sets shadow service indication on whether the check for update preference has been set.
        /// </summary>
        public bool? CheckForUpdates { get; set; }

        /// <summary>
        /// Gets or sets shadow service indication on whether the Security Center GUS integration preference has been set.
        /// </summary>
        public bool? IsScGusIntegrationEnabled { get; set; }
    }
}
