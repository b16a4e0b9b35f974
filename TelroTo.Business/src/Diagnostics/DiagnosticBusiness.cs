/*
 * Runs health checks and records their results as diagnostic entries held by the injected
 * diagnostic manager. The three Refresh methods test disk space, the proxy and two service
 * endpoints, build one entry per result and hand each to SetDiagnostic. SetDiagnostic first
 * updates entries linked to the incoming code, then stores the entry itself: firmware collection
 * and retrieval endpoint results spread to both firmware entries, and the firmware recommendation
 * and system report endpoint entries track each other, with non-success pushing the firmware and
 * system report authentication entries to Inconclusive. Reads go straight to the manager.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;

using TelroTo.Business.Helpers;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.Business.Model;
using System.Net;
using Lantedor;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.OnlineServiceProxy;
using IDiagnosticManager = TelroTo.Business.Helpers.IDiagnosticManager;

namespace TelroTo.Business.Diagnostics
{
    public partial class DiagnosticBusiness:IDiagnosticBusiness
    {
        /// <summary>
        /// Holds every diagnostic entry; all reads and writes in this class go through it.
        /// </summary>
        private readonly IDiagnosticManager _diagnosticManager;
        private readonly ILoggerHelper _logger;
        private readonly IFileHelper _fileHelper;
        private readonly IBlobServiceFactory _blobServiceFactory;
        private readonly IUpdateWebServiceFactory _updateWebServiceFactory;
        private readonly IApplicationParameters _applicationParameters;
        private readonly IPeerFinder _peerFinder;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IRegistryManager _registryManager;

        public DiagnosticBusiness(IDiagnosticManager diagnosticManager, ILogHelperFactory logHelperFactory, IFileHelper fileHelper,
            IBlobServiceFactory blobServiceFactory, IUpdateWebServiceFactory updateWebServiceFactory, IApplicationParameters applicationParameters, IPeerFinder peerFinder, IUpdaterServiceParameters updaterServiceParameters, IRegistryManager registryManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper("DiagnosticBusiness");
            _diagnosticManager = diagnosticManager;
            _fileHelper = fileHelper;
            _blobServiceFactory = blobServiceFactory;
            _updateWebServiceFactory = updateWebServiceFactory;
            _applicationParameters = applicationParameters;
            _peerFinder = peerFinder;
            _updaterServiceParameters = updaterServiceParameters;
            _registryManager = registryManager;
        }

        public void RefreshDiskSpaceDiagnostic()
        {
            // Starts from the install location the registry returns for a product name matching
            // the pattern, which allows leading and trailing whitespace.
            string checkedDriveLetter = _registryManager.GetProductInstalledLocationByProductNameRegex("^(\\s)*Lantedor\\S*\\sUpdate\\sService(\\s)*$");

            bool validationSuccessfull = _fileHelper.TryValidateAvailableDiskSpace(checkedDriveLetter, out bool isValidDiskSpace);

            // Falls back to the system directory both when the check couldn't run and when it
            // found too little space, so a full install volume with a roomy system volume still
            // reports Success.
            if (!validationSuccessfull || !isValidDiskSpace)
            {
                checkedDriveLetter = Environment.SystemDirectory;
                validationSuccessfull = _fileHelper.TryValidateAvailableDiskSpace(checkedDriveLetter, out isValidDiskSpace);
            }

            // Only the last check attempted decides; if it couldn't run, no entry is written and
            // any earlier disk-space entry stays as it was.
            if (!validationSuccessfull)
            {
                _logger.TraceDebug(CommonResources.STE_LOG_DISK_SPACE_VALIDATION_FAILED_NO_DIAGNOSTIC);
                return;
            }

            var diagnosticType = isValidDiskSpace ? DiagnosticType.Success : DiagnosticType.Failure;
            var diagnosticMessage = isValidDiskSpace
                ? CommonResources.STE_DIAGNOSTICS_DISK_SPACE_SUCCESS
                : CommonResources.STE_DIAGNOSTICS_DISK_SPACE_FAILED;

            var diagnosticEntry = new DiagnosticEntry
            {
                Type = diagnosticType,
                Code = DiagnosticCode.AvailableDiskSpace,
                Message = diagnosticMessage
            };

            SetDiagnostic(diagnosticEntry);
        }

        public void RefreshProxyConfiguredAndWorkingDiagnostic()
        {
            string diagnosticMessage;
            DiagnosticType diagnosticType;

            // Always writes one entry: Success only when the peer finder reports a proxy with
            // internet access, Failure otherwise.
            if (_peerFinder.IsProxyWithInternetConnection())
            {
                diagnosticType = DiagnosticType.Success;
                diagnosticMessage = CommonResources.STE_DIAGNOSTICS_PROXY_CONFIGURED_AND_WORKING_SUCCESS;
            }
            else
            {
                diagnosticType = DiagnosticType.Failure;
                diagnosticMessage = CommonResources.STE_DIAGNOSTICS_PROXY_CONFIGURED_AND_WORKING_FAILURE;
            }

            var diagnosticEntry = new DiagnosticEntry
            {
                Type = diagnosticType,
                Code = DiagnosticCode.ProxyConfiguredAndWorking,
                Message = diagnosticMessage
            };

            SetDiagnostic(diagnosticEntry);
        }

        public void RefreshEndpointsDiagnostics()
        {
            Peer activeProxy = _peerFinder.GetActiveProxy();

            // Errors from building the URI or the services happen before the try and reach the
            // caller.
            var downloadCenterUri = new Uri(_applicationParameters.DownloadCenterUrl);
            // Keeps only the scheme, host and port of the download-center URL, dropping path and
            // query.
            var baseUri = new Uri(downloadCenterUri.GetLeftPart(UriPartial.Authority));

            var blobServiceOptions = new BlobServiceOptions
            {
                BaseAddress = baseUri,
                ProxyBaseAddress = activeProxy?.TryGetUri()
            };

            // The decrypted web proxy is used only when there is no active proxy peer or its URI
            // came back null.
            if (blobServiceOptions.ProxyBaseAddress == null)
            {
                blobServiceOptions.WebProxy = _updaterServiceParameters.GetDecryptedWebProxy();
            }

            var blobService = _blobServiceFactory.GetBlobService(blobServiceOptions);
            var updateWebService = _updateWebServiceFactory.GetUpdateWebService();

            try
            {
                var updaterEndpointAccessible = updateWebService.TestUpdaterServiceEndpoint();
                // An unreachable endpoint is recorded as InProgress, not Failure.
                var updaterDiagnosticType = updaterEndpointAccessible ? DiagnosticType.Success : DiagnosticType.InProgress;
                var updaterDiagnosticMessage = updaterEndpointAccessible
                    ? CommonResources.STE_DIAGNOSTICS_UPDATE_SERVICE_ENDPOINT_SUCCESS
                    : CommonResources.STE_DIAGNOSTICS_UPDATE_SERVICE_ENDPOINT_FAILED;
                var updateServiceEndpointDiagnosticEntry = new DiagnosticEntry
                {
                    Type = updaterDiagnosticType,
                    Code = DiagnosticCode.UpdateServiceEndpoint,
                    Message = updaterDiagnosticMessage
                };
                // Stored before the download-center test, so it survives if that test throws.
                SetDiagnostic(updateServiceEndpointDiagnosticEntry);

                var downloadCenterEndpointAccessible = blobService.TestDownloadCenterEndpoint(_applicationParameters.DownloadCenterUrl);
                var downloadCenterDiagnosticType = downloadCenterEndpointAccessible ? DiagnosticType.Success : DiagnosticType.InProgress;
                var downloadCenterDiagnosticMessage = downloadCenterEndpointAccessible
                    ? CommonResources.STE_DIAGNOSTICS_DOWNLOAD_CENTER_ENDPOINT_SUCCESS
                    : CommonResources.STE_DIAGNOSTICS_DOWNLOAD_CENTER_ENDPOINT_FAILED;
                var downloadCenterEndpointDiagnosticEntry = new DiagnosticEntry
                {
                    Type = downloadCenterDiagnosticType,
                    Code = DiagnosticCode.DownloadCenterEndpoint,
                    Message = downloadCenterDiagnosticMessage
                };
                SetDiagnostic(downloadCenterEndpointDiagnosticEntry);
            }
            catch (Exception e)
            {
                // An exception skips any remaining test and leaves entries already stored in
                // place; it is logged, not rethrown.
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_REFRESH_ENDPOINT_DIAGNOSTICS);
            }
            finally
            {
                // The update web service is disposed whether the tests pass, fail or throw.
                updateWebService.Dispose();
            }
        }

        public void SetDiagnostic(DiagnosticEntry diagnosticEntry)
        {
            // Linked entries are updated first, then this one is stored; the helpers write to the
            // manager directly, not through this method, so the linking never cascades.
            SetLinkedDiagnostics(diagnosticEntry.Code, diagnosticEntry.Type);
            _diagnosticManager.SetDiagnostic(diagnosticEntry);
        }

        public IEnumerable<DiagnosticEntry> GetDiagnostics()
        {
            return _diagnosticManager.GetDiagnostics();
        }
        
        public IEnumerable<DiagnosticEntry> GetDiagnosticsByType(IEnumerable<DiagnosticType> diagnosticTypes)
        {
            return _diagnosticManager.GetDiagnosticsByTypes(diagnosticTypes);
        }

        private void SetLinkedDiagnostics(DiagnosticCode diagnosticCode, DiagnosticType diagnosticType)
        {
            // Codes not listed change no other entry. E.g. a Failure for SystemReportEndpoint sets
            // FirmwareRecommendationsEndpoint to Failure, marks the authentication entry
            // Inconclusive, then sets both firmware entries Inconclusive.
            switch (diagnosticCode)
            {
                case DiagnosticCode.FirmwareCollectionEndpoint:
                case DiagnosticCode.FirmwareRetrievalEndpoint:
                    SetFirmwareDiagnostics(diagnosticType);
                    // Success on either firmware endpoint marks both the recommendation and system
                    // report endpoints Success; a non-success leaves them alone.
                    if (diagnosticType == DiagnosticType.Success)
                    {
                        SetFirmwareRecommendationsEndpointDiagnostic(diagnosticType);
                        SetSystemReportEndpointDiagnostic(diagnosticType);
                    }
                    break;
                case DiagnosticCode.FirmwareRecommendationsEndpoint:
                    // The recommendation and system report endpoint entries mirror each other in
                    // both directions, whatever the type.
                    SetSystemReportEndpointDiagnostic(diagnosticType);
                    if (diagnosticType != DiagnosticType.Success)
                    {
                        SetFirmwareDiagnostics(DiagnosticType.Inconclusive);
                        SetInconclusiveSystemReportAuthenticationDiagnostic();
                    }
                    break;
                case DiagnosticCode.SystemReportEndpoint:
                    SetFirmwareRecommendationsEndpointDiagnostic(diagnosticType);
                    if (diagnosticType != DiagnosticType.Success)
                    {
                        SetInconclusiveSystemReportAuthenticationDiagnostic();
                        SetFirmwareDiagnostics(DiagnosticType.Inconclusive);
                    }
                    break;
            }
        }

        private void SetFirmwareDiagnostics(DiagnosticType diagnosticType)
        {
            var firmwareCodes = new List<DiagnosticCode>
            {
                DiagnosticCode.FirmwareCollectionEndpoint,
                DiagnosticCode.FirmwareRetrievalEndpoint
            };

            // Only entries already stored change, each fetched entry updated in place and written
            // back; nothing is created. When the incoming code is itself a firmware code, its old
            // entry gets the type here and is then replaced by the new entry.
            var firmwareDiagnosticEntries = _diagnosticManager.GetDiagnosticsByCodes(firmwareCodes).ToList();

            if (firmwareDiagnosticEntries.Any())
            {
                foreach (var diagnosticEntry in firmwareDiagnosticEntries)
                {
                    diagnosticEntry.Type = diagnosticType;
                    _diagnosticManager.SetDiagnostic(diagnosticEntry);
                }
            }
        }

        /// <summary>
        /// With an endpoint down, whether the system report authentication works cannot be told:
        /// its entry, when there is one, is marked Inconclusive.
        /// </summary>
        private void SetInconclusiveSystemReportAuthenticationDiagnostic()
        {
            var authenticationEntry = _diagnosticManager.GetDiagnosticsByCodes(new List<DiagnosticCode> { DiagnosticCode.SystemReportAuthentication }).FirstOrDefault();

            // An entry already Inconclusive is not written again.
            if (authenticationEntry == null || authenticationEntry.Type == DiagnosticType.Inconclusive)
            {
                return;
            }

            authenticationEntry.Type = DiagnosticType.Inconclusive;
            _diagnosticManager.SetDiagnostic(authenticationEntry);
        }

        private void SetSystemReportEndpointDiagnostic(DiagnosticType diagnosticType)
        {
            var systeReportEndpointCode = new List<DiagnosticCode>
            {
                DiagnosticCode.SystemReportEndpoint
            };

            var systeReportEndpointDiagnosticEntry = _diagnosticManager.GetDiagnosticsByCodes(systeReportEndpointCode).FirstOrDefault();

            // With no stored entry the null-conditional yields null, which never equals a type, so
            // a new entry is created; an equal type means no write, and the old timestamp stays.
            if (systeReportEndpointDiagnosticEntry?.Type == diagnosticType)
            {
                return;
            }

            //'Override' system report endpoint success to recommended endpoints endpoint
            //success as the diagnostics are the  same (no reason to test  both)
            var diagnosticEntry = new DiagnosticEntry
            {
                Code = DiagnosticCode.SystemReportEndpoint,
                Type = diagnosticType,
                Message = diagnosticType == DiagnosticType.Success
                    ? CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS
                    : CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED,
                Timestamp = DateTime.UtcNow
            };

            // Replaces the stored entry with a fresh timestamp; any type but Success, such as
            // InProgress, carries the failure message.
            _diagnosticManager.SetDiagnostic(diagnosticEntry);
        }

        private void SetFirmwareRecommendationsEndpointDiagnostic(DiagnosticType type)
        {
            var firmwareRecommendationEndpointCode = new List<DiagnosticCode>
            {
                DiagnosticCode.FirmwareRecommendationsEndpoint
            };

            var systeReportEndpointDiagnosticEntry = _diagnosticManager.GetDiagnosticsByCodes(firmwareRecommendationEndpointCode).FirstOrDefault();

            // Same rule as the system report helper: skipped only when an existing entry already
            // has this type.
            if (systeReportEndpointDiagnosticEntry?.Type == type)
            {
                return;
            }

            //'Override' system report endpoint success to recommended endpoints endpoint
            //success as the diagnostics are the  same (no reason to test  both)
            var diagnosticEntry = new DiagnosticEntry
            {
                Code = DiagnosticCode.FirmwareRecommendationsEndpoint,
                Type = type,
                Message = type == DiagnosticType.Success
                    ? CommonResources.STE_DIAGNOSTICS_REC_FIRMWARE_ENDPOINT_SUCCESS
                    : CommonResources.STE_DIAGNOSTICS_REC_FIRMWARE_ENDPOINT_FAILED,
                Timestamp = DateTime.UtcNow
            };

            // Non-Success types such as Inconclusive get the failure message here too.
            _diagnosticManager.SetDiagnostic(diagnosticEntry);
        }
    }
}
