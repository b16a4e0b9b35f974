/*
 * Provides the download features as a thin layer over the download business and download cache
 * business objects. Request and download calls are forwarded to those objects. The business
 * object's progress event is raised again as this service's own event, with the service as sender.
 * On load it starts resuming unfinished proxy download requests on a background task and, without
 * waiting for that task, resolves completed download requests.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Business;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Events;
using TelroTo.Modules.EventHandlers;

namespace TelroTo.Modules.Download.Services
{
    public class DownloadService : Service, IDownloadService
    {
        #region Members
        private readonly IDownloadBusiness _downloadBusiness;
        private readonly IDownloadCacheBusiness _downloadCacheBusiness;
        #endregion

        #region Public Events
        /// <summary>
        /// Raised for each progress change that the download business reports, once the constructor
        /// has subscribed.
        /// </summary>
        public event EventHandler<DownloadRequestProgressChanged> DownloadRequestProgresssChanged;
        #endregion

        #region Constructors
        public DownloadService(ILogHelperFactory logHelperFactory,
                               IPublisher publisher,
                               IDownloadBusiness downloadBusiness,
                               IDownloadCacheBusiness downloadCacheBusiness)
            : base(logHelperFactory, publisher)
        {
            _downloadBusiness = downloadBusiness;

            _downloadCacheBusiness = downloadCacheBusiness;

            // This subscription is removed in Dispose, so after disposal the business object no
            // longer calls this service's handler.
            _downloadBusiness.DownloadRequestProgressChanged += OnDownloadBusinessDownloadProgressChanged;
        }
        #endregion

        #region Handlers

        private void OnDownloadBusinessDownloadProgressChanged(object sender, DownloadRequestProgressChanged e)
        {
            // The ?. skips raising the event when no handler is attached; the event args are
            // passed on unchanged.
            DownloadRequestProgresssChanged?.Invoke(this, e);
        }
        #endregion

        #region Methods
        public override void OnMessageReceived(object sender, MessageEventArgs args)
        {
        }

        protected override void Dispose(bool disposing)
        {
            _downloadBusiness.DownloadRequestProgressChanged -= OnDownloadBusinessDownloadProgressChanged;
        }

        public override string Name => "DownloadService";

        protected override void OnInitialize()
        {
        }

        protected override void OnLoad()
        {
            // The returned task is not awaited, so resuming proxy requests runs in the background
            // while ResolveCompletedDownloadRequests runs right away; errors from the resume are
            // logged inside the task.
            RetryProxyDownloadRequestsAsync();

            try
            {
                // A failure here is logged and not rethrown, so loading the service still
                // completes.
                _downloadBusiness.ResolveCompletedDownloadRequests();
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, $"Failure while attempting to perform download request state resolution");
            }
        }

        protected override void OnUnload()
        {
        }

        public async Task DownloadAsync(DownloadRequest downloadRequest)
        {
            await _downloadBusiness.DownloadAsync(downloadRequest);
        }

        public async Task DownloadAsync(ProxyDownloadRequest proxyDownloadRequest)
        {
            await _downloadBusiness.DownloadAsync(proxyDownloadRequest);
        }

        public Guid QueueDownload(ProxyDownloadRequest proxyDownloadRequest)
        {
            return _downloadBusiness.QueueDownload(proxyDownloadRequest);
        }

        public DownloadRequest GetDownloadRequest(Guid downloadRequestId)
        {
            return _downloadBusiness.GetDownloadRequest(downloadRequestId);
        }

        public IEnumerable<DownloadRequest> GetDownloadRequests(Func<DownloadRequest, bool> selector = null)
        {
            return _downloadBusiness.GetDownloadRequests(selector);
        }

        public Business.Models.Download GetDownload(int id)
        {
            return _downloadCacheBusiness.GetDownload(id);
        }

        public Business.Models.Download GetDownload(string downloadUrl, string downloadName)
        {
            return _downloadCacheBusiness.GetDownload(downloadUrl, downloadName);
        }

        public IEnumerable<Business.Models.Download> GetDownloads(Func<Business.Models.Download, bool> selector = null)
        {
            return _downloadCacheBusiness.GetDownloads(selector);
        }

        public Guid? GetLegacyDownloadToken()
        {
            return _downloadBusiness.GetLegacyDownloadToken();
        }

        public bool HasAvailableDiskSpaceForGpack(string fileUrl)
        {
            return _downloadBusiness.HasAvailableDiskSpaceForGpack(fileUrl);
        }

        public long GetFileSize(string fileUrl)
        {
            return _downloadBusiness.GetFileSize(fileUrl);
        }

        private Task RetryProxyDownloadRequestsAsync()
        {
            return Task.Run(async () =>
            {
                try
                {
                    // Exact type match rather than an is check: only requests whose runtime type
                    // is ProxyDownloadRequest itself and whose status is Doing are resumed, which
                    // also makes the cast below valid.
                    var downloadRequests = GetDownloadRequests(x => (x.GetType() == typeof(ProxyDownloadRequest)) &&
                                                                    (x.State.Status == DownloadStatus.Doing));

                    // Requests are resumed one at a time, each awaited before the next. An
                    // exception from any one of them ends the loop, so the remaining requests are
                    // not resumed in this run.
                    foreach (var downloadRequest in downloadRequests)
                    {
                        Logger.TraceInformation($"Resuming proxy download request... (Id={downloadRequest.Id}, GpackId={downloadRequest.Download.Id})");
                        var proxyDownloadRequest = (ProxyDownloadRequest)downloadRequest;
                        await DownloadAsync(proxyDownloadRequest);
                    }
                }
                catch (Exception exception)
                {
                    Logger.TraceError(exception, $"An error occured while resuming proxy download requests.");
                }
            });
        }
        #endregion
    }
}
