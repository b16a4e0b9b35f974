/*
 * Download modes Automatic and Manual follow None, the zero default.
 */
namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public enum DownloadState
    {
        None,
        Automatic,
        Manual
    }
}
