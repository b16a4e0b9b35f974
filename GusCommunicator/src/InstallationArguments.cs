/*
 * Defines the payload posted by the client: an optional update-check flag and an installation
 * error code, where zero means success.
 */
namespace GusCommunicator
{
    public class InstallationArguments
    {
        public bool? CheckForUpdates { get; set; }
        public InstallationErrorCode InstallationError { get; set; }
    }

    public enum InstallationErrorCode
    {
        /// <summary>
        /// Installation was a successful one
        /// </summary>
        None = 0,
        
        FiveSixAutoVuUnsupported = 1
    }
}
