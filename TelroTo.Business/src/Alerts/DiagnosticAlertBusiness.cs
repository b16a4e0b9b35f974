/*
 * Turns diagnostics from the diagnostic manager into alert models for callers. GetDiagnosticAlerts
 * fetches entries for the requested types and keeps only those whose code is in
 * AlertableDiagnosticCodes. Each kept entry goes through two switch helpers: its code picks a
 * resource message and its diagnostic type picks an alert level. The alertable list and the
 * message switch must stay in step, since a listed code with no case makes the whole call throw.
 */
using TelroTo.Business.Helpers;
using TelroTo.Business.Model.Alerts;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Alerts
{
    /// <summary>
    /// A diagnostic alert business.
    /// </summary>
    public class DiagnosticAlertBusiness : IDiagnosticAlertBusiness
    {
        #region Fields

        /// <summary>
        /// Source of diagnostic entries; GetDiagnosticsByTypes is the only query this class makes
        /// on it.
        /// </summary>
        private readonly IDiagnosticManager _diagnosticManager;
        private readonly ILoggerHelper _logger;

        #endregion

        #region Properties

        /// <summary>
        /// The alertable diagnostic codes.
        /// </summary>
        public static readonly List<DiagnosticCode> AlertableDiagnosticCodes = new List<DiagnosticCode>
        {
            DiagnosticCode.DiskSpaceServices,
            DiagnosticCode.SecuritySignatureCertificateAuthority,
            DiagnosticCode.NewUpdateAvailable,
            DiagnosticCode.SecurityCenterActivation,
            DiagnosticCode.SecurityCenterRestPassword,
            DiagnosticCode.FailedGetRecommendation,
            DiagnosticCode.FailedGetRecommendationAuthentication,
            DiagnosticCode.FailedGetRecommendationEndpoint,
            DiagnosticCode.FailedRefreshLicense
        };

        /// <summary>
        /// The ignored diagnostic codes.
        /// </summary>
        public static readonly List<DiagnosticCode> IgnoredDiagnosticCodes = new List<DiagnosticCode>
        {
            DiagnosticCode.RequestComponentInstall,
            DiagnosticCode.NoDiagnostic,
            DiagnosticCode.InformationAPINOTFOUND,
            DiagnosticCode.InformationNOUPDATEAVAILABLE,
            DiagnosticCode.FailedScQuery,
            DiagnosticCode.FailedScLocate,
            DiagnosticCode.FailedScValidation,
            DiagnosticCode.FailedScFeatureCheck
        };

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DiagnosticAlertBusiness class.
        /// </summary>
        /// <param name="diagnosticManager">The diagnostic manager.</param>
        /// <param name="logHelperFactory">The log helper factory.</param>
        public DiagnosticAlertBusiness(IDiagnosticManager diagnosticManager, ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DiagnosticAlertBusiness));
            _diagnosticManager = diagnosticManager;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the diagnostics.
        /// </summary>
        /// <param name="diagnosticTypes">The diagnostic types.</param>
        /// <returns>A collection of <see cref="TelroTo.Business.Model.Alerts.DiagnosticAlert"/></returns>
        public IEnumerable<Model.Alerts.DiagnosticAlert> GetDiagnosticAlerts(IEnumerable<DiagnosticType> diagnosticTypes = null)
        {
            // Null means every DiagnosticType; an empty sequence is passed on unchanged and is not
            // widened.
            if (diagnosticTypes == null)
            {
                // Enum.GetValues returns an Array whose runtime type is DiagnosticType[], so this
                // cast succeeds.
                diagnosticTypes = (DiagnosticType[])Enum.GetValues(typeof(DiagnosticType));
            }

            var diagnostics = _diagnosticManager.GetDiagnosticsByTypes(diagnosticTypes);

            // The result is built eagerly as a List, so a mapping exception surfaces during this
            // call rather than when the caller enumerates.
            var diagnosticAlerts = new List<Model.Alerts.DiagnosticAlert>();
            // Alert entry is added if there's a diagnostic with an alert code
            foreach (var diagnostic in diagnostics)
            {
                // Entries whose code is not in the alertable list produce no alert, with no error.
                if (AlertableDiagnosticCodes.Contains(diagnostic.Code))
                {
                    // Example: an entry with code FailedRefreshLicense and type Error becomes an
                    // alert whose Id is that enum member's integer value, whose Level is
                    // AlertLevel.Error, whose Message is STE_ALERT_FAILED_REFRESH_LICENSE and
                    // whose Timestamp is the entry's timestamp.
                    diagnosticAlerts.Add(new Model.Alerts.DiagnosticAlert()
                    {
                        Id = (Int32)diagnostic.Code,
                        Level = GetAlertLevelFromDiagnosticType(diagnostic.Type),
                        Message = GetMessageFromDiagnosticCode(diagnostic.Code),
                        Timestamp = diagnostic.Timestamp
                    });
                }
            }

            return diagnosticAlerts;
        }

        /// <summary>
        /// Gets the alert message from a diagnostic code.
        /// </summary>
        /// <param name="diagnosticCode">The diagnostic code.</param>
        /// <returns>The alert message.</returns>
        private static string GetMessageFromDiagnosticCode(DiagnosticCode diagnosticCode)
        {
            // Each of the nine alertable codes has a case here, so a code added to
            // AlertableDiagnosticCodes also needs a case.
            switch (diagnosticCode)
            {
                case DiagnosticCode.DiskSpaceServices:
                    return CommonResources.STE_ALERT_DISK_SPACE;

                case DiagnosticCode.SecuritySignatureCertificateAuthority:
                    return CommonResources.STE_ALERT_MASTER_GUS_CERTIFICATE_UNTRUSTED;

                case DiagnosticCode.NewUpdateAvailable:
                    return CommonResources.STE_ALERT_GET_LATEST_UPDATES;

                case DiagnosticCode.SecurityCenterActivation:
                    return CommonResources.STE_ALERT_SECURITY_CENTER_ACTIVATION;

                case DiagnosticCode.SecurityCenterRestPassword:
                    return CommonResources.STE_ALERT_SECURITY_CENTER_REST_PASSWORD;

                case DiagnosticCode.FailedGetRecommendation:
                    return CommonResources.STE_ALERT_FAILED_GET_RECOMMENDATIONS;

                case DiagnosticCode.FailedGetRecommendationAuthentication:
                    return CommonResources.STE_ALERT_FAILED_GET_RECOMMENDATIONS_AUTHENTICATION;

                case DiagnosticCode.FailedGetRecommendationEndpoint:
                    return CommonResources.STE_ALERT_FAILED_GET_RECOMMENDATIONS_ENDPOINT;

                case DiagnosticCode.FailedRefreshLicense:
                    return CommonResources.STE_ALERT_FAILED_REFRESH_LICENSE;

                default:
                    // From GetDiagnosticAlerts this is reached only if a code is in the alertable
                    // list but has no case above; while the two match, it cannot happen on that
                    // path.
                    throw new ArgumentException(nameof(diagnosticCode));
            }
        }

        /// <summary>
        /// Gets the type of the alert level from a diagnostic type.
        /// </summary>
        /// <param name="diagnosticType">The diagnostic type.</param>
        /// <returns>The correct <see cref="TelroTo.Business.Model.Alerts.AlertLevel"/>.</returns>
        private AlertLevel GetAlertLevelFromDiagnosticType(DiagnosticType diagnosticType)
        {
            // Maps by name, and only Warning, Error and Critical are accepted.
            switch (diagnosticType)
            {
                case DiagnosticType.Warning:
                    return AlertLevel.Warning;

                case DiagnosticType.Error:
                    return AlertLevel.Error;

                case DiagnosticType.Critical:
                    return AlertLevel.Critical;

                default:
                    // Any other type throws. Because this runs inside the loop, one alertable
                    // entry of such a type fails the whole GetDiagnosticAlerts call and no partial
                    // result is returned.
                    throw new ArgumentException(nameof(diagnosticType));
            }
        }

        #endregion
    }
}
