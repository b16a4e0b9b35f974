using System;


namespace TelroTo.Business.Model.Installation
{
    /// <summary>
    /// Data gathered before an install that may need a SQL Server Express upgrade.
    /// </summary>
    public class SecurityCenterFiveTenSuiteInstallationInformation : InstallationInformation
    {
        /// <summary>
        /// A value that represents if the installer is allowed to upgrade sql server express, if the version is not supported.
        /// </summary>
        public bool AllowSqlServerExpressUpgrade { get; set; }

        /// <summary>
        /// A value that represents the current instance of sql server express. This will be used when trying to upgrade sql server express.
        /// </summary>
        public string CurrentSqlServerExpressInstance { get; set; }

        /// <summary>
        /// A value that represents the current version of sql server express.
        /// </summary>
        public Version CurrentSqlServerExpressVersion { get; set; }

        /// <summary>
        /// A parameterless constructor, kept for construction by reflection or mapping.
        /// </summary>
        public SecurityCenterFiveTenSuiteInstallationInformation() { }
    }
}
