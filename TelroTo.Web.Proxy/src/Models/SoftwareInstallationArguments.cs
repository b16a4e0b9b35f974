namespace TelroTo.Web.Proxy.Models
{
    /// <summary>
    /// The body that an installer's notifier (GusCommunicator, SendRequestToGUS) posts to
    /// api/v1/Settings/SoftwareInstallationComleted: the installation's error code (as its number)
    /// and, when given, whether background checks for updates are to be on.
    /// </summary>
    public class SoftwareInstallationArguments
    {
        public int InstallationError { get; set; }
        public bool? CheckForUpdates { get; set; }
    }
}
