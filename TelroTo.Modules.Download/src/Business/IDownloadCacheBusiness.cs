using System;
using System.Collections.Generic;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Business
{
    /// <summary>
    /// Contract for cleaning up the local download cache and looking up cached downloads.
    /// </summary>
    public interface IDownloadCacheBusiness
    {
        /// <summary>
        /// Execute the download cache clenup.
        /// </summary>
        void Cleanup();

        /// <summary>
        /// Remove deleted download from the local repository.
        /// </summary>
        void RemoveDeletedDownloads();

        /// <summary>
        /// Remove unkown download from the local repository.
        /// </summary>
        void RemoveUnknownDownloads();

        /// <summary>
        /// Execute the temporary download folder cleanup.
        /// </summary>
        void CleanupTempDownloadFolder();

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
    }
}
