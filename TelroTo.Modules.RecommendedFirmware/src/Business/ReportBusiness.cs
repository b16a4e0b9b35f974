using System;
using System.Linq;
using System.Security;
using Newtonsoft.Json;
using System.Web;
using System.Security.Authentication;
using System.Net.Http;
using System.Collections.Generic;
using TelroTo.Modules.Core.Services;
using TelroTo.Common;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Exceptions.ProxyExceptions;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.RecommendedFirmware.Business.Models;
using ProxySystemReport = TelroTo.Modules.Core.Proxies.SystemReportProxy.Models;
using SCModels = TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;

namespace TelroTo.Modules.RecommendedFirmware.Business
{
    /// <summary>
    /// Access to the Report module.
    /// </summary>
    public partial class ReportBusiness : IReportBusiness
    {
        #region Private Member

        /// <summary>
        /// Read by AreFirmwareRecommendationsSupported to learn the GUS type; only a Master server
        /// goes on to build and send reports.
        /// </summary>
        private readonly IApplicationService _applicationService;
        /// <summary>
        /// Transforms the system id before IsUpdateRecommendedFirmwareNeeded sends it, so only the
        /// returned string reaches the report service.
        /// </summary>
        private readonly IDataObfuscator _dataObfuscator;
        /// <summary>
        /// Supplies the local Security Center version; GetAndPutRecommendedFirmwareVersion uses it
        /// when the directory settings give none, and UpdateUnitsRecommendation uses only this
        /// source.
        /// </summary>
        private readonly ILantedorSoftwareService _lantedorSoftwareService;
        /// <summary>
        /// Most failures are written twice through this logger, once by TraceOnline and once by
        /// TraceError; see LogException.
        /// </summary>
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        /// <summary>
        /// Each method asks for a new proxy and disposes it in a using block, so no proxy is shared
        /// between calls or methods.
        /// </summary>
        private readonly ISecurityCenterProxyFactory _securityCenterProxyFactory;
        private readonly ISystemInformationService _systemInformationService;
        /// <summary>
        /// A system report service is requested on every call in GetRecommendedFirmwareReport and
        /// IsUpdateRecommendedFirmwareNeeded and is not cached.
        /// </summary>
        private readonly ISystemReportServiceFactory _systemReportServiceFactory;
        /// <summary>
        /// Receives the DiagnosticEntry objects built by SetDiagnostic, one per recorded outcome of
        /// a report service call.
        /// </summary>
        private readonly IDiagnosticService _diagnosticService;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportBusiness"/> class.
        /// </summary>
        /// <param name="logHelperFactory">The log helper factory.</param>
        /// <param name="systemReportServiceFactory">The system report service factory.</param>
        /// <param name="securityCenterProxyFactory">The security center proxy factory.</param>
        /// <param name="mappingHelper">The mapping helper.</param>
        /// <param name="dataObfuscator">The data obfuscator.</param>
        /// <param name="lantedorSoftwareService">The Lantedor Software Service.</param>
        /// <param name="systemInformationService">The System Information Service.</param>
        /// <param name="applicationService">The Application Service.</param>
        /// <param name="diagnosticService">The Diagnostic Service.</param>
        public ReportBusiness(ILogHelperFactory logHelperFactory,  IMappingHelper mappingHelper, IDataObfuscator dataObfuscator,
            ISystemReportServiceFactory systemReportServiceFactory, ISecurityCenterProxyFactory securityCenterProxyFactory,
            ILantedorSoftwareService lantedorSoftwareService, ISystemInformationService systemInformationService,
            IApplicationService applicationService, IDiagnosticService diagnosticService)
        {
            // The logger is created from the factory and the other dependencies are stored as
            // given, with no null checks, so a missing one fails at first use rather than here.
            _logger = logHelperFactory.CreateLoggerHelper("ReportBusiness");
            _mappingHelper = mappingHelper;
            _dataObfuscator = dataObfuscator;
            _systemReportServiceFactory = systemReportServiceFactory;
            _securityCenterProxyFactory = securityCenterProxyFactory;
            _lantedorSoftwareService = lantedorSoftwareService;
            _systemInformationService = systemInformationService;
            _applicationService = applicationService;
            _diagnosticService = diagnosticService;
        }

        #endregion

        #region Public

        /// <summary>
        /// Determines whether firmware recommendations are supported or not by the backend service.
        /// </summary>
        /// <returns></returns>
        public bool AreFirmwareRecommendationsSupported()
        {
            // The GUS type check comes first, so a non-Master server returns false without asking
            // the directory for its version.
            if (_applicationService.GetGusType() != GusType.Master)
            {
                _logger.TraceInformation(CommonResources.STE_FIRMWARE_RECOMMENDATIONS_NOT_SUPPORTED_MASTER);
                return false;
            }

            // Null when the directory settings cannot be fetched, have no version, or the version
            // string does not parse; each of these makes the check below fail.
            var securityCenterVersion = GetDirectorySecurityCenterVersion();
            if (!VerifyRecommendedFirmwareVersion(securityCenterVersion))
            {
                _logger.TraceInformation(CommonResources.STE_FIRMWARE_RECOMMENDATIONS_NOT_SUPPORTED_SC_VERSION);
                return false;
            }

            // Both gates passed: Master server and a directory version at or above 5.7.0.0.
            return true;
        }

		/// <summary>
		/// Updates the recommended firmware version.
		/// </summary>
		public void UpdateRecommendedFirmwareVersion()
        {
            // Every exception, including those that GetAndPutRecommendedFirmwareVersion lets
            // through, stops here and is logged, so callers of this method never see a failure.
            try
            {
                _logger.TraceInformation(CommonResources.STE_BEFORE_UPDATE_REC_FIRMWARE_VERSION);
                // The && short-circuits: IsUpdateRecommendedFirmwareNeeded, which calls the report
                // service, runs only when recommendations are supported, and its false on any
                // fault also skips the update.
                if (AreFirmwareRecommendationsSupported() && IsUpdateRecommendedFirmwareNeeded())
                {
                    GetAndPutRecommendedFirmwareVersion();
                }
                else
                {
                    // The same message is logged for both reasons, so the log does not tell which
                    // condition failed.
                    _logger.TraceInformation(CommonResources.STE_REC_FIRMWARE_NOT_MASTER_OR_NOT_NEEDED);
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_RECOMMENDED_FIRMWARE);
                _logger.TraceOnline(Common.Modules.System, LogSeverityLevel.Error, CommonResources.STE_LOG_ERROR_RECOMMENDED_FIRMWARE, string.Empty, ex);
            }
        }

