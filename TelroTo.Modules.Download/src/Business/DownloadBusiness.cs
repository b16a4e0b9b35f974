/*
 * Coordinates gpack downloads for this node, for its own requests or for proxy requests that
 * another node forwards to it. Each request runs on a background task through
 * ProcessDownloadAsync. That method records the request, skips gpacks that are already stored or
 * already being fetched, checks disk space, fetches the file into a temporary folder from a peer
 * or straight from its URL, verifies its signature and moves it into the download folder. Proxy
 * requests first pass validation and take a proxy lock, which is released once processing ends.
 * Peers are asked to download through the current GUS API, with a legacy protocol as fallback.
 * Most waits poll with a growing random back-off up to a cap, and progress is reported through the
 * request repository and the DownloadRequestProgressChanged event.
 */
using TelroTo.Business;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Exceptions;
using TelroTo.Business.Model.Exceptions.Faults;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Signing;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Events;
using TelroTo.Modules.Download.Exceptions;
using TelroTo.Modules.Download.Helpers;
using TelroTo.Modules.Download.Proxies.Gus;
using TelroTo.Modules.Download.Proxies.Gus.Factories;
using TelroTo.Modules.Download.Repositories;
using TelroTo.OnlineServiceProxy;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TelroTo.Common.Constants;
using TelroTo.Common.Models;
using TelroTo.Common.Resources;
using TelroTo.Business.Helpers;

namespace TelroTo.Modules.Download.Business
{
    /// <summary>
    /// Implements IDownloadBusiness without keeping per-request fields. Request records and their
    /// state live in the request repository, the proxy lock in the module state repository, and
    /// stored downloads in the download repository.
    /// </summary>
    public class DownloadBusiness : IDownloadBusiness
    {
        /// <inheritdoc/>
        public event EventHandler<DownloadRequestProgressChanged> DownloadRequestProgressChanged;

        /// <summary>
        /// Logger named after this class, created once by the constructor.
        /// </summary>
        private readonly ILoggerHelper _logger;
        private readonly IFileSigningManager _fileSigningManager;
        /// <summary>
        /// Supplies folder paths, the decrypted web proxy, peer configurations and this node's
        /// unique identifier used in route checks.
        /// </summary>
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IBlobServiceFactory _blobServiceFactory;
        private readonly IGusServiceProxyFactory _gusServiceProxyFactory;
        /// <summary>
        /// Gives the currently active proxy peer or null; used to route size lookups and in the
        /// no-internet check of proxy validation.
        /// </summary>
        private readonly IPeerFinder _peerFinder;
        private readonly IFileHelper _fileHelper;
        private readonly IInternetCheckerSetting _internetCheckerSetting;
        private readonly INetworkServiceFactory _networkServiceFactory;
        /// <summary>
        /// All back-off delays in this class go through this helper.
        /// </summary>
        private readonly IWaitHelper _waitHelper;
        /// <summary>
        /// Holds request records; every state change made here is written through
        /// UpdateDownloadRequest by request id.
        /// </summary>
        private readonly IDownloadRequestRepository _downloadRequestRepository;
        private readonly IDownloadRepository _downloadRepository;
        /// <summary>
        /// SetProxyLock and LegacySetProxyLock take the proxy lock; Reset clears the module state
        /// after a proxy download.
        /// </summary>
        private readonly IDownloadModuleStateRepository _downloadModuleStateRepository;
        private readonly IDownloadHelper _downloadHelper;
        /// <summary>
        /// UseMainAsProxy and MaxRequestForwards decide whether proxy requests may be forwarded to
        /// another peer.
        /// </summary>
        private readonly IMasterGusParameters _masterGusParameters;
        /// <summary>
        /// Static, so all instances in the process share one lock; it guards the parallel-request
        /// check in ProcessDownloadAsync.
        /// </summary>
        private static readonly object ParallelDownloadLock = new object();

