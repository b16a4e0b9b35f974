/*
 * None, Automatic or Manual download, fixed at 0, 1 and 2; None is the default.
 */
namespace TelroTo.Common
{
    public enum DownloadState
    {
        None = 0,
        Automatic = 1,
        Manual = 2
    }
}