        /// <summary>
        /// Updates the recommended firmware version.
        /// But without checking if it's needed to update.
        /// </summary>
        public void UpdateRecommendedFirmwareVersionWithoutIsNeeded()
        {
            // Same flow as UpdateRecommendedFirmwareVersion without the
            // IsUpdateRecommendedFirmwareNeeded call, so a supported server always rebuilds and
            // sends the full report.
            try
            {
                _logger.TraceInformation(CommonResources.STE_BEFORE_UPDATE_REC_FIRMWARE_VERSION);
                if (AreFirmwareRecommendationsSupported())
                {
                    GetAndPutRecommendedFirmwareVersion();
                }
                else
                {
                    _logger.TraceInformation(CommonResources.STE_REC_FIRMWARE_NOT_MASTER_OR_NOT_NEEDED);
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_RECOMMENDED_FIRMWARE);
                _logger.TraceOnline(Common.Modules.System, LogSeverityLevel.Error, CommonResources.STE_LOG_ERROR_RECOMMENDED_FIRMWARE, string.Empty, ex);
            }
        }

		/// <summary>
        /// Get and put the recommended firmware on the local server
        /// </summary>
        private void GetAndPutRecommendedFirmwareVersion()
        {
            _logger.TraceInformation(CommonResources.STE_UPDATE_REC_FIRMWARE_NEEDED);

            // Each helper starts from an empty list and keeps it when its proxy call fails, so one
            // failing unit type does not stop the report; each list is materialized once because
            // both the firmware and the platform extraction read it.
            List<Core.Proxies.SecurityCenterProxy.Models.AccessControlUnit> accessControlUnits = GetAccessControlUnits()?.ToList();
            List<SCModels.LPRUnit> lprUnits = GetLPRUnits()?.ToList();
            List<SCModels.VideoUnit> videoUnits = GetVideoUnits()?.ToList();
            List<SCModels.InterfaceModule> interfaceModules = GetInterfaceModules()?.ToList();

            // The four-argument ConcatUnitsList overload keeps the order access control, LPR,
            // video, interface modules; with no units at all it gives an empty list, which
            // GetDistinctModelFirmwares turns into null.
            var modelFirmwares = ConcatUnitsList(
                GetAccessControlUnitFirmwares(accessControlUnits),
                GetLPRUnitFirmwares(lprUnits),
                GetVideoUnitFirmwares(videoUnits),
                GetInterfaceModuleFirmwares(interfaceModules));

            // Only the three-argument ModelPlatform overload is used here, so interface modules
            // contribute firmware entries but no platform entries.
            var modelPlatforms = ConcatUnitsList(
                GetAccessControlUnitPlatforms(accessControlUnits),
                GetLPRUnitPlatforms(lprUnits),
                GetVideoUnitPlatforms(videoUnits));

            SCModels.ServerAdmin directorySettings;

            // GetAwaiter().GetResult() rethrows the original exception rather than an
            // AggregateException; nothing in this method catches it, so a failure ends the whole
            // update in the caller's catch.
            using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
            {
                directorySettings = proxy.GetServerAdmin().GetAwaiter().GetResult();
            }

            var securityCenterVersion = directorySettings?.SecurityCenterVersion;
            if (string.IsNullOrEmpty(securityCenterVersion))
            {
                securityCenterVersion = _lantedorSoftwareService.GetSecurityCenterVersion() != null
                    ? _lantedorSoftwareService.GetSecurityCenterVersion().ToString()
                    : null;
            }

            // GetDirectoryLanguage opens its own proxy, separate from the one above, and falls
            // back to "EN".
            var firmwareReport = new FirmwareReport
            {
                ModelFirmwares = GetDistinctModelFirmwares(modelFirmwares),
                ModelPlatforms = GetDistinctModelPlatforms(modelPlatforms),
                SecurityCenterVersion = securityCenterVersion,
                DirectoryLanguage = GetDirectoryLanguage()
            };

            _logger.TraceInformation(CommonResources.STE_FIRMWARE_VERSION_REST_SENDING);

            // Null here means the service call failed or mapped to nothing; the method returns
            // early and leaves the stored recommendations as they were.
            var recommendations = GetRecommendedFirmwareReport(firmwareReport);
            if (recommendations == null)
            {
                _logger.TraceError(CommonResources.STE_UPDATE_FIRMWARE_RECOMMENDATIONS_FAILED);
                return;
            }

            _logger.TraceInformation(CommonResources.STE_FIRMWARE_VERSION_COMPUTE_DONE);

            // The reply is sent as received; no merge with the local recommendations happens here,
            // unlike in UpdateUnitsRecommendation.
            if (!PutRecommendedFirmwares(recommendations))
            {
                _logger.TraceError(CommonResources.STE_UPDATE_FIRMWARE_RECOMMENDATIONS_FAILED);
            }
        }

        /// <summary>
        /// Gets the distinct model and firmware.
        /// </summary>
        /// <param name="modelFirmwares">The model firmwares.</param>
        /// <returns></returns>
        internal IEnumerable<ModelFirmware> GetDistinctModelFirmwares(IEnumerable<ModelFirmware> modelFirmwares)
        {
            // Null or empty input returns null, not an empty list; UpdateUnitsRecommendation tests
            // for that null. Any() runs before the grouping, so a lazy source is enumerated twice.
            if (modelFirmwares != null && modelFirmwares.Any())
            {
                // Grouping uses the anonymous type's field-by-field equality, which compares
                // strings ordinally and case-sensitively. Each group becomes one new ModelFirmware
                // built only from the seven key fields, and entries with a blank firmware version,
                // manufacturer or model name are dropped after grouping. Example: two identical
                // entries plus one whose FirmwareVersion is an empty string give a single result.
                return modelFirmwares.GroupBy(p => new
                {
                    p.EntityType,
                    p.Manufacturer,
                    p.ModelName,
                    p.FirmwareVersion,
                    p.DriverName,
                    p.DriverGuid,
                    p.HostedDriverGuid
                }).Select(g => new ModelFirmware
                {
                    EntityType = g.Key.EntityType,
                    Manufacturer = g.Key.Manufacturer,
                    ModelName = g.Key.ModelName,
                    FirmwareVersion = g.Key.FirmwareVersion,
                    DriverName = g.Key.DriverName,
                    DriverGuid = g.Key.DriverGuid,
                    HostedDriverGuid = g.Key.HostedDriverGuid
                }).Where(x => !string.IsNullOrWhiteSpace(x.FirmwareVersion) && !string.IsNullOrWhiteSpace(x.Manufacturer) && !string.IsNullOrWhiteSpace(x.ModelName)).ToList();
            }

            return null;
        }

