/*
 * Three module states numbered zero to two; None is the default.
 */
namespace TelroTo.Modules.Download.Business.Models
{
    public enum DownloadModuleState
    {
        None,
        Waiting,
        Downloading
    }
}
