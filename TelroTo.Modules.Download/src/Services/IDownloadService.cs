using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Events;

namespace TelroTo.Modules.Download.Services
{
    /// <summary>
    /// Service facade combining download requests, the download cache, and the disk checks; it is
    /// disposable, so owners must dispose it.
    /// </summary>
    public interface IDownloadService : IService, IDisposable
    {
        /// <summary>
        /// The event name has a triple "s", unlike the business event it mirrors; subscribers must
        /// use this exact spelling.
        /// </summary>
        event EventHandler<DownloadRequestProgressChanged> DownloadRequestProgresssChanged;

        Task DownloadAsync(DownloadRequest downloadRequest);

        /// <summary>
        /// Runs the download through the proxy; QueueDownload returns an id instead of a task.
        /// </summary>
        Task DownloadAsync(ProxyDownloadRequest proxyDownloadRequest);

        Guid QueueDownload(ProxyDownloadRequest proxyDownloadRequest);

        /// <summary>
        /// Get a download request based on its id.
        /// </summary>
        /// <param name="downloadRequestId">The id of the download request.</param>
        /// <returns>The requested download request.</returns>
        DownloadRequest GetDownloadRequest(Guid downloadRequestId);

        /// <summary>
        /// Get download requests based on a filter.
        /// </summary>
        /// <param name="selector">The filter to select the download requests returned to the caller.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> collection that matches the filter.</returns>
        IEnumerable<DownloadRequest> GetDownloadRequests(Func<DownloadRequest, bool> selector = null);

        /// <summary>
        /// Get a download based on its id.
        /// </summary>
        /// <param name="id">The id of the download.</param>
        /// <returns>The requested download.</returns>
        Business.Models.Download GetDownload(int id);

        /// <summary>
        /// Get a download based on its url and name.
        /// </summary>
        /// <param name="downloadUrl">The url of the download.</param>
        /// <param name="downloadName">The name of the download.</param>
        /// <returns>The requested download.</returns>
        Business.Models.Download GetDownload(string downloadUrl, string downloadName);

        /// <summary>
        /// Get downloads based on a filter.
        /// </summary>
        /// <param name="selector">The filter to select the downloads returned to the caller.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> collection that matches the filter.</returns>
        IEnumerable<Business.Models.Download> GetDownloads(Func<Business.Models.Download, bool> selector = null);
        
        /// <summary>
        /// Nullable return, so callers must handle the case where no legacy token is available.
        /// </summary>
        Guid? GetLegacyDownloadToken();

        /// <summary>
        /// Checks the available disk space against the file located at the given URL.
        /// </summary>
        bool HasAvailableDiskSpaceForGpack(string fileUrl);

        /// <summary>
        /// The size is returned as a long, so files larger than 2 GB fit.
        /// </summary>
        long GetFileSize(string fileUrl);
    }
}
