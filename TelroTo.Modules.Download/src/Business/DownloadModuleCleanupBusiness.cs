/*
 * Removes expired download requests from the request repository. CleanupDownloadRequests loads
 * every request, picks the proxy day limit for ProxyDownloadRequest and the general limit for any
 * other request, and removes each request whose age reaches its limit.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Exceptions;
using TelroTo.Modules.Download.Repositories;

namespace TelroTo.Modules.Download.Business
{
    public class DownloadModuleCleanupBusiness : IDownloadModuleCleanupBusiness
    {
        private readonly ILoggerHelper _logger;
        private readonly IDownloadRequestRepository _downloadRequestRepository;
        private readonly IDownloadModuleCleanupSettingRepository _downloadModuleCleanupSettingRepository;

        public DownloadModuleCleanupBusiness(ILogHelperFactory logHelperFactory, 
                                             IDownloadRequestRepository downloadRequestRepository,
                                             IDownloadModuleCleanupSettingRepository downloadModuleCleanupSettingRepository)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DownloadModuleCleanupBusiness));
            _downloadRequestRepository = downloadRequestRepository;
            _downloadModuleCleanupSettingRepository = downloadModuleCleanupSettingRepository;
        }

        public void CleanupDownloadRequests()
        {
            IEnumerable<Models.DownloadRequest> downloadRequests = _downloadRequestRepository.GetDownloadRequests(null);
            // A null list stops the pass with an exception before anything is removed.
            if (downloadRequests == null) throw new DownloadRequestsNullException("downloadRequests is null");

            foreach (Models.DownloadRequest downloadRequest in downloadRequests)
            {
                bool isExpired;

                // This is an exact runtime type check: only ProxyDownloadRequest itself uses
                // ProxyDownloadRequestExpiryDays (30 by default), while the base type,
                // AppDownloadRequest and any subclass of ProxyDownloadRequest use
                // DownloadRequestExpiryDays (60 by default). For example, a proxy request that is
                // 45 days old is removed, while an app request of the same age stays.
                if (downloadRequest.GetType() == typeof(Models.ProxyDownloadRequest))
                    isExpired = (DateTime.Now - downloadRequest.Timestamp).TotalDays >= _downloadModuleCleanupSettingRepository.GetDownloadModuleCleanupSettings().ProxyDownloadRequestExpiryDays;
                else 
                    isExpired = (DateTime.Now - downloadRequest.Timestamp).TotalDays >= _downloadModuleCleanupSettingRepository.GetDownloadModuleCleanupSettings().DownloadRequestExpiryDays;

                if (isExpired)
                {
                    // Removal is by Id, and no try surrounds it, so an exception here ends the
                    // pass.
                    _downloadRequestRepository.RemoveDownloadRequest(downloadRequest.Id);
                }
            }
            _logger.TraceInformation("Completed download requests cleanup");
        }
    }
}
