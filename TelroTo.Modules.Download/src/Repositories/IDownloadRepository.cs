/*
 * Stores downloads keyed by integer id, which can also be found by URL and name; passing no
 * selector to GetDownloads leaves the filter null, and of the two add methods only
 * AddOrGetExistingDownload returns a Download.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Modules.Download.Repositories
{
    public interface IDownloadRepository
    {
        void AddOrReplaceExistingDownload(Business.Models.Download download);

        Business.Models.Download AddOrGetExistingDownload(Business.Models.Download download);

        bool RemoveDownload(int id);

        Business.Models.Download GetDownload(int id);

        Business.Models.Download GetDownload(string downloadUrl, string downloadName);

        IEnumerable<Business.Models.Download> GetDownloads(Func<Business.Models.Download, bool> selector = null);

    }
}
