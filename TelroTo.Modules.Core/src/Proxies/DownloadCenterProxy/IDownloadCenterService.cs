namespace TelroTo.Modules.Core.Proxies.DownloadCenterProxy
{
    /// <summary>
    /// The online download center.
    /// </summary>
    public interface IDownloadCenterService : System.IDisposable
    {
        /// <summary>The API version the download center answers; it tells that the endpoint is reachable.</summary>
        string GetApiVersion();
    }
}