        /// <summary>
        /// Gets the distinct model and platform.
        /// </summary>
        /// <param name="modelPlatforms">The model platforms.</param>
        /// <returns></returns>
        internal IEnumerable<ModelPlatform> GetDistinctModelPlatforms(IEnumerable<ModelPlatform> modelPlatforms)
        {
            // Same null rule as GetDistinctModelFirmwares: null or empty input gives null.
            if (modelPlatforms != null && modelPlatforms.Any())
            {
                // Grouped on EntityType, Manufacturer, ModelName and PlatformVersion only; entries
                // with a blank platform version, manufacturer or model name are removed after
                // grouping.
                return modelPlatforms.GroupBy(p => new
                {
                    p.EntityType,
                    p.Manufacturer,
                    p.ModelName,
                    p.PlatformVersion
                }).Select(g => new ModelPlatform
                {
                    EntityType = g.Key.EntityType,
                    Manufacturer = g.Key.Manufacturer,
                    ModelName = g.Key.ModelName,
                    PlatformVersion = g.Key.PlatformVersion,
                }).Where(x => !string.IsNullOrWhiteSpace(x.PlatformVersion) && !string.IsNullOrWhiteSpace(x.Manufacturer) && !string.IsNullOrWhiteSpace(x.ModelName)).ToList();
            }

            return null;
        }

		/// <summary>
        /// Gets the recommended firmware report.
        /// </summary>
        /// <param name="firmwareReport">The firmware report.</param>
        /// <returns>A firmware report.</returns>
        internal RecommendedFirmwareReport GetRecommendedFirmwareReport(FirmwareReport firmwareReport)
        {
            // Catch order matters only between related types, and the final catch of Exception has
            // to stay last, since C# rejects a catch for a derived type after its base.
            try
            {
                _logger.TraceInformation(CommonResources.STE_GET_FIRMWARE_RECOMMENDATION_REPORT);
                // The report crosses the service boundary as the SystemReportProxy model, and the
                // reply is mapped back to the business model before it is returned.
                var report = _mappingHelper.Map<FirmwareReport, ProxySystemReport.FirmwareReport>(firmwareReport);
                var systemReportService = _systemReportServiceFactory.GetSystemReportService();
                var result = systemReportService.GetRecommendedFirmwareReport(report);
                var recommendedFirmwareReport = _mappingHelper.Map<ProxySystemReport.RecommendedFirmwareReport, RecommendedFirmwareReport>(result);
                // The submit status is Success only when the mapped reply is non-null; this
                // diagnostic is set only on the path without an exception.
                var diagnosticType = recommendedFirmwareReport != null ? DiagnosticType.Success : DiagnosticType.Failed;
                var message = diagnosticType == DiagnosticType.Success
                ? CommonResources.STE_DIAGNOSTICS_REC_FIRMWARE_SUBMIT_SUCCESS
                : CommonResources.STE_DIAGNOSTICS_REC_FIRMWARE_SUBMIT_FAILED;
                SetRecommendationsDiagnostic(diagnosticType, message);

                return recommendedFirmwareReport;
            }
            catch (ServiceUnavailableException ex)
            {
                // An unavailable service is recorded under the endpoint code with type Success and
                // the exception message as details, and no error is logged for it.
                SetRecommendationsEndpointDiagnostic(DiagnosticType.Success, CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE, ex.Message);
            }
            catch (HttpException httpException)
            {
                // HandleReportHttpException chooses the authentication or the endpoint diagnostic
                // from the status code; the error is logged either way.
                HandleReportHttpException(httpException);
                LogException(httpException, CommonResources.STE_LOG_ERROR_GET_RECOMMENDED_FIRMWARE_REPORT);
            }
            catch (HttpRequestException requestException)
            {
                // A transport failure marks the endpoint as Failed, with the exception message as
                // details.
                SetRecommendationsEndpointDiagnostic(DiagnosticType.Failed, CommonResources.STE_DIAGNOSTICS_REC_FIRMWARE_ENDPOINT_FAILED, requestException.Message);
                LogException(requestException, CommonResources.STE_LOG_ERROR_GET_RECOMMENDED_FIRMWARE_REPORT);
            }
            catch (AggregateException aggregateException)
            {
                // The three messages are handed over so HandleAggregateException can log each
                // inner exception under the authentication, parsing or generic message.
                var authenticationErrorMessage = CommonResources.STE_LOG_FAILED_AUTHETICATION_RECOMMENDED_FIRMWARE;
                var parsingErrorMessage = CommonResources.STE_LOG_ERROR_PARSING_RESULT;
                var genericErrorMessage = CommonResources.STE_LOG_ERROR_GET_RECOMMENDED_FIRMWARE_REPORT;

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericErrorMessage);
            }
            catch (Exception ex)
            {
                // Any other exception is logged but sets no diagnostic entry.
                LogException(ex, CommonResources.STE_LOG_ERROR_GET_RECOMMENDED_FIRMWARE_REPORT);
            }

            // Every caught fault ends here with null, so callers can tell a failure from a server
            // that returned no recommendations. GetAndPutRecommendedFirmwareVersion then keeps
            // the stored local recommendations.
            return null;
        }

