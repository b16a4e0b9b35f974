namespace TelroTo.Business.Model.Installation
{
    /// <summary>
    /// Remembers which client applications were open, so that state can be checked after
    /// installing.
    /// </summary>
    public class SecurityCenterInstallationInformation : InstallationInformation
    {
        /// <summary>
        /// A value that contains if the Security Desk application that was open before installation.
        /// </summary>
        public bool IsSecurityDeskRunning { get; set; }

        /// <summary>
        /// A value that contains if the Config Tool application that was open before installation.
        /// </summary>
        public bool IsConfigToolRunning { get; set; }
    }
}
