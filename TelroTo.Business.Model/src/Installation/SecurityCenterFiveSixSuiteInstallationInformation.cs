namespace TelroTo.Business.Model.Installation
{
    /// <summary>
    /// Pre-install data recording whether a reboot was tried after a fatal error.
    /// </summary>
    public class SecurityCenterFiveSixSuiteInstallationInformation : InstallationInformation
    {
        /// <summary>
        /// A value that represents if the installation failed because of a fatal error, and did attempt to reboot.
        /// </summary>
        public bool AttemptedRebootOnFatalError { get; set; }
    }
}