        /// <summary>
        /// Indicates whether the update of the recommended firmware is mandatory or not.
        /// </summary>
        /// <returns></returns>
        internal bool IsUpdateRecommendedFirmwareNeeded()
        {
            try
            {
                // The system id is transformed before it leaves this class; only the transformed
                // string reaches the service, never the raw value from GetSystemId.
                var systemInformationService = _systemInformationService;
                var systemId = systemInformationService.GetSystemId();
                var hashedSystemId = _dataObfuscator.ObfuscateString(systemId);
                var systemReportService = _systemReportServiceFactory.GetSystemReportService();
                // The service's answer is returned unchanged.
                return systemReportService.IsUpdateRecommendedFirmwareNeeded(hashedSystemId);
            }
            catch (ServiceUnavailableException ex)
            {
                // Same handling as in GetRecommendedFirmwareReport, with messages for the
                // is-needed check instead.
                SetRecommendationsEndpointDiagnostic(DiagnosticType.Success, CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE, ex.Message);
            }
            catch (HttpException httpException)
            {
                HandleReportHttpException(httpException);
                LogException(httpException, CommonResources.STE_LOG_ERROR_IS_RECOMMENDED_FIRMWARE_REPORT_NEEDED);
            }
            catch (HttpRequestException requestException)
            {
                SetRecommendationsEndpointDiagnostic(DiagnosticType.Failed, CommonResources.STE_DIAGNOSTICS_REC_FIRMWARE_ENDPOINT_FAILED, requestException.Message);
                LogException(requestException, CommonResources.STE_LOG_ERROR_IS_RECOMMENDED_FIRMWARE_REPORT_NEEDED);
            }
            catch (AggregateException aggregateException)
            {
                var authenticationErrorMessage = CommonResources.STE_LOG_FAILED_AUTHETICATION_RECOMMENDED_FIRMWARE;
                var parsingErrorMessage = CommonResources.STE_LOG_ERROR_PARSING_RESULT;
                var genericEeErrorMessage = CommonResources.STE_LOG_ERROR_IS_RECOMMENDED_FIRMWARE_REPORT_NEEDED;

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericEeErrorMessage);
            }
            catch (Exception ex)
            {
                LogException(ex, CommonResources.STE_LOG_ERROR_IS_RECOMMENDED_FIRMWARE_REPORT_NEEDED);
            }

