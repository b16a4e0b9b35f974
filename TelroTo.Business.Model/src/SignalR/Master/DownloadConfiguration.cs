/*
 * Holds a single download path string for MasterConfiguration.
 */
namespace TelroTo.Business.Model.SignalR.Master
{
    public class DownloadConfiguration
    {
        public string Path { get; set; }
    }
}
