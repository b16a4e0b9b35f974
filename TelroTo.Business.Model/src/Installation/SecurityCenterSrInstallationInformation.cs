namespace TelroTo.Business.Model.Installation
{
    /// <summary>
    /// Server role and license state, captured before an install.
    /// </summary>
    public class SecurityCenterSrInstallationInformation : InstallationInformation
    {
        /// <summary>
        /// A value that represents if this is the Main Security Center Server.
        /// </summary>
        public bool IsMainServer { get; set; }

        /// <summary>
        /// A value that represents if the current license file is valid.
        /// </summary>
        public bool IsLicenseValid { get; set; }
    }
}
