/*
 * Results numbered zero to three; Failed is another name for Failure.
 */
namespace TelroTo.Modules.Download.Business.Models
{
    public enum DownloadResult
    {
        None,
        Success,
        Warning,
        Failure,
        Failed = Failure
    }
}