        /// <summary>
        /// Stores the injected services; only the logger is created here, through the factory.
        /// </summary>
        public DownloadBusiness(ILogHelperFactory logHelperFactory,
            IUpdaterServiceParameters parameters,
            IFileSigningManager fileSigningManager,
            IBlobServiceFactory blobServiceFactory,
            IGusServiceProxyFactory gusServiceProxyFactory,
            IPeerFinder peerFinder,
            IFileHelper fileHelper,
            IInternetCheckerSetting internetCheckerSetting,
            INetworkServiceFactory networkServiceFactory,
            IWaitHelper waitHelper,
            IDownloadRequestRepository downloadRequestRepository,
            IDownloadRepository downloadRepository,
            IDownloadModuleStateRepository downloadModuleStateRepository,
            IDownloadHelper downloadHelper,
            IMasterGusParameters masterGusParameters)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DownloadBusiness));
            _updaterServiceParameters = parameters;
            _fileSigningManager = fileSigningManager;
            _blobServiceFactory = blobServiceFactory;
            _gusServiceProxyFactory = gusServiceProxyFactory;
            _peerFinder = peerFinder;
            _fileHelper = fileHelper;
            _internetCheckerSetting = internetCheckerSetting;
            _networkServiceFactory = networkServiceFactory;
            _waitHelper = waitHelper;
            _downloadRequestRepository = downloadRequestRepository;
            _downloadRepository = downloadRepository;
            _downloadModuleStateRepository = downloadModuleStateRepository;
            _downloadHelper = downloadHelper;
            _masterGusParameters = masterGusParameters;
        }

        /// <inheritdoc/>
        public async Task DownloadAsync(DownloadRequest downloadRequest)
        {
            // The null-conditional rejects both a null request and a request without a Download.
            if (downloadRequest?.Download == null)
            {
                throw new DownloadModuleException(new Error<DownloadModuleErrorCodes>(DownloadModuleErrorCodes.DownloadRequestFailed, "Invalid download request."));
            }

            // This path takes no proxy lock and runs no upfront internet check; the disk-space
            // check inside ProcessDownloadAsync still applies. Download failures are recorded in
            // the request state, not thrown.
            await TryDownloadAsync(downloadRequest);
        }

        /// <inheritdoc/>
        public async Task DownloadAsync(ProxyDownloadRequest proxyDownloadRequest)
        {
            // Throws DownloadModuleException before any work starts; on success it leaves the
            // proxy lock held for the InternalDownloadAsync call below to release.
            ValidateProxyDownloadRequest(proxyDownloadRequest);

            // Binds to the private InternalDownloadAsync(ProxyDownloadRequest), whose finally
            // block resets the module state.
            await InternalDownloadAsync(proxyDownloadRequest);
        }

        /// <inheritdoc/>
        public Guid QueueDownload(ProxyDownloadRequest proxyDownloadRequest)
        {
            // Validation runs synchronously, so the caller gets rejections as exceptions and the
            // lock is taken before this method returns.
            ValidateProxyDownloadRequest(proxyDownloadRequest);
            // The task is discarded, so the caller follows the download only through the returned
            // id, the request repository and the progress event.
            _ = Task.Run(async () => await InternalDownloadAsync(proxyDownloadRequest));

            // Returns the id the caller put on the request, the same id used for the lock and the
            // repository record.
            return proxyDownloadRequest.Id;
        }

        /// <inheritdoc/>
        public Guid? GetLegacyDownloadToken()
        {
            // A fresh token is offered as lock owner and handed back only when LegacySetProxyLock
            // reports success; otherwise the result is null.
            var downloadToken = Guid.NewGuid();
            return _downloadModuleStateRepository.LegacySetProxyLock(downloadToken) ? (Guid?)downloadToken : null;
        }

        /// <inheritdoc/>
        public bool HasAvailableDiskSpaceForGpack(string fileUrl)
        {
            // Any failure, including a failed remote size lookup, yields false, so callers treat
            // it as no room.
            try
            {
                long fileSize = GetFileSize(fileUrl);
                return HasAvailableDiskSpaceForGpack(fileSize);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while evaluating available disk space for gpack.");
                return false;
            }
        }

        /// <inheritdoc/>
        public DownloadRequest GetDownloadRequest(Guid downloadRequestId)
        {
            return _downloadRequestRepository.GetDownloadRequest(downloadRequestId);
        }

        /// <inheritdoc/>
        public IEnumerable<DownloadRequest> GetDownloadRequests(Func<DownloadRequest, bool> selector = null)
        {
            return _downloadRequestRepository.GetDownloadRequests(selector);
        }

        /// <inheritdoc/>
        public long GetFileSize(string fileUrl)
        {
            try
            {
                // If the active proxy peer has a usable URI, the size request goes through it;
                // otherwise the configured web proxy is set below.
                Peer peer = _peerFinder.GetActiveProxy();
                var uri = new Uri(fileUrl);
                var blobServiceOptions = new BlobServiceOptions
                {
                    BaseAddress = new Uri(uri.GetLeftPart(UriPartial.Authority)),
                    ProxyBaseAddress = peer?.TryGetUri()
                };

                if (blobServiceOptions.ProxyBaseAddress == null)
                {
                    blobServiceOptions.WebProxy = _updaterServiceParameters.GetDecryptedWebProxy();
                }

                // The blob service is rooted at the scheme and authority of the file URL, while
                // the full URL is passed to the size call.
                IBlobService blobService = _blobServiceFactory.GetBlobService(blobServiceOptions);

                return blobService.GetFileSizeFromUrl(fileUrl);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while retrieving gpack file size.");
                // Logged and rethrown; the string overload of HasAvailableDiskSpaceForGpack turns
                // this into false, other callers see the exception.
                throw;
            }
        }

        /// <inheritdoc/>
        public void ResolveCompletedDownloadRequests()
        {
            // Only exact DownloadRequest objects match: the GetType equality excludes
            // ProxyDownloadRequest and other subclasses. Candidates are still Preparing or Doing
            // and have no result yet.
            var downloadRequests = GetDownloadRequests(x => x.GetType() == typeof(DownloadRequest)
                && (x.State.Status == DownloadStatus.Preparing || x.State.Status == DownloadStatus.Doing)
                && x.State.Result == DownloadResult.None);

            foreach (DownloadRequest downloadRequest in downloadRequests)
            {
                // Requests whose file is not present yet are left unchanged.
                if (!_downloadHelper.IsDownloaded(downloadRequest.Download))
                {
                    continue;
                }

                // The download is stored before the request is marked done, so in this method a
                // request becomes Success only after its download entry exists.
                _downloadRepository.AddOrGetExistingDownload(downloadRequest.Download);

                _downloadRequestRepository.UpdateDownloadRequest(downloadRequest.Id, x =>
                {
                    x.State = new DownloadState(DownloadStatus.Done, DownloadResult.Success);
                });

                _logger.TraceInformation($"Changing Download Request result to success for id = {downloadRequest.Id}");
            }
        }

        /// <summary>
        /// Runs checks in a fixed order and throws DownloadModuleException with a specific error
        /// code at the first failure. The proxy lock is taken last, so a request rejected by an
        /// earlier check never holds it.
        /// </summary>
        private void ValidateProxyDownloadRequest(ProxyDownloadRequest proxyDownloadRequest)
        {
            if (proxyDownloadRequest?.Download == null)
            {
                throw new DownloadModuleException(new Error<DownloadModuleErrorCodes>(DownloadModuleErrorCodes.DownloadRequestFailed, "Invalid download request."));
            }

            // With main-as-proxy forwarding on, a request whose route already lists this node is
            // rejected as a forwarding loop.
            if (_masterGusParameters.UseMainAsProxy && IsLoopbackRequest(proxyDownloadRequest))
            {
                _logger.TraceWarning("GUS forwarding loop detected, request denied.");
                throw new DownloadModuleException(new Error<DownloadModuleErrorCodes>(DownloadModuleErrorCodes.DownloadRequestFailedTooManyRedirects, "Too many redirects."));
            }

            // Uses the file size declared on the request, not a remote lookup.
            if (!HasAvailableDiskSpaceForGpack(proxyDownloadRequest.Download.FileSize))
            {
                throw new DownloadModuleException(new Error<DownloadModuleErrorCodes>(DownloadModuleErrorCodes.DownloadRequestFailedMissingDiskSpace, "Missing disk space for download."));
            }

            // Without local internet, the request is still accepted when UseMainAsProxy is on and
            // an active proxy peer exists. Example: no internet, UseMainAsProxy true and a peer
            // found passes; UseMainAsProxy false is rejected.
            if (!HasInternetConnection() && (!_masterGusParameters.UseMainAsProxy || _peerFinder.GetActiveProxy() == null))
            {
                throw new DownloadModuleException(new Error<DownloadModuleErrorCodes>(DownloadModuleErrorCodes.DownloadRequestFailedUnableToDownload, "No internet connection."));
            }

            // When SetProxyLock returns false the request is rejected as busy; a successful call
            // leaves the lock to be released by InternalDownloadAsync.
            if (!_downloadModuleStateRepository.SetProxyLock(proxyDownloadRequest.Id))
            {
                throw new DownloadModuleException(new Error<DownloadModuleErrorCodes>(DownloadModuleErrorCodes.DownloadRequestFailedServiceBusy, "Proxy download state is busy."));
            }
        }

        /// <summary>
        /// Wraps processing so the module state is reset whether processing succeeds or fails,
        /// releasing the lock taken during validation.
        /// </summary>
        private async Task InternalDownloadAsync(ProxyDownloadRequest proxyDownloadRequest)
        {
            try
            {
                await TryDownloadAsync(proxyDownloadRequest);
            }
            finally
            {
                _downloadModuleStateRepository.Reset();
            }
        }

        /// <summary>
        /// Runs the whole download on the thread pool and ends each request in Done with Success or
        /// Failure. Exceptions from processing are logged and not rethrown.
        /// </summary>
        private Task TryDownloadAsync(DownloadRequest downloadRequest)
        {
            return Task.Run(async () =>
            {
                DownloadState downloadState = null;

                try
                {
                    _logger.TraceInformation($"Processing download request... (Id={downloadRequest.Id}, GpackId={downloadRequest.Download.Id})");
                    await ProcessDownloadAsync(downloadRequest);
                    downloadState = new DownloadState(DownloadStatus.Done, DownloadResult.Success);
                    // Runs after the success state is chosen; if storing the download throws, the
                    // catch replaces the state with Failure.
                    _downloadRepository.AddOrReplaceExistingDownload(downloadRequest.Download);
                }
                catch (Exception ex)
                {
                    _logger.TraceError(ex, $"Gpack download failed. (Id={downloadRequest.Id}, GpackId={downloadRequest.Download.Id})");
                    downloadState = new DownloadState(DownloadStatus.Done, DownloadResult.Failure);
                }
                finally
                {
                    // Written in finally so both paths store the final state before listeners are
                    // notified.
                    _downloadRequestRepository.UpdateDownloadRequest(downloadRequest.Id, request => request.State = downloadState);
                    _logger.TraceInformation($"Download request completed. (Id={downloadRequest.Id}, GpackId={downloadRequest.Download.Id}, Result={downloadRequest.State.Result})");
                    //Notify download completed
                    InvokeDownloadRequestProgressChanged(downloadRequest.Id);
                }
            });
        }

        /// <summary>
        /// Logs and swallows exceptions from subscribers, so a failing handler cannot fail a
        /// download or a progress update.
        /// </summary>
        private void InvokeDownloadRequestProgressChanged(Guid downloadRequestId)
        {
            try
            {
                DownloadRequestProgressChanged?.Invoke(this, new DownloadRequestProgressChanged(downloadRequestId));
            }
            catch (Exception e)
            {
                _logger.TraceError(e, $"Failed to notify that download request progress changed. DownloadRequestId={downloadRequestId}");
            }
        }

        /// <summary>
        /// Throws on any failure. Returning normally means the gpack is available locally: it was
        /// already stored, a parallel request fetched it, or it was downloaded and verified here.
        /// </summary>
        private async Task ProcessDownloadAsync(DownloadRequest downloadRequest)
        {
            // The request is stored first because every later UpdateDownloadRequest call looks it
            // up by id.
            _downloadRequestRepository.AddOrReplaceExistingDownloadRequest(downloadRequest);

            // A gpack found by id or by URL and name is not fetched again; the request is tagged
            // AlreadyDownloaded and TryDownloadAsync marks it Success.
            if (IsGpackDownloaded(downloadRequest.Download))
            {
                _logger.TraceInformation($"Download is already downloaded. (Id={downloadRequest.Id}, GpackId={downloadRequest.Download.Id})");
                _downloadRequestRepository.UpdateDownloadRequest(downloadRequest.Id, request => request.ErrorCodes.Add(DownloadErrorCode.AlreadyDownloaded));
                return;
            }

            DownloadRequest parallelDownloadRequest;
            // The check for a parallel request and the change to Doing happen under one lock, so
            // two requests for the same gpack cannot both miss each other.
            lock (ParallelDownloadLock)
            {
                parallelDownloadRequest = GetParallelDownloadRequest(downloadRequest);
                _downloadRequestRepository.UpdateDownloadRequest(downloadRequest.Id, request => request.State = new DownloadState(DownloadStatus.Doing, DownloadResult.None, 0d));
            }
            // When another request for the same gpack is running, this one waits for that
            // request's outcome instead of downloading twice. A proxy request whose route already
            // contains this node skips the wait and downloads itself.
            if (parallelDownloadRequest != null && !(downloadRequest is ProxyDownloadRequest proxyDownloadRequest && IsLoopbackRequest(proxyDownloadRequest)))
            {
                _logger.TraceInformation($"Existing download currently processing for the requested gpack. (Id={parallelDownloadRequest.Id}, GpackId={parallelDownloadRequest.Download.Id})");
                _downloadRequestRepository.UpdateDownloadRequest(downloadRequest.Id, request => request.State = new DownloadState(DownloadStatus.Doing, DownloadResult.None, 0d));

                // False covers failure, a missing record, a polling error and the two-hour limit;
                // each becomes a DownloadException.
                if (!await TryWaitForDownloadAsync(parallelDownloadRequest.Id))
                {
                    throw new DownloadException(CommonResources.STE_ONLINE_GPACK_DOWNLOAD_FAILED, new CustomFault(CommonResources.STE_ONLINE_GPACK_DOWNLOAD_FAILED));
                }

                return;
            }

            try
            {
                // The non-proxy entry point has no earlier space check, so this is where it is
                // enforced.
                ValidateDiskSpace(downloadRequest.Download.FileSize);
            }
            catch (MissingDiskSpaceException)
            {
                // The error code is attached before rethrowing, so the stored request keeps the
                // failure reason.
                _downloadRequestRepository.UpdateDownloadRequest(downloadRequest.Id, request => request.ErrorCodes.Add(DownloadErrorCode.MissingDiskSpace));
                throw;
            }

            _logger.TraceInformation(CommonResources.STE_LOG_DOWNLOADING_GPACK, $"{downloadRequest.Download.Id}: {downloadRequest.Download.Name}");
            // Both target folders are created if missing before any file is written.
            TryCreateDownloadDirectories();

            // Writes Doing again, this time through the two-argument DownloadState constructor,
            // before the transfer starts.
            _downloadRequestRepository.UpdateDownloadRequest(downloadRequest.Id, request => request.State = new DownloadState(DownloadStatus.Doing, DownloadResult.None));

            // The exact-type test sends proxy requests down the proxy path. Because
            // downloadRequest is typed DownloadRequest, the other branch binds to the private
            // Task<bool> InternalDownloadAsync(DownloadRequest), not the proxy overload.
            var isSuccessful = downloadRequest.GetType() == typeof(ProxyDownloadRequest)
                ? await InternalDownloadAsProxyAsync(downloadRequest as ProxyDownloadRequest)
                : await InternalDownloadAsync(downloadRequest);

            if (isSuccessful)
            {
                _logger.TraceInformation("Download completed, validating Gpack...");

                try
                {
                    // The signature is checked on the temporary file before any move, so a file
                    // that fails the check does not reach the download folder;
                    // ValidateGpackSignature deletes it.
                    ValidateGpackSignature(GetTempDownloadPath(downloadRequest.Download));

                }
                catch (CustomException)
                {
                    _downloadRequestRepository.UpdateDownloadRequest(downloadRequest.Id, request => request.ErrorCodes.Add(DownloadErrorCode.InvalidDownloadSignaure));
                    throw;
                }

                MoveToDownloadFolder(downloadRequest.Download);
            }
            else
            {
                // A false result from either download path becomes a DownloadException, which
                // marks the request as failed.
                throw new DownloadException(CommonResources.STE_ONLINE_GPACK_DOWNLOAD_FAILED, new CustomFault(CommonResources.STE_ONLINE_GPACK_DOWNLOAD_FAILED));
            }
        }

        /// <summary>
        /// Measures free space against the configured DownloadSettings.DownloadPath.
        /// </summary>
        private bool HasAvailableDiskSpaceForGpack(long fileSize)
        {
            return _fileHelper.HasAvailableSpace(fileSize, _updaterServiceParameters.DownloadSettings.DownloadPath);
        }

        /// <summary>
        /// Returns false at once when internet use is disabled in settings. Otherwise it pings the
        /// configured host names, then falls back to an HTTP check of the configured URLs, and
        /// returns true on the first success. An exception from either check counts as no
        /// connection.
        /// </summary>
        private bool HasInternetConnection()
        {
            if (_internetCheckerSetting.InternetDisabled)
            {
                return false;
            }

            var networkServiceOptions = new NetworkServiceOptions { WebProxy = _updaterServiceParameters.GetDecryptedWebProxy() };
            INetworkService networkService = _networkServiceFactory.GetNetworkService(networkServiceOptions);

            // A local function, so a ping exception becomes false and the HTTP fallback still
            // runs.
            bool IsDnsReachable()
            {
                try
                {
                    return networkService.Ping(_internetCheckerSetting.HostNames, _internetCheckerSetting.Timeout);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            if (IsDnsReachable())
            {
                _logger.TraceInformation("Local internet connection detected");
                return true;
            }

            try
            {
                // A second service is fetched with the same options for the HTTP check.
                networkService = _networkServiceFactory.GetNetworkService(networkServiceOptions);
                if (networkService.HttpConnectionCheck(_internetCheckerSetting.Urls))
                {
                    _logger.TraceDebug("Local internet connection detected");
                    return true;
                }

                _logger.TraceDebug("No internet connection detected");
                return false;
            }
            catch (Exception)
            {
                _logger.TraceDebug("No internet connection detected");
                return false;
            }
        }

        /// <summary>
        /// Blocks on the asynchronous Verify call. A false result and an exception are both treated
        /// as an invalid signature: the file is deleted, a failed delete is only logged, and a
        /// CustomException is thrown, which ProcessDownloadAsync maps to InvalidDownloadSignaure.
        /// </summary>
        private void ValidateGpackSignature(string gpackFilePath)
        {
            try
            {
                bool isValidSignature = _fileSigningManager.Verify(gpackFilePath).Result;
                string logMessage = isValidSignature ? CommonResources.STE_LOG_VALID_GPACK_SIGNATURE : CommonResources.STE_LOG_INVALID_GPACK_SIGNATURE;

                _logger.TraceDebug(string.Format(logMessage, gpackFilePath));

                if (isValidSignature)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, string.Format(CommonResources.STE_LOG_ERROR_WHILE_VALIDATING_SIGNATURE, gpackFilePath));
            }

            try
            {
                File.Delete(gpackFilePath);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_REMOVE_GPACK);
            }

            throw new CustomException(CommonResources.STE_FAILURE_INVALID_GPACK_SIGNATURE, new CustomFault(CommonResources.STE_FAILURE_INVALID_GPACK_SIGNATURE));
        }

        /// <summary>
        /// Moves the file from the temporary folder to downloadFilePath plus ".tmp" and then
        /// renames it there, so the final name appears only once the whole file is in the download
        /// folder.
        /// </summary>
        private void MoveToDownloadFolder(Models.Download download)
        {
            string tempDownloadFilePath = GetTempDownloadPath(download);
            string downloadFilePath = _downloadHelper.GetDownloadPath(download);
            string tempFilePathInDownloadFolder = downloadFilePath + ".tmp";

            // A previous copy is deleted first, because File.Move throws when the destination
            // already exists. If the delete fails, the error is only logged and the move below
            // fails, is logged and is rethrown.
            if (File.Exists(downloadFilePath))
            {
                try
                {
                    File.Delete(downloadFilePath);
                }
                catch (Exception ex)
                {
                    _logger.TraceError(ex, $"Failed to remove previously downloaded gpack Id={download.Id}");
                }
            }

            try
            {
                File.Move(tempDownloadFilePath, tempFilePathInDownloadFolder);

                // The rename runs only when the first move left the .tmp file in place.
                if (File.Exists(tempFilePathInDownloadFolder))
                {
                    File.Move(tempFilePathInDownloadFolder, downloadFilePath);
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_MOVE_GPACK);
                throw;
            }
        }

        /// <summary>
        /// Polls the local repository for another request's result. It returns true on Success, and
        /// false on Failure, a missing record, a read error or the two-hour limit. Between polls it
        /// waits 30 s, then adds 30 to 59 s each round, capped at 180 s. Example: 30, then
        /// 30+42=72, then 72+55=127, then 127+58=185 capped to 180.
        /// </summary>
        private async Task<bool> TryWaitForDownloadAsync(Guid downloadRequestId)
        {
            // Restrict download expiry time
            DateTime downloadExpiryTime = DateTime.UtcNow.AddHours(2);
            // Wait no more then 3min
            var maxWait = TimeSpan.FromSeconds(180);
            var currentWait = TimeSpan.FromSeconds(30);

            while ((downloadExpiryTime - DateTime.UtcNow).TotalSeconds >= 0)
            {
                try
                {
                    DownloadRequest downloadRequest = _downloadRequestRepository.GetDownloadRequest(downloadRequestId);

                    if (downloadRequest == null)
                    {
                        return false;
                    }

                    // A null state or a result of None falls through to another wait.
                    switch (downloadRequest.State?.Result)
                    {
                        case DownloadResult.Failure:
                            return false;
                        case DownloadResult.Success:
                            return true;
                    }
                }
                catch (Exception e)
                {
                    _logger.TraceInformation(e, "Failed to verify if Gpack has completed downloading locally.");
                    // A read error ends polling, and the method returns false.
                    break;
                }

                await _waitHelper.WaitAsync(currentWait);

                // Random.Next(30, 60) yields 30 to 59, because the upper bound is exclusive.
                var randonSeed = new Random();
                int seed = randonSeed.Next(30, 60);

                currentWait = currentWait.Add(TimeSpan.FromSeconds(seed));

                if (currentWait.TotalSeconds > maxWait.TotalSeconds)
                {
                    currentWait = maxWait;
                }
            }

            return false;
        }

        /// <summary>
        /// First picks a peer URI that has, or has agreed to fetch, the gpack; null means no peer
        /// can serve it, and false is returned at once. Then up to three attempts each check that
        /// the file is present on the peer and download it into the temporary path, returning true
        /// on the first success.
        /// </summary>
        private async Task<bool> TryDownloadGpackFromPeerAsync(DownloadRequest downloadRequest)
        {
            string gpackDownloadUri = GetGpackDownloadUri(downloadRequest.Download);

            if (gpackDownloadUri == null)
            {
                return false;
            }

            int attemptsCount = 1;
            var currentWait = TimeSpan.FromMinutes(1);

            while (attemptsCount <= 3)
            {
                try
                {
                    _logger.TraceInformation($"Attempting to download requested gpack from proxy... %%(Url={gpackDownloadUri}, Attempt={attemptsCount}/{3})%%");

                    if (IsGpackDownloaded(gpackDownloadUri))
                    {
                        _logger.TraceInformation("Proxy has downloaded requested gpack. Attempting to download %%(Url=" + gpackDownloadUri + ")%%");

                        // Default options with no proxy settings; the full peer URI is passed to
                        // TryDownloadAsync below.
                        var blobServiceOptions = new BlobServiceOptions();

                        IBlobService blobService = _blobServiceFactory.GetBlobService(blobServiceOptions);
                        EventHandler<TelroTo.OnlineServiceProxy.Models.Online.Events.DownloadProgressChanged> progressChangedHandler =
                            (sender, args) => BlobServiceOnDownloadProgressChanged(sender, args, downloadRequest.Id);

                        bool isSuccessful;

                        try
                        {
                            // The handler is attached only for this transfer and removed in
                            // finally, even when the transfer throws.
                            blobService.DownloadProgressChanged += progressChangedHandler;

                            isSuccessful = await blobService.TryDownloadAsync(gpackDownloadUri, GetTempDownloadPath(downloadRequest.Download));
                        }
                        finally
                        {
                            blobService.DownloadProgressChanged -= progressChangedHandler;
                        }

                        if (isSuccessful)
                        {
                            _logger.TraceInformation("Download from proxy completed successfully %%(Url=" + gpackDownloadUri + ")%%");
                            return true;
                        }
                    }
                    else
                    {
                        _logger.TraceInformation("Proxy did not download requested gpack. A new attempt will begin shortly... %%(Url=" + gpackDownloadUri + ")%%");
                    }
                }
                catch (Exception e)
                {
                    _logger.TraceError(e, "Failed to download requested gpack from proxy. A new attempt will begin shortly... %%(Url=" + gpackDownloadUri + ")%%");
                }

                attemptsCount++;

                await _waitHelper.WaitAsync(currentWait);

                var randomWait = new Random();
                // Random.Next(2, 3) returns 2 because the upper bound is exclusive, so the wait
                // grows by two minutes per round: 1, 3 and 5 minutes after attempts one, two and
                // three.
                int currentWaitRandom = randomWait.Next(2, 3);

                currentWait = currentWait.Add(TimeSpan.FromMinutes(currentWaitRandom));
            }

            return false;
        }

        /// <summary>
        /// Turns a blob progress event into a fraction between 0 and 1, rounded to two places. It
        /// stores that fraction as Doing progress and raises the progress event. Example: 1,250,000
        /// of 5,000,000 bytes gives 0.25, logged as 25%. Errors are caught and logged here, so they
        /// do not reach the blob service's transfer.
        /// </summary>
        private void BlobServiceOnDownloadProgressChanged(object sender, TelroTo.OnlineServiceProxy.Models.Online.Events.DownloadProgressChanged e, Guid downloadRequestId)
        {
            try
            {
                double progressPercentage = Math.Round((double)e.BytesDownloaded / e.BytesToDownload, 2);
                _downloadRequestRepository.UpdateDownloadRequest(downloadRequestId,
                    request => request.State = new DownloadState(DownloadStatus.Doing, DownloadResult.None,
                        progressPercentage));
                InvokeDownloadRequestProgressChanged(downloadRequestId);
                _logger.TraceDebug($"Download progress received DownloadRequestId={downloadRequestId}, Progress={(int)(progressPercentage * 100)}%");
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to set download progress.");
            }
        }

        /// <summary>
        /// Tries configured peers with active ones first; OrderBy is stable, so the rest keep their
        /// configured order. Local-machine peers are skipped. A peer that already has the file is
        /// returned at once; otherwise it is asked to download, which blocks through .Result until
        /// that peer finishes or gives up. Returns null when no peer succeeds.
        /// </summary>
        private string GetGpackDownloadUri(Models.Download download)
        {
            foreach (PeerConfiguration peerConfiguration in _updaterServiceParameters.PeerConfigurations.OrderBy(x => x.Active ? 0 : 1))
            {
                string peerHostname = peerConfiguration.Identifier;

                if (IsLocalMachine(peerHostname))
                {
                    continue;
                }

                string gpackDownloadUri = GetGpackDownloadUri(peerHostname, download);

                if (IsGpackDownloaded(gpackDownloadUri))
                {
                    _logger.TraceDebug("Gpack already downloaded on proxy. (Url=%%" + gpackDownloadUri + "%%)");
                    return gpackDownloadUri;
                }

                if (TryRequestPeerToDownload(peerHostname, download).Result)
                {
                    return gpackDownloadUri;
                }
            }

            return null;
        }

        /// <summary>
        /// Asks the GUS service at the hostname whether it is this machine; on any error the peer
        /// counts as remote and is tried.
        /// </summary>
        private bool IsLocalMachine(string hostname)
        {
            try
            {
                var gusServiceOptions = new GusServiceOptions { BaseAddress = TryGetGusUri(hostname) };
                return _gusServiceProxyFactory.GetGusServiceProxy(gusServiceOptions).IsLocal();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_VERIFY_IS_PEER_LOCAL);
                return false;
            }
        }

        /// <summary>
        /// Builds the peer's shared-gpack URL from the formatted
        /// GlobalConstants.REST_API_PEER_URL_HTTPS base, then SharedGpacks/, then the gpack file
        /// name.
        /// </summary>
        private string GetGpackDownloadUri(string hostname, Models.Download download)
        {
            string peerDownloadCachePath = GetPeerDownloadCachePath(hostname);
            string gpackFileName = GetGpackFileName(download);

            return peerDownloadCachePath + gpackFileName;
        }

        private string GetPeerDownloadCachePath(string hostname)
        {
            return string.Format(GlobalConstants.REST_API_PEER_URL_HTTPS, hostname) + "SharedGpacks/";
        }

        /// <summary>
        /// Drops the URL's extension and appends .gpack; a URL ending in pack1.zip gives
        /// pack1.gpack. Name is used only when GetFileNameWithoutExtension returns null.
        /// </summary>
        private string GetGpackFileName(Models.Download download)
        {
            return (Path.GetFileNameWithoutExtension(download.DownloadUrl) ?? download.Name) + ".gpack";
        }

        /// <summary>
        /// A file counts as present only when its reported size is above zero; a zero size or any
        /// error means absent. No proxy is set on this blob service.
        /// </summary>
        private bool IsGpackDownloaded(string gpackDownloadUri)
        {
            try
            {
                Uri uri = new Uri(gpackDownloadUri);

                var blobServiceOptions = new BlobServiceOptions
                {
                    BaseAddress = new Uri(uri.GetLeftPart(UriPartial.Authority))
                };

                IBlobService blobService = _blobServiceFactory.GetBlobService(blobServiceOptions);
                return blobService.GetFileSizeFromUrl(gpackDownloadUri) > 0;
            }
            catch (Exception)
            {
                _logger.TraceInformation("Unable to retrieve Gpack file size. Proxy currently downloading the Gpack or no response from cloud storage.");
                return false;
            }
        }

        /// <summary>
        /// Builds an HTTPS URI for the hostname on port 4595, or returns null when that is not a
        /// valid absolute URI.
        /// </summary>
        public Uri TryGetGusUri(string hostname)
        {
            if (!Uri.TryCreate($"{Uri.UriSchemeHttps}://{hostname}:4595", UriKind.Absolute, out Uri uri))
            {
                return null;
            }

            return uri;
        }

        /// <summary>
        /// Asks a peer through the GUS API to download the gpack, then waits for that peer's
        /// request to finish. A busy peer (ServiceBusy) is retried with back-off for up to 30
        /// minutes. A not-found response or any other non-module exception falls back to the legacy
        /// protocol, and any other DownloadModuleException code ends with false.
        /// </summary>
        private async Task<bool> TryRequestPeerToDownload(string hostname, Models.Download download)
        {
            var continueErrorCodes = new List<DownloadModuleErrorCodes>
            {
                DownloadModuleErrorCodes.DownloadRequestFailedServiceBusy
            };

            DateTime getDownloadTokenExpiryTime = DateTime.UtcNow.AddMinutes(30);
            // Wait no more then 5min
            var maxWait = TimeSpan.FromSeconds(300);
            var currentWait = TimeSpan.FromSeconds(30);

            try
            {
                // If this node is serving a proxy request for the same gpack, that request's route
                // ids are sent along with this node's identifier as GusId.
                ProxyDownloadRequest proxyDownloadRequest = _downloadRequestRepository.GetDownloadRequests(x => x.Download.IdEquals(download.Id) && x.State.Status == DownloadStatus.Doing)
                    .OfType<ProxyDownloadRequest>().FirstOrDefault();

                var gusRequest = new GusServiceOptions
                {
                    BaseAddress = TryGetGusUri(hostname),
                    GusId = _updaterServiceParameters.UniqueIdentifier,
                    GusRouteIds = proxyDownloadRequest?.GusRouteIds ?? Enumerable.Empty<string>()
                };

                if (_gusServiceProxyFactory.GetGusServiceProxy(gusRequest).IsLocal())
                {
                    return false;
                }

                while ((getDownloadTokenExpiryTime - DateTime.UtcNow).TotalSeconds >= 0)
                {
                    _logger.TraceInformation($"Attempting to request proxy to download Gpack... (%%Proxy={hostname}, %%GpackId={download.Id})");
                    Exception exception = null;
                    // errno records which handler ran: 0 for a busy peer, 1 for not found, 2 for
                    // any other exception.
                    int errno = 0;
                    try
                    {
                        Guid downloadRequestId = _gusServiceProxyFactory.GetGusServiceProxy(gusRequest).DownloadRequest(download.Id);
                        // When the peer accepts, it returns its request id, and the result is
                        // whatever the completion poll reports.
                        return await HasProxyCompletedDownload(hostname, downloadRequestId);
                    }
                    catch (ResourceNotFoundException e)
                    {
                        exception = e;
                        errno = 1;
                    }
                    catch (DownloadModuleException e)
                    {
                        // Only codes listed in continueErrorCodes leave errno at 0 and lead to
                        // another attempt.
                        if (!continueErrorCodes.Contains(e.Error.ErrorCode))
                        {
                            _logger.TraceError(e, "Download request failed");
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        exception = e;
                        errno = 2;
                    }

                    switch (errno)
                    {
                        case 1:
                            {
                                var ex = (ResourceNotFoundException)exception;
                                _logger.TraceWarning(ex, "Download request failed, falling back to legacy download request.");
                                return await LegacyTryRequestPeerToDownload(hostname, download);
                            }
                        case 2:
                            {

                                var ex = exception;
                                _logger.TraceError(ex, "Download request failed, falling back to legacy download request.");
                                return await LegacyTryRequestPeerToDownload(hostname, download);
                            }
                        // Busy peer: wait 30 s, then add 30 to 59 s per round, capped at 300 s,
                        // e.g. 30, 75, 131, 176 and so on up to 300.
                        default:
                            exception = null;
                            _logger.TraceInformation("Proxy is busy. Waiting to try again...");

                            await _waitHelper.WaitAsync(currentWait);

                            var randonSeed = new Random();
                            int seed = randonSeed.Next(30, 60);

                            currentWait = currentWait.Add(TimeSpan.FromSeconds(seed));

                            if (currentWait.TotalSeconds > maxWait.TotalSeconds)
                            {
                                currentWait = maxWait;
                            }

                            break;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_RETRIEVE_PEER_DOWNLOAD_URL);
                return false;
            }
        }

        /// <summary>
        /// First confirms that the peer is remote, online and has room for the file. It then asks
        /// for a download token for up to 30 minutes. An empty token means busy and triggers the
        /// same 30 s to 300 s back-off. With a token it sends the download request and polls for
        /// the file; any exception yields false.
        /// </summary>
        private async Task<bool> LegacyTryRequestPeerToDownload(string hostname, Models.Download download)
        {
            // Restriction for the token life.
            DateTime getDownloadTokenExpiryTime = DateTime.UtcNow.AddMinutes(30);
            // Wait no more then 5min
            var maxWait = TimeSpan.FromSeconds(300);
            var currentWait = TimeSpan.FromSeconds(30);

            try
            {
                var gusRequest = new GusServiceOptions
                {
                    BaseAddress = TryGetGusUri(hostname)
                };

                if (_gusServiceProxyFactory.GetGusServiceProxy(gusRequest).IsLocal())
                {
                    return false;
                }

                if (!_gusServiceProxyFactory.GetGusServiceProxy(gusRequest).LegacyHasInternetConnection())
                {
                    return false;
                }

                if (!_gusServiceProxyFactory.GetGusServiceProxy(gusRequest).LegacyHasDiskSpace(download.DownloadUrl))
                {
                    return false;
                }

                while ((getDownloadTokenExpiryTime - DateTime.UtcNow).TotalSeconds >= 0)
                {
                    _logger.TraceInformation("LEGACY: Attempting to request proxy to download Gpack...");
                    string downloadToken = _gusServiceProxyFactory.GetGusServiceProxy(gusRequest).LegacyGetDownloadToken();

                    if (!string.IsNullOrWhiteSpace(downloadToken))
                    {
                        if (!LegacyDownloadRequest(hostname, downloadToken, download))
                        {
                            return false;
                        }

                        return await LegacyHasProxyCompletedDownload(hostname, download);
                    }

                    _logger.TraceInformation("LEGACY: Proxy is busy. Waiting to try again...");

                    await _waitHelper.WaitAsync(currentWait);

                    var randonSeed = new Random();
                    int seed = randonSeed.Next(30, 60);

                    currentWait = currentWait.Add(TimeSpan.FromSeconds(seed));

                    if (currentWait.TotalSeconds > maxWait.TotalSeconds)
                    {
                        currentWait = maxWait;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_RETRIEVE_PEER_DOWNLOAD_URL);
                return false;
            }
        }

        /// <summary>
        /// Sends the gpack description and the token in one wrapper; true means only that the call
        /// did not throw.
        /// </summary>
        private bool LegacyDownloadRequest(string hostname, string downloadToken, Models.Download download)
        {
            try
            {
                var gusRequest = new GusServiceOptions
                {
                    BaseAddress = TryGetGusUri(hostname)
                };
                IGusServiceProxy gusServiceProxy = _gusServiceProxyFactory.GetGusServiceProxy(gusRequest);
                var gpackItemAndRegexWrapper = new GpackItemAndRegexWrapper
                {
                    GpackItem = new TelroTo.Business.Model.Items.GpackItem
                    {
                        Id = download.Id,
                        Name = download.Name,
                        DownloadUrl = download.DownloadUrl,
                        FileSize = download.FileSize
                    },
                    Token = downloadToken
                };
                gusServiceProxy.LegacyDownloadRequest(gpackItemAndRegexWrapper);

                return true;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_REQUEST_PEER_TO_DOWNLOAD);
                return false;
            }
        }

        /// <summary>
        /// Throws MissingDiskSpaceException, which ProcessDownloadAsync catches to tag the request
        /// before rethrowing.
        /// </summary>
        private void ValidateDiskSpace(long fileSize)
        {
            if (!HasAvailableDiskSpaceForGpack(fileSize))
            {
                throw new MissingDiskSpaceException(
                    CommonResources.STE_MISSING_DISK_SPACE_FOR_DOWNLOAD,
                    new DownloadFault(CommonResources.STE_MISSING_DISK_SPACE_FOR_DOWNLOAD));
            }
        }

        /// <summary>
        /// Creates the OnlineGpackFolderPath used for temporary downloads and the
        /// SharedGpackFolderPath when either is absent.
        /// </summary>
        private void TryCreateDownloadDirectories()
        {
            if (!Directory.Exists(_updaterServiceParameters.OnlineGpackFolderPath))
            {
                Directory.CreateDirectory(_updaterServiceParameters.OnlineGpackFolderPath);
            }

            if (!Directory.Exists(_updaterServiceParameters.SharedGpackFolderPath))
            {
                Directory.CreateDirectory(_updaterServiceParameters.SharedGpackFolderPath);
            }
        }

        /// <summary>
        /// Because ?? binds looser than +, name plus .gpack is used only when GetFileName returns
        /// null; otherwise the URL's file name keeps its own extension.
        /// </summary>
        private string GetTempDownloadPath(Models.Download download)
        {
            return Path.Combine(_updaterServiceParameters.OnlineGpackFolderPath, Path.GetFileName(download.DownloadUrl) ?? download.Name + ".gpack");
        }

        /// <summary>
        /// A download counts as present when the repository has an entry either by id or by URL and
        /// name.
        /// </summary>
        private bool IsGpackDownloaded(Models.Download download)
        {
            if (_downloadRepository.GetDownload(download.Id) != null)
            {
                return true;
            }

            if (_downloadRepository.GetDownload(download.DownloadUrl, download.Name) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds another request for the same gpack id in Doing state, or null.
        /// ProcessDownloadAsync calls it while holding ParallelDownloadLock.
        /// </summary>
        private DownloadRequest GetParallelDownloadRequest(DownloadRequest downloadRequest)
        {
            var downloadParallelRequests = _downloadRequestRepository.GetDownloadRequests(x => x.Id != downloadRequest.Id
                && x.Download.IdEquals(downloadRequest.Download.Id)
                && x.State.Status == DownloadStatus.Doing);

            return downloadParallelRequests.FirstOrDefault();
        }

        /// <summary>
        /// Tries a peer first. When that fails and local internet works, the file is fetched
        /// straight from its URL through the configured web proxy. With neither, the request is
        /// tagged MissingProxyAndInternetConnection and a DownloadException is thrown.
        /// </summary>
        private async Task<bool> InternalDownloadAsync(DownloadRequest downloadRequest)
        {

            bool isSuccessful = await TryDownloadGpackFromPeerAsync(downloadRequest);

            if (!isSuccessful)
            {
                if (HasInternetConnection())
                {
                    _logger.TraceInformation("Failed to download Gpack from proxy, falling back to local internet connection.");
                    _logger.TraceInformation("Starting download... %%(Url=" + downloadRequest.Download.DownloadUrl + ")%%");
                    var downloadServiceOptions = new BlobServiceOptions
                    {
                        WebProxy = _updaterServiceParameters.GetDecryptedWebProxy()
                    };

                    IBlobService blobService = _blobServiceFactory.GetBlobService(downloadServiceOptions);
                    EventHandler<TelroTo.OnlineServiceProxy.Models.Online.Events.DownloadProgressChanged> progressChangedHandler =
                        (sender, args) => BlobServiceOnDownloadProgressChanged(sender, args, downloadRequest.Id);
                    try
                    {
                        blobService.DownloadProgressChanged += progressChangedHandler;
                        isSuccessful = await blobService.TryDownloadAsync(downloadRequest.Download.DownloadUrl, GetTempDownloadPath(downloadRequest.Download));
                    }
                    finally
                    {
                        blobService.DownloadProgressChanged -= progressChangedHandler;
                    }
                }
                else
                {
                    _downloadRequestRepository.UpdateDownloadRequest(downloadRequest.Id, request => request.ErrorCodes.Add(DownloadErrorCode.MissingProxyAndInternetConnection));
                    throw new DownloadException(CommonResources.STE_FAILURE_NO_PEERS_FOUND, new CustomFault(CommonResources.STE_FAILURE_NO_PEERS_FOUND));
                }
            }

            // False here means the direct transfer reported failure.
            return isSuccessful;
        }

        /// <summary>
        /// Forwards to a peer first only when main-as-proxy is on and the route is below the
        /// forward limit. Otherwise, or when the peer fails, it downloads directly from the URL
        /// through the configured web proxy.
        /// </summary>
        private async Task<bool> InternalDownloadAsProxyAsync(ProxyDownloadRequest proxyDownloadRequest)
        {
            if (_masterGusParameters.UseMainAsProxy && IsRequestForwardingAllowed(proxyDownloadRequest))
            {
                _logger.TraceInformation("Main proxy detected, downloading Gpack from proxy...");

                if (await TryDownloadGpackFromPeerAsync(proxyDownloadRequest))
                {
                    return true;
                }
            }

            _logger.TraceInformation("Starting download as proxy... %%(Url=" + proxyDownloadRequest.Download.DownloadUrl + ")%%");

            var downloadServiceOptions = new BlobServiceOptions
            {
                WebProxy = _updaterServiceParameters.GetDecryptedWebProxy()
            };

            IBlobService blobService = _blobServiceFactory.GetBlobService(downloadServiceOptions);
            EventHandler<TelroTo.OnlineServiceProxy.Models.Online.Events.DownloadProgressChanged> progressChangedHandler =
                (sender, args) => BlobServiceOnDownloadProgressChanged(sender, args, proxyDownloadRequest.Id);
            try
            {
                blobService.DownloadProgressChanged += progressChangedHandler;
                return await blobService.TryDownloadAsync(proxyDownloadRequest.Download.DownloadUrl, GetTempDownloadPath(proxyDownloadRequest.Download));
            }
            finally
            {
                blobService.DownloadProgressChanged -= progressChangedHandler;
            }
        }

        /// <summary>
        /// Case-insensitive match of this node's identifier against the request's route ids; true
        /// means the request has already passed through this node.
        /// </summary>
        private bool IsLoopbackRequest(ProxyDownloadRequest proxyDownloadRequest)
        {
            string currentGusIdentifier = _updaterServiceParameters.UniqueIdentifier;

            if (proxyDownloadRequest.GusRouteIds.Contains(currentGusIdentifier, StringComparer.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Example: with MaxRequestForwards 3, a route of 3 ids gives 3 &gt;= 3, so forwarding
        /// stops and the caller downloads directly; a route of 2 ids is allowed.
        /// </summary>
        private bool IsRequestForwardingAllowed(ProxyDownloadRequest proxyDownloadRequest)
        {
            int count = proxyDownloadRequest.GusRouteIds.Count();

            if (count >= _masterGusParameters.MaxRequestForwards)
            {
                _logger.TraceWarning($"Maximum request forward reached ({count}), fallback to local internet connection.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Polls the peer's shared path for the gpack file for up to three hours with the 30 s to
        /// 300 s back-off. Returns true once the file reports a size above zero, and false on
        /// timeout or a check error.
        /// </summary>
        private async Task<bool> LegacyHasProxyCompletedDownload(string hostname, Models.Download download)
        {
            // Restrict download expiry time
            DateTime downloadExpiryTime = DateTime.UtcNow.AddHours(3);
            // Wait no more then 5min
            var maxWait = TimeSpan.FromSeconds(300);
            var currentWait = TimeSpan.FromSeconds(30);
            string gpackDownloadUri = GetGpackDownloadUri(hostname, download);

            _logger.TraceInformation("Waiting for Proxy to complete requested download (Legacy call). %%(Url=" + gpackDownloadUri + ")%%");

            while ((downloadExpiryTime - DateTime.UtcNow).TotalSeconds >= 0)
            {
                try
                {
                    if (IsGpackDownloaded(gpackDownloadUri))
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    _logger.TraceWarning(e, "Failed to verify if Proxy completed requested downloaded (Legacy call). %%(Url=" + gpackDownloadUri + ")%%");
                    break;
                }

                await _waitHelper.WaitAsync(currentWait);

                var randonSeed = new Random();
                int seed = randonSeed.Next(30, 60);

                currentWait = currentWait.Add(TimeSpan.FromSeconds(seed));

                if (currentWait.TotalSeconds > maxWait.TotalSeconds)
                {
                    currentWait = maxWait;
                }
            }

            return false;
        }

        /// <summary>
        /// Polls the peer's record of the given request for up to three hours. Success gives true;
        /// Failure or a not-found response gives false. A missing state or any other error leads to
        /// a wait with the 30 s to 300 s back-off and another poll.
        /// </summary>
        private async Task<bool> HasProxyCompletedDownload(string hostname, Guid downloadRequestId)
        {
            // Restrict download expiry time
            DateTime downloadExpiryTime = DateTime.UtcNow.AddHours(3);
            // Wait no more then 5min
            var maxWait = TimeSpan.FromSeconds(300);
            var currentWait = TimeSpan.FromSeconds(30);

            while ((downloadExpiryTime - DateTime.UtcNow).TotalSeconds >= 0)
            {
                try
                {
                    _logger.TraceInformation($"Waiting for Proxy to complete requested download... %%(Proxy={hostname}, DownloadRequestId={downloadRequestId})%%");

                    var gusServiceOptions = new GusServiceOptions
                    {
                        BaseAddress = TryGetGusUri(hostname),
                        GusId = _updaterServiceParameters.UniqueIdentifier
                    };

                    DownloadRequest proxyDownloadRequest = _gusServiceProxyFactory.GetGusServiceProxy(gusServiceOptions).GetDownloadRequest(downloadRequestId);

                    if (proxyDownloadRequest?.State != null)
                    {
                        if (proxyDownloadRequest.State.Result == DownloadResult.Failure)
                        {
                            _logger.TraceInformation($"Proxy failed to download requested gpack. %%(Proxy={hostname}, DownloadRequestId={downloadRequestId})%%");
                            return false;
                        }

                        if (proxyDownloadRequest.State.Result == DownloadResult.Success)
                        {
                            _logger.TraceInformation($"Proxy successfully downloaded requested gpack. %%(Proxy={hostname}, DownloadRequestId={downloadRequestId})%%");
                            return true;
                        }
                    }
                }
                catch (ResourceNotFoundException e)
                {
                    _logger.TraceError(e, $"Failed to retrieve download request information. %%(Proxy={hostname}, DownloadRequestId={downloadRequestId})%%");
                    return false;
                }
                catch (Exception e)
                {
                    _logger.TraceWarning(e, $"Failed to verify if Proxy completed requested downloaded. %%(Proxy={hostname}, DownloadRequestId={downloadRequestId})%%");
                }

                await _waitHelper.WaitAsync(currentWait);

                var randomSeed = new Random();
                int seed = randomSeed.Next(30, 60);

                currentWait = currentWait.Add(TimeSpan.FromSeconds(seed));

                if (currentWait.TotalSeconds > maxWait.TotalSeconds)
                {
                    currentWait = maxWait;
                }
            }

            return false;
        }
    }
}