            // Every caught failure ends in false, which UpdateRecommendedFirmwareVersion reads as
            // no update needed.
            return false;
        }

        /// <summary>
        /// Status 401 goes to the authentication diagnostic with the exception message as details;
        /// any other status goes to the endpoint diagnostic, with the numeric code such as 500
        /// appended to the message.
        /// </summary>
        private void HandleReportHttpException(HttpException httpException)
        {
            if (httpException.GetHttpCode() == 401)
            {
                SetRecommendationsAuthenticationDiagnostic(
                    DiagnosticType.Failed, 
                    CommonResources.STE_DIAGNOSTICS_REC_FIRMWARE_AUTHENTICATION_FAILED,
                    httpException.Message);
                // Returning here keeps a 401 from also being recorded as an endpoint failure.
                return;
            }

            // Other HTTP error
            var errorMessage = $"{httpException.Message}. (HTTP status code: {httpException.GetHttpCode()}";
            SetRecommendationsEndpointDiagnostic(
                DiagnosticType.Failed, 
                CommonResources.STE_DIAGNOSTICS_REC_FIRMWARE_ENDPOINT_FAILED, 
                errorMessage);
        }

        /// <summary>
        /// The three wrappers below differ only in the DiagnosticCode they set: endpoint status,
        /// authentication status and submit status.
        /// </summary>
        private void SetRecommendationsEndpointDiagnostic(DiagnosticType diagnosticType, string message, string details = null)
        {
            SetDiagnostic(DiagnosticCode.RecommendationsEndpointStatus, diagnosticType, message, details);
        }

        private void SetRecommendationsAuthenticationDiagnostic(DiagnosticType diagnosticType, string message, string details = null)
        {
            SetDiagnostic(DiagnosticCode.RecommendationsAuthenticationStatus, diagnosticType, message, details);
        }

        private void SetRecommendationsDiagnostic(DiagnosticType diagnosticType, string message, string details = null)
        {
            SetDiagnostic(DiagnosticCode.RecommendationsSubmitStatus, diagnosticType, message, details);
        }

        /// <summary>
        /// Builds one DiagnosticEntry from the four values; details default to null when a caller
        /// leaves them out.
        /// </summary>
        private void SetDiagnostic(DiagnosticCode diagnosticCode, DiagnosticType diagnosticType, string message, string details = null)
        {
            var entry = new DiagnosticEntry
            {
                Type = diagnosticType,
                Code = diagnosticCode,
                Message = message,
                Details = details
            };
            _diagnosticService.SetDiagnostic(entry);
        }

        /// <summary>
        /// AggregateException.Handle calls the lambda for each direct inner exception; because it
        /// returns true for all of them, none is rethrown and the caller goes on to its fallback
        /// value.
        /// </summary>
        private void HandleAggregateException(AggregateException exception, string authenticationErrorMessage, string parsingErrorMessage, string genericErrorMessage)
        {
            exception.Handle(x =>
            {
                // Classification order: authentication or security errors first, then Newtonsoft
                // JSON errors, then everything else. A nested AggregateException is not flattened,
                // so it falls into the generic case.
                if (x is AuthenticationException || x is SecurityException)
                {
                    LogException(x, authenticationErrorMessage);
                }
                else if (x is JsonException)
                {
                    LogException(x, parsingErrorMessage);
                }
                else
                {
                    LogException(x, genericErrorMessage);
                }

                return true;
            });
        }

        /// <summary>
        /// Each error goes to TraceOnline with an empty details string and then to TraceError.
        /// </summary>
        private void LogException(Exception exception, string message)
        {
            _logger.TraceOnline(Common.Modules.System, LogSeverityLevel.Error, message, string.Empty, exception);
            _logger.TraceError(exception, message);
        }

		#endregion

		#region Private
		/// <summary>
        /// Determines whether the Security Center version in use compatible with the recommended firmware.
        /// </summary>
        /// <returns></returns>
        private bool VerifyRecommendedFirmwareVersion(Version securityCenterVersion)
        {
            // A null version, from a failed or unparsable lookup, counts as unsupported.
            if (securityCenterVersion == null)
            {
                return false;
            }

            var recommendedFirmwareSCVersion = new Version(5, 7, 0, 0);
            return securityCenterVersion >= recommendedFirmwareSCVersion;
        }

        /// <summary>
        /// Concatenates units' lists.
        /// </summary>
        /// <param name="modelFirmwareAccessControl">The model and firmware version list of access control unit.</param>
        /// <param name="modelFirmwareLpr">The model and firmware version list of LPR unit.</param>
        /// <param name="modelFirmwareVideo">The model and firmware version list of video unit.</param>
        /// <param name="modelFirmwareInterfaceModule">The model and firmware version list of interface modules.</param>
        /// <returns></returns>
        internal IEnumerable<ModelFirmware> ConcatUnitsList(
            IReadOnlyCollection<ModelFirmware> modelFirmwareAccessControl,
            IReadOnlyCollection<ModelFirmware> modelFirmwareLpr,
            IReadOnlyCollection<ModelFirmware> modelFirmwareVideo,
            IReadOnlyCollection<ModelFirmware> modelFirmwareInterfaceModule)
        {
            // Always returns a new list, never null; inputs for which IsNullOrEmpty is true are
            // skipped, and the order follows the parameters.
            var result = new List<ModelFirmware>();

            if (!modelFirmwareAccessControl.IsNullOrEmpty())
            {
                result.AddRange(modelFirmwareAccessControl);
            }

            if (!modelFirmwareLpr.IsNullOrEmpty())
            {
                result.AddRange(modelFirmwareLpr);
            }

            if (!modelFirmwareVideo.IsNullOrEmpty())
            {
                result.AddRange(modelFirmwareVideo);
            }

            if (!modelFirmwareInterfaceModule.IsNullOrEmpty())
            {
                result.AddRange(modelFirmwareInterfaceModule);
            }

            return result;
        }

        /// <summary>
        /// Concatenates units' lists.
        /// </summary>
        /// <param name="modelPlatformAccessControl">The model and firmware version list of access control unit.</param>
        /// <param name="modelPlatformLpr">The model and platform version list of LPR unit.</param>
        /// <param name="modelPlatformVideo">The model and platform version list of video unit.</param>
        /// <returns></returns>
        internal IEnumerable<ModelPlatform> ConcatUnitsList(
            IReadOnlyCollection<ModelPlatform> modelPlatformAccessControl,
            IReadOnlyCollection<ModelPlatform> modelPlatformLpr,
            IReadOnlyCollection<ModelPlatform> modelPlatformVideo)
        {
            // Same as the ModelFirmware overload, with no interface module list.
            var result = new List<ModelPlatform>();

            if (!modelPlatformAccessControl.IsNullOrEmpty())
            {
                result.AddRange(modelPlatformAccessControl);
            }

            if (!modelPlatformLpr.IsNullOrEmpty())
            {
                result.AddRange(modelPlatformLpr);
            }

            if (!modelPlatformVideo.IsNullOrEmpty())
            {
                result.AddRange(modelPlatformVideo);
            }

            return result;
        }

        /// <summary>
        /// Update Recommendation of units.
        /// </summary>
        /// <param name="unitGuids">The unit guids.</param>
        /// <returns>True if the update succeeded</returns>
        public bool UpdateUnitsRecommendation(IEnumerable<Guid> unitGuids)
        {
            // Exceptions that the helpers do not handle are logged locally only and turn into
            // false.
            try
            {
                _logger.TraceInformation(CommonResources.STE_GET_NEWLY_ADDED_UNIT);

                // Only non-federated units are requested; a failed fetch gives an empty list,
                // which leads to the early true below.
                var units = GetUnitsFromSecurityCenter(unitGuids, FederatedState.NotFederated);
                // Each unit is mapped twice, once per model type, so every unit can contribute
                // both a firmware and a platform entry.
                var modelFirmwares = units.Select(unit => _mappingHelper.Map<SCModels.Unit, ModelFirmware>(unit)).ToList();
                var modelPlatforms = units.Select(unit => _mappingHelper.Map<SCModels.Unit, ModelPlatform>(unit)).ToList();

                _logger.TraceInformation(CommonResources.STE_GET_DISTINCT_UNITS);

                var distinctModelFirmwares = GetDistinctModelFirmwares(modelFirmwares);
                var distinctModelPlatforms = GetDistinctModelPlatforms(modelPlatforms);

                // Both null means nothing reportable is left after blanks are dropped, so success
                // is returned without touching the stored recommendations.
                if (distinctModelFirmwares == null && distinctModelPlatforms == null) return true;

				// If bundle contains data we can reduce it with it, otherwise request current server recommendations.
				var localFirmwareRecommendations = GetLocalRecommendations();
                
                // Filtering happens only with unexpired local data; with expired or null data
                // every distinct entry is sent again.
                if (localFirmwareRecommendations != null && !localFirmwareRecommendations.IsExpired())
                {
                    _logger.TraceInformation(CommonResources.STE_FILTER_UNITS_WITH_LOCAL_RECOMMENDATIONS);
                    distinctModelFirmwares = FilterKnownRecommendations(distinctModelFirmwares, localFirmwareRecommendations);
                    distinctModelPlatforms = FilterKnownRecommendations(distinctModelPlatforms, localFirmwareRecommendations);
                }
                else
                {
                    _logger.TraceInformation(CommonResources.STE_LOCAL_RECOMMENDATIONS_EXPIRED);
                }

                // Example: one unit of model M1 on firmware 1.0, and the local report already
                // holds M1 with original version 1.0 and a matching platform entry; both lists end
                // up empty and no request is made.
                if (!distinctModelFirmwares.Any() && !distinctModelPlatforms.Any())
                {
                    _logger.TraceInformation(CommonResources.STE_FIRMWARE_RECOMMENDATIONS_ALREADY_EXISTS);
                    return true;
                }

                // Unlike GetAndPutRecommendedFirmwareVersion, the version comes only from the
                // local Lantedor service, with no directory lookup.
                var firmwareReport = new FirmwareReport
                {
                    ModelFirmwares = distinctModelFirmwares,
                    ModelPlatforms = distinctModelPlatforms,
                    SecurityCenterVersion = _lantedorSoftwareService.GetSecurityCenterVersion() != null ? _lantedorSoftwareService.GetSecurityCenterVersion().ToString() : null,
                    DirectoryLanguage = GetDirectoryLanguage()
                };

                // GetRecommendedFirmwareReport never throws for service faults and returns null
                // instead, which is replaced here by an empty report. The merge below then adds
                // nothing and only the timestamps change.
                var serverFirmwareRecommendations = GetRecommendedFirmwareReport(firmwareReport) ?? new RecommendedFirmwareReport();
                // Server entries are merged into the local report object, which is changed in
                // place and then sent back as a whole.
                UpdateFirmwareRecommendations(localFirmwareRecommendations, serverFirmwareRecommendations);
                UpdatePlatformRecommendations(localFirmwareRecommendations, serverFirmwareRecommendations);

                var utcNow = DateTime.UtcNow;
                // Timestamps are set only when unset, and existing values, including an expired
                // ExpirationTimestamp, are kept. Example: with neither set, LastUpdateTimestamp
                // becomes the current UTC time and ExpirationTimestamp that time plus seven days.
                if (localFirmwareRecommendations.LastUpdateTimestamp == default(DateTime))
                {
                    localFirmwareRecommendations.LastUpdateTimestamp = utcNow;
                }
                if (localFirmwareRecommendations.ExpirationTimestamp == null)
                {
                    localFirmwareRecommendations.ExpirationTimestamp = utcNow.AddDays(7);
                }

                // A false from PutRecommendedFirmwares, including a failure it caught itself,
                // becomes false here.
                if (!PutRecommendedFirmwares(localFirmwareRecommendations))
                {
                    _logger.TraceError(CommonResources.STE_UPDATE_FIRMWARE_RECOMMENDATIONS_FAILED);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_UPDATE_RECOMMENDED_FIRMWARE);
                return false;
            }
        }

        /// <summary>
        /// For each server entry a local entry is looked up; a local entry with a null original
        /// version, model name or manufacturer never matches, so an otherwise equal server entry is
        /// appended beside it.
        /// </summary>
        private static void UpdateFirmwareRecommendations(RecommendedFirmwareReport localFirmwareRecommendations,
            RecommendedFirmwareReport recommendations)
        {
            foreach (var recommendedFirmware in recommendations.RecommendedFirmwares)
            {
                var matchingFirmware = localFirmwareRecommendations.RecommendedFirmwares.FirstOrDefault(x =>
                {
                    if (x.OriginalFirmwareVersion == null || x.ModelName == null || x.Manufacturer == null)
                    {
                        return false;
                    }

                    // FirmwareRecommendationComparer decides equality once the three fields are
                    // known to be non-null; a new comparer is created for each candidate.
                    var comparer = new FirmwareRecommendationComparer();
                    return comparer.Equals(x, recommendedFirmware);
                });

                // With no match, the server entry object itself is added to the local list.
                if (matchingFirmware == null)
                {
                    localFirmwareRecommendations.RecommendedFirmwares.Add(recommendedFirmware);
                    continue;
                }

                // Firmware already exists add the new required data
                matchingFirmware.Status = recommendedFirmware.Status;
                // Status is copied just above; StatusText and FallbackText follow, and no other
                // field of the local entry changes.
                matchingFirmware.StatusText = recommendedFirmware.StatusText;
                matchingFirmware.FallbackText = recommendedFirmware.FallbackText;
            }

            // Replace session information when it's different
            if (recommendations.FallbackLanguage != null)
            {
                // Only a non-null server value replaces the local one, so an empty reply leaves
                // FallbackLanguage and ServiceBaseUrl as they were.
                localFirmwareRecommendations.FallbackLanguage = recommendations.FallbackLanguage;
            }

            if (recommendations.ServiceBaseUrl != null)
            {
                localFirmwareRecommendations.ServiceBaseUrl = recommendations.ServiceBaseUrl;
            }
        }

        /// <summary>
        /// Same merge as UpdateFirmwareRecommendations, applied to RecommendedPlatforms, with the
        /// match written out inline.
        /// </summary>
        private static void UpdatePlatformRecommendations(RecommendedFirmwareReport localPlatformRecommendations,
            RecommendedFirmwareReport recommendations)
        {
            foreach (var recommendedPlatform in recommendations.RecommendedPlatforms)
            {
                var matchingFirmware = localPlatformRecommendations.RecommendedPlatforms.FirstOrDefault(x =>
                {
                    // A local entry without original version, model name or manufacturer never
                    // matches, which also keeps the instance Equals calls below from running on
                    // null.
                    if (x.OriginalPlatformVersion == null || x.ModelName == null || x.Manufacturer == null)
                    {
                        return false;
                    }

                    // PlatformVersion is not part of the null guard above, so it is compared with
                    // the static Equals, which accepts a null on either side.
                    return
                        x.EntityType.Equals(recommendedPlatform.EntityType) &&
                        x.OriginalPlatformVersion.Equals(recommendedPlatform.OriginalPlatformVersion) &&
                        x.Manufacturer.Equals(recommendedPlatform.Manufacturer) &&
                        x.ModelName.Equals(recommendedPlatform.ModelName) &&
                        Equals(x.PlatformVersion, recommendedPlatform.PlatformVersion);
                });

                if (matchingFirmware == null)
                {
                    // Unmatched platforms are appended as received.
                    localPlatformRecommendations.RecommendedPlatforms.Add(recommendedPlatform);
                    continue;
                }

                // Platforms match get the most up to date infomation
                matchingFirmware.Status = recommendedPlatform.Status;
                // As with firmwares, only Status, StatusText and FallbackText are refreshed on a
                // match.
                matchingFirmware.StatusText = recommendedPlatform.StatusText;
                matchingFirmware.FallbackText = recommendedPlatform.FallbackText;
            }

            // Replace session information when it's different
            if (recommendations.FallbackLanguage != null)
            {
                localPlatformRecommendations.FallbackLanguage = recommendations.FallbackLanguage;
            }

            if (recommendations.ServiceBaseUrl != null)
            {
                localPlatformRecommendations.ServiceBaseUrl = recommendations.ServiceBaseUrl;
            }
        }

        /// <summary>
        /// Starts from an empty list, so any failure, logged by the catches, returns no units
        /// rather than null. The proxy call uses .Result, which wraps faults in an
        /// AggregateException; that is why that catch comes first.
        /// </summary>
        private IEnumerable<SCModels.Unit> GetUnitsFromSecurityCenter(IEnumerable<Guid> unitGuids, FederatedState federatedState)
        {
            IEnumerable<SCModels.Unit> units = new List<SCModels.Unit>();

            try
            {
                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    units = proxy.GetUnits(unitGuids, federatedState).Result;
                }
            }
            catch (AggregateException aggregateException)
            {
                var authenticationErrorMessage = CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS;
                var parsingErrorMessage = string.Format(CommonResources.STE_UNITS_ERROR_FAILED_TO_PARSE, typeof(SCModels.Unit).Name);
                var genericErrorMessage = string.Format(CommonResources.STE_LOG_GET_UNITS_BY_TYPE_RECOMMENDED_FIRMWARE, typeof(SCModels.Unit).Name);

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericErrorMessage);
            }
            catch (Exception ex)
            {
                LogException(ex, CommonResources.STE_LOG_GET_UNITS_RECOMMENDED_FIRMWARE);
            }

            return units;
        }


        /// <summary>
        /// Filter all model firmwares that are already known from recommendation report. If both model name and firmware version
        /// are known, we will not submit it.
        /// </summary>
        /// <param name="modelFirmwares">Model firmwares to filter.</param>
        /// <param name="recommendations">Recommendation report to filter with.</param>
        /// <returns>A filtered list of model firmwares.</returns>
        internal IEnumerable<ModelFirmware> FilterKnownRecommendations(
            IEnumerable<ModelFirmware> modelFirmwares,
            RecommendedFirmwareReport recommendations)
        {
            // Keeps an entry only when no recommendation has the same ModelName and an
            // OriginalFirmwareVersion equal to its FirmwareVersion; manufacturer and entity type
            // are not compared, and string == is ordinal. Example: a known M1/1.0 removes M1/1.0
            // and keeps M1/1.1. ToList materializes the result, so later Any calls do not rerun
            // the filter.
            return modelFirmwares.Where(modelFirmware =>
                !recommendations.RecommendedFirmwares.Any(recommendedFirmware =>
                    recommendedFirmware.ModelName == modelFirmware.ModelName &&
                    recommendedFirmware.OriginalFirmwareVersion == modelFirmware.FirmwareVersion)).ToList();
        }

        /// <summary>
        /// Simalar to <see cref="FilterKnownRecommendations(IEnumerable{ModelFirmware},RecommendedFirmwareReport)"/>,
        /// but for platforms instead of firmwares.
        /// </summary>
        /// <param name="modelPlatforms">Model platforms to filter.</param>
        /// <param name="recommendations">Recommendation report to filter with.</param>
        /// <returns>A filtered list of model firmwares.</returns>
        internal IEnumerable<ModelPlatform> FilterKnownRecommendations(
            IEnumerable<ModelPlatform> modelPlatforms,
            RecommendedFirmwareReport recommendations)
        {
            // Same rule, matching ModelName and comparing OriginalPlatformVersion with
            // PlatformVersion.
            return modelPlatforms.Where(modelPlatform => !recommendations.RecommendedPlatforms.Any(recommendedPlatform =>
                recommendedPlatform.ModelName == modelPlatform.ModelName &&
                recommendedPlatform.OriginalPlatformVersion == modelPlatform.PlatformVersion)).ToList();
        }

        /// <summary>
        /// Related to <see cref="GetAccessControlUnitFirmwares"/> and <see cref="GetAccessControlUnitPlatforms"/> 
        /// but instead of requesting the pre-filtered lists from the SDK.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<SCModels.AccessControlUnit> GetAccessControlUnits()
        {
            // Starts empty, so a failure returns an empty list rather than null.
            var accessControlUnits = new List<SCModels.AccessControlUnit>();

            try
            {
                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // .Result wraps proxy faults in an AggregateException, handled by the first
                    // catch; other exceptions go to LogGetUnitsError.
                    accessControlUnits = proxy.GetAccessControlUnits(FederatedState.NotFederated).Result.ToList();
                }
            }
            catch (AggregateException aggregateException)
            {
                var authenticationErrorMessage = CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS;
                // The messages use the type name from Business.Models, not the proxy type that is
                // returned.
                var parsingErrorMessage = string.Format(CommonResources.STE_UNITS_ERROR_FAILED_TO_PARSE, typeof(RecommendedFirmware.Business.Models.AccessControlUnit).Name);
                var genericErrorMessage = string.Format(CommonResources.STE_LOG_GET_UNITS_BY_TYPE_RECOMMENDED_FIRMWARE, typeof(RecommendedFirmware.Business.Models.AccessControlUnit).Name);

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericErrorMessage);
            }
            catch (Exception e)
            {
                // Unlike LogException, LogGetUnitsError writes only the online entry, with no
                // local TraceError.
                LogGetUnitsError(e, typeof(RecommendedFirmware.Business.Models.AccessControlUnit));
            }

            return accessControlUnits;
        }

        private void LogGetUnitsError(Exception exception, Type unitType)
        {
            // The unit type's short name is formatted into the message; for example, LPRUnit
            // yields a message naming LPRUnit.
            var message = string.Format(CommonResources.STE_LOG_GET_UNITS_BY_TYPE_RECOMMENDED_FIRMWARE, unitType.Name);
            _logger.TraceOnline(Common.Modules.System, LogSeverityLevel.Error, message, string.Empty, exception);
        }

        internal string GetDirectoryLanguage()
        {
            try
            {
                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // The ?. on the task and the ?? below let a null task, null settings or a null
                    // Language all fall back to "EN".
                    var directorySettings = proxy.GetServerAdmin()?.Result;
                    return directorySettings?.Language ?? "EN";
                }
            }
            catch (AggregateException aggregateException)
            {
                var authenticationErrorMessage = CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS;
                var parsingErrorMessage = CommonResources.STE_LOG_ERROR_PARSING_RESULT;
                var genericErrorMessage = CommonResources.STE_LOG_FAILED_GET_DIRECTORY_LANGUAGE;

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericErrorMessage);
            }
            catch (Exception ex)
            {
                LogException(ex, CommonResources.STE_LOG_FAILED_GET_DIRECTORY_LANGUAGE);
            }

            // Reached only after a caught failure, so callers never get null.
            return "EN";
        }

        /// <summary>
        /// Gets the local Lantedor Update - Security Center's recommendations.
        /// 
        /// If the local recommendations are empty, then it means no recommendations are yet available
        /// and the client can request it, as if GetRecommendedFirmwareReport was called.
        /// </summary>
        /// <returns>Recommendations</returns>
        internal RecommendedFirmwareReport GetLocalRecommendations()
        {
            try
            {
                _logger.TraceInformation(CommonResources.STE_GET_LOCAL_RECOMMENDATION);
                SCModels.RecommendedFirmwareReport result;

                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // .Result wraps proxy faults in an AggregateException, which the first catch
                    // handles.
                    result = proxy.GetRecommendedFirmwareReport().Result;
                }
                // The stored report is mapped from the proxy model to the business model.
                return _mappingHelper.Map<SCModels.RecommendedFirmwareReport, RecommendedFirmwareReport>(result);
            }
            catch (AggregateException aggregateException)
            {
                var authenticationErrorMessage = CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS;
                var parsingErrorMessage = CommonResources.STE_LOG_ERROR_PARSING_RESULT;
                var genericErrorMessage = CommonResources.STE_LOG_ERROR_GET_LOCAL_RECOMMENDED_FIRMWARE_REPORT;

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericErrorMessage);
            }
            catch (Exception ex)
            {
                LogException(ex, CommonResources.STE_LOG_ERROR_GET_LOCAL_RECOMMENDED_FIRMWARE_REPORT);
            }

            // A failure returns an empty report rather than null, so UpdateUnitsRecommendation
            // goes on and merges the server reply into this blank report before storing it.
            return new RecommendedFirmwareReport();
        }

        /// <summary>
        /// Related to <see cref="GetLPRUnitFirmwares"/> and <see cref="GetLPRUnitPlatforms"/> but instead of 
        /// letting the SDK analyze it and pre-filter it, we return the Unit. We do this when new
        /// units are loaded via a federation or entity change.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<SCModels.LPRUnit> GetLPRUnits()
        {
            // Empty on failure, like the other unit fetchers.
            var lprUnits = new List<SCModels.LPRUnit>();

            try
            {
                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // Only non-federated LPR units are requested.
                    lprUnits = proxy.GetLPRUnits(FederatedState.NotFederated).Result.ToList();
                }
            }
            catch (AggregateException aggregateException)
            {
                var authenticationErrorMessage = CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS;
                var parsingErrorMessage = string.Format(CommonResources.STE_UNITS_ERROR_FAILED_TO_PARSE, typeof(RecommendedFirmware.Business.Models.LPRUnit).Name);
                var genericErrorMessage = string.Format(CommonResources.STE_LOG_GET_UNITS_BY_TYPE_RECOMMENDED_FIRMWARE, typeof(RecommendedFirmware.Business.Models.LPRUnit).Name);

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericErrorMessage);
            }
            catch (Exception e)
            {
                LogGetUnitsError(e, typeof(RecommendedFirmware.Business.Models.LPRUnit));

            }

            return lprUnits;
        }

        /// <summary>
        /// Related to <see cref="GetVideoUnitFirmwares"/> and <see cref="GetVideoUnitPlatforms"/> but instead of 
        /// letting the SDK analyze it and pre-filter it, we return the Unit. We do this when new
        /// units are loaded via a federation or entity change.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<SCModels.VideoUnit> GetVideoUnits()
        {
            // Empty on failure, so GetAndPutRecommendedFirmwareVersion still builds a report from
            // the other unit types.
            var videoUnits = new List<SCModels.VideoUnit>();

            try
            {
                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // Only non-federated video units are requested.
                    videoUnits = proxy.GetVideoUnits(FederatedState.NotFederated).Result.ToList();
                }
            }
            catch (AggregateException aggregateException)
            {
                var authenticationErrorMessage = CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS;
                var parsingErrorMessage = string.Format(CommonResources.STE_UNITS_ERROR_FAILED_TO_PARSE, typeof(RecommendedFirmware.Business.Models.VideoUnit).Name);
                var genericErrorMessage = string.Format(CommonResources.STE_LOG_GET_UNITS_BY_TYPE_RECOMMENDED_FIRMWARE, typeof(RecommendedFirmware.Business.Models.VideoUnit).Name);

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericErrorMessage);
            }
            catch (Exception e)
            {
                LogGetUnitsError(e, typeof(RecommendedFirmware.Business.Models.VideoUnit));

            }

            return videoUnits;
        }

        /// <summary>
        /// Related to <see cref="GetInterfaceModuleFirmwares"/>
        /// </summary>
        /// <returns></returns>
        private IEnumerable<SCModels.InterfaceModule> GetInterfaceModules()
        {
            // Empty on failure; interface modules feed only the firmware list.
            var interfaceModules = new List<SCModels.InterfaceModule>();

            try
            {
                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // Only non-federated interface modules are requested.
                    interfaceModules = proxy.GetInterfaceModules(FederatedState.NotFederated).Result.ToList();
                }
            }
            catch (AggregateException aggregateException)
            {
                var authenticationErrorMessage = CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS;
                var parsingErrorMessage = string.Format(CommonResources.STE_UNITS_ERROR_FAILED_TO_PARSE, typeof(RecommendedFirmware.Business.Models.InterfaceModule).Name);
                var genericErrorMessage = string.Format(CommonResources.STE_LOG_GET_UNITS_BY_TYPE_RECOMMENDED_FIRMWARE, typeof(RecommendedFirmware.Business.Models.InterfaceModule).Name);

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericErrorMessage);
            }
            catch (Exception e)
            {
                LogGetUnitsError(e, typeof(RecommendedFirmware.Business.Models.InterfaceModule));

            }

            return interfaceModules;
        }

        /// <summary>
        /// Updates the firmware recommendations on the local Lantedor Update server.
        /// </summary>
        /// <param name="recommendedFirmwareReport"></param>
        /// <returns>True if the update succeeded.</returns>
        private bool PutRecommendedFirmwares(RecommendedFirmwareReport recommendedFirmwareReport)
        {
            try
            {
                _logger.TraceInformation(CommonResources.STE_UPDATE_SECURITY_CENTER_LOCAL_RECOMMENDATIONS);

                // The report is mapped to the proxy model first; a mapping failure is caught by
                // the general catch and returns false.
                var firmwareReport = _mappingHelper.Map<RecommendedFirmwareReport, SCModels.RecommendedFirmwareReport>(recommendedFirmwareReport);

                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // The proxy's bool result is the outcome reported to callers.
                    return proxy.UpdateRecommendedFirmwareReport(firmwareReport).Result;
                }
            }
            catch (AggregateException aggregateException)
            {
                var authenticationErrorMessage = CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS;
                var parsingErrorMessage = CommonResources.STE_LOG_ERROR_PARSING_RESULT;
                var genericErrorMessage = CommonResources.STE_LOG_ERROR_PUSH_RECOMMENDED_FIRMWARE;

                HandleAggregateException(aggregateException, authenticationErrorMessage, parsingErrorMessage, genericErrorMessage);
            }
            catch (Exception ex)
            {
                LogException(ex, CommonResources.STE_LOG_ERROR_PUSH_RECOMMENDED_FIRMWARE);
            }

            // Any caught failure returns false.
            return false;
        }
		
		  /// <summary>
		  /// Fetches the directory settings with its own proxy and parses their
		  /// SecurityCenterVersion; any exception is logged at information level only and, like a
		  /// blank or unparsable string, yields null. GetAwaiter().GetResult() rethrows the
		  /// original exception, which the single catch handles.
		  /// </summary>
		  private Version GetDirectorySecurityCenterVersion()
        {
            SCModels.ServerAdmin directorySettings = null;
            try
            {
                using (var scProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    directorySettings = scProxy.GetServerAdmin().GetAwaiter().GetResult();
                }
            }
            catch (Exception ex)
            {
                _logger.TraceInformation(ex, "GetDirectorySecurityCenterVersion: Unable to fetch ServerAdmin");
            }

            var directorySecurityCenterVersion = directorySettings?.SecurityCenterVersion;
            if (string.IsNullOrWhiteSpace(directorySecurityCenterVersion))
            {
                return null;
            }

            Version.TryParse(directorySecurityCenterVersion, out var securityCenterVersion);
            return securityCenterVersion;
        }
        #endregion
    }
}
