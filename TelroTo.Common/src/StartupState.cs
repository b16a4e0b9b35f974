/*
 * Startup states numbered implicitly 0 to 3; Idle is the default.
 */
namespace TelroTo.Common
{
    public enum StartupState
    {
        Idle,
        Unavailable,
        HasToResumeInstall,
        HasToResumeDownload
    }
}
