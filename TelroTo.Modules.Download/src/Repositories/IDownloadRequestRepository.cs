/*
 * Stores download requests keyed by Guid; UpdateDownloadRequest takes an id plus an
 * Action<DownloadRequest> and returns a DownloadRequest, and a null selector is the
 * GetDownloadRequests default.
 */
using System;
using System.Collections.Generic;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Repositories
{
    public interface IDownloadRequestRepository
    {
        void AddOrReplaceExistingDownloadRequest(DownloadRequest downloadRequest);

        DownloadRequest UpdateDownloadRequest(Guid id, Action<DownloadRequest> updateDelegate);

        DownloadRequest GetDownloadRequest(Guid id);

        IEnumerable<DownloadRequest> GetDownloadRequests(Func<DownloadRequest, bool> selector = null);

        bool RemoveDownloadRequest(Guid id);
    }
}
