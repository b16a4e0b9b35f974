using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.Installation
{
    /// <summary>
    /// Snapshot of the component pack versions, taken before installing.
    /// </summary>
    public class SecurityCenterSuiteInstallationInformation : InstallationInformation
    {
        /// <summary>
        /// A value that contains the list of Component Pack versions before installation.
        /// </summary>
        public List<Version> CompPackBeforeInstallVersions { get; set; }
    }
}
