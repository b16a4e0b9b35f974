using System;
using System.Threading.Tasks;
using TelroTo.OnlineServiceProxy.Models.Online.Events;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>Downloads files (gpacks) from the download center or a peer's shared folder.</summary>
    public interface IBlobService
    {
        event EventHandler<DownloadProgressChanged> DownloadProgressChanged;
        bool TestDownloadCenterEndpoint(string downloadCenterUrl);
        long GetFileSizeFromUrl(string fileUrl);
        Task<bool> TryDownloadAsync(string fileUrl, string destinationPath);
    }
}
