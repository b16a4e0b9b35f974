using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Events;

namespace TelroTo.Modules.Download.Business
{
    /// <summary>
    /// Contract for queuing and running download requests, either directly or through a proxy
    /// service, and for reporting their progress.
    /// </summary>
    public interface IDownloadBusiness
    {
        event EventHandler<DownloadRequestProgressChanged> DownloadRequestProgressChanged;

        /// <summary>
        /// Runs a download request directly; the proxy overload below takes a ProxyDownloadRequest
        /// instead.
        /// </summary>
        Task DownloadAsync(DownloadRequest request);

        Task DownloadAsync(ProxyDownloadRequest request);

        /// <summary>
        /// Returns the id of the queued request, which can later be passed to GetDownloadRequest.
        /// </summary>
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
        IEnumerable<DownloadRequest> GetDownloadRequests(Func<DownloadRequest, bool> selector);

        /// <summary>
        /// Nullable return, so callers must handle the case where no legacy token is available.
        /// </summary>
        Guid? GetLegacyDownloadToken();

        bool HasAvailableDiskSpaceForGpack(string fileUrl);

        /// <summary>
        /// The size is returned as a long, so files larger than 2 GB fit.
        /// </summary>
        long GetFileSize(string fileUrl);

        /// <summary>
        /// Mark all download requests that have completed their download
        /// as completed to trigger pack installation.
        /// </summary>
        void ResolveCompletedDownloadRequests();
    }
}
