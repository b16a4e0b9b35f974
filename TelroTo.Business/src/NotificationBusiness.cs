/*
 * Builds the list of notifications to show for this machine, based on its role as reported by the
 * type manager. A master reports pending updates and pending enrollment for each machine it
 * manages, then adds configuration alerts drawn from recent error and warning diagnostics. A slave
 * or nimbus machine reports only its own pending updates. Update and enrollment notifications are
 * stamped with the last online check time, and configuration notifications with the diagnostic's
 * own timestamp, all converted to UTC. Severities come from the update severity or the diagnostic
 * type.
 */
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Notifications;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business
{
    public class NotificationBusiness : INotificationBusiness
    {
        /// <summary>
        /// Only diagnostics with these codes become configuration notifications, and each code here
        /// needs a matching case in GetMessageFromDiagnosticCode, because that method throws for
        /// any other code.
        /// </summary>
        public static readonly List<DiagnosticCode> NotifiableDiagnosticCodes = new List<DiagnosticCode>
        {
            DiagnosticCode.LowDiskSpaceOnMachine,
            DiagnosticCode.FailedToTrustCertificateForEnhancedSecurity,
            DiagnosticCode.FailedToGetAvailableUpdate,
            DiagnosticCode.FailedToActivateSecurityCenter,
            DiagnosticCode.FailedToRefreshSecurityCenterPassword,
            DiagnosticCode.FailedToGetRecommendations,
            DiagnosticCode.FailedToGetRecommendationsAuthentication,
            DiagnosticCode.FailedToGetRecommendationsEndpoint,
            DiagnosticCode.FailedToRefreshLicense
        };

        public static readonly List<DiagnosticCode> IgnoredDiagnosticCodes = new List<DiagnosticCode>
        {
            DiagnosticCode.FailedToCopyMasterGusOffloadedInstaller,
            DiagnosticCode.None,
            DiagnosticCode.FailedToCreateGpack,
            DiagnosticCode.FailedToDeployGpack,
            DiagnosticCode.FailedToChangeGpackState,
            DiagnosticCode.FailedToInstallUpdate,
            DiagnosticCode.FailedToUninstallUpdate,
            DiagnosticCode.FailedToUpgradeDatabases
        };

        private readonly ILoggerHelper _logger;
        private readonly IUpdateManager _updateManager;
        private readonly ISlaveManager _slaveManager;
        private readonly IGusTypeManager _gusTypeManager;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IDiagnosticManager _diagnosticManager;

        public NotificationBusiness(ILogHelperFactory logHelperFactory, IUpdateManager updateManager, ISlaveManager slaveManager, IUpdaterServiceParameters updaterServiceParameters, IGusTypeManager gusTypeManager, IDiagnosticManager diagnosticManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(NotificationBusiness));
            _updateManager = updateManager;
            _slaveManager = slaveManager;
            _updaterServiceParameters = updaterServiceParameters;
            _gusTypeManager = gusTypeManager;
            _diagnosticManager = diagnosticManager;
        }

        /// <summary>
        /// The role is read again for each comparison. Slave and nimbus machines share one path,
        /// and any other role gets an empty list rather than null.
        /// </summary>
        public IEnumerable<Notification> GetNotificationsOrDefault()
        {
            if (_gusTypeManager.GetGusType() == GusType.Master)
            {
                return GetNotificationsForMaster();
            }
            else if (_gusTypeManager.GetGusType() == GusType.Slave)
            {
                return GetNotificationsForSlave();
            }
            else if (_gusTypeManager.GetGusType() == GusType.Nimbus)
            {
                return GetNotificationsForSlave();
            }

            return new List<Notification>();
        }

        /// <summary>
        /// A null update collection gives an empty list. Every update is reported under this
        /// machine's name and unique identifier.
        /// </summary>
        private IEnumerable<Notification> GetNotificationsForSlave()
        {
            List<Notification> notifications = new List<Notification>();

            IEnumerable<Update> updates = _updateManager.GetMultiple();
            if (updates is null)
            {
                return notifications;
            }

            // When no online check has been recorded, this is DateTime.MinValue, and that value
            // then becomes the notification timestamp.
            DateTime lastOnlineCheck = _updaterServiceParameters.LastOnlineCheck.GetValueOrDefault();

            var updateNotifications = GetUpdateNotifications(Environment.MachineName, lastOnlineCheck, _updaterServiceParameters.UniqueIdentifier, updates);
            notifications.AddRange(updateNotifications);

            return notifications;
        }

        /// <summary>
        /// Notifications come in order: each managed machine's update and pending-machine entries
        /// in collection order, then this master's configuration alerts last.
        /// </summary>
        private IEnumerable<Notification> GetNotificationsForMaster()
        {
            var notifications = new List<Notification>();

            IEnumerable<Slave> gusCollection = _slaveManager.GetMultiple();
            // With no managed machines, only this master's configuration notifications are returned.
            if (gusCollection is null || !gusCollection.Any())
            {
                notifications.AddRange(GetConfigurationNotifications(Environment.MachineName, _updaterServiceParameters.UniqueIdentifier));
                return notifications;
            }

            DateTime lastOnlineCheck = _updaterServiceParameters.LastOnlineCheck.GetValueOrDefault();

            // Slave records come from the slave manager, and their Updates are used as stored,
            // with no refresh.
            foreach (Slave gus in gusCollection)
            {
                // A machine whose State is null is not treated as Idle, because the
                // null-conditional yields null, which differs from Idle. Its updates are therefore
                // reported as well.
                if (gus.State?.UpdateState != UpdateServiceState.Idle)
                {
                    var updateNotifications = GetUpdateNotifications(gus.Name, lastOnlineCheck, gus.Id, gus.Updates);
                    notifications.AddRange(updateNotifications);
                }

                // Either condition alone is enough, so a machine that is enrolled but still
                // waiting for a connection also appears as pending.
                if (gus.EnrollmentState == SlaveEnrollmentState.Pending || gus.ConnectionStatus == ConnectionStatus.WaitingConnection)
                {
                    // The source is this master's machine name, while the managed machine's name
                    // becomes the title and its Id becomes the GusId.
                    notifications.Add(GetPendingMachineNotification(Environment.MachineName, lastOnlineCheck, gus.Id, gus.Name));
                }
            }

            // Configuration alerts describe the master itself, so they carry the master's machine
            // name and unique identifier rather than those of any managed machine.
            var configurationNotifications = GetConfigurationNotifications(Environment.MachineName, _updaterServiceParameters.UniqueIdentifier);
            notifications.AddRange(configurationNotifications);

            return notifications;
        }

        /// <summary>
        /// Produces one notification per update and filters nothing. For example, three updates on
        /// one machine give three notifications sharing the same name, id and timestamp.
        /// </summary>
        private IEnumerable<UpdateNotification> GetUpdateNotifications(string slaveName, DateTime lastOnlineCheck, string slaveId, IEnumerable<Update> updates)
        {
            var notifications = new List<UpdateNotification>();
            foreach (Update update in updates)
            {
                notifications.Add(GetUpdateNotification(slaveName, lastOnlineCheck, slaveId, update));
            }

            return notifications;
        }

        private IEnumerable<GusNotification> GetConfigurationNotifications(string slaveName, string slaveId)
        {
            List<GusNotification> notifications = new List<GusNotification>();

            // Only Error and Warning diagnostics are requested. Each one with a notifiable code
            // becomes its own notification, so two entries with the same code give two
            // notifications.
            foreach (DiagnosticEntry diagnosticEntry in _diagnosticManager.GetDiagnosticsByTypes(new List<DiagnosticType> { DiagnosticType.Error, DiagnosticType.Warning }))
            {
                // Skipping codes that are not in the list keeps GetMessageFromDiagnosticCode away
                // from its throwing default case.
                if (!NotifiableDiagnosticCodes.Contains(diagnosticEntry.Code))
                {
                    continue;
                }

                notifications.Add(GetConfigurationNotification(
                    slaveName,
                    diagnosticEntry.Timestamp,
                    slaveId,
                    GetMessageFromDiagnosticCode(diagnosticEntry.Code),
                    diagnosticEntry.Type));
            }

            return notifications;
        }

        /// <summary>
        /// The title uses the first non-null of display name, name or version text. For example, an
        /// update with no display name but named "Agent" is titled "Agent". The description is
        /// always left null.
        /// </summary>
        private UpdateNotification GetUpdateNotification(string slaveName, DateTime lastOnlineCheck, string slaveId, Update update)
        {
            UpdateNotification updateNotification = new UpdateNotification
            {
                Title = update.DisplayName ?? update.Name ?? update.Version.ToString(),
                Description = null,
                Severity = GetNotificationSeverity(update.Severity),
                Timestamp = lastOnlineCheck.ToUniversalTime(),

                Version = update.Version,
                UpdateType = update.Type,

                SourceName = slaveName,
                SourceType = NotificationSourceType.Machine,

                GusId = slaveId
            };
            return updateNotification;
        }

        /// <summary>
        /// Pending-machine notifications always have Medium severity, whatever the machine's state.
        /// </summary>
        private GusNotification GetPendingMachineNotification(string source, DateTime lastOnlineCheck, string slaveId, string slaveName)
        {
            GusNotification notification = new GusNotification(NotificationType.PendingMachine)
            {
                Title = slaveName,
                Description = null,
                Severity = NotificationSeverity.Medium,
                Timestamp = lastOnlineCheck.ToUniversalTime(),
                SourceName = source,
                SourceType = NotificationSourceType.Machine,
                GusId = slaveId
            };

            return notification;
        }

        /// <summary>
        /// The title carries the localized resource message, and the severity follows the
        /// diagnostic type: Error maps to High and Warning to Medium.
        /// </summary>
        private GusNotification GetConfigurationNotification(string source, DateTime alertTimestamp, string slaveId, string message, DiagnosticType diagnosticType)
        {
            GusNotification notification = new GusNotification(NotificationType.Configuration)
            {
                Title = message,
                Description = null,
                Severity = GetNotificationSeverity(diagnosticType),
                Timestamp = alertTimestamp.ToUniversalTime(),
                SourceName = source,
                SourceType = NotificationSourceType.Machine,
                GusId = slaveId
            };
            return notification;
        }

        /// <summary>
        /// Critical maps to High, Important to Medium and Low to Low. Any other update severity
        /// maps to None.
        /// </summary>
        private static NotificationSeverity GetNotificationSeverity(UpdateSeverity updateSeverity)
        {
            switch (updateSeverity)
            {
                case UpdateSeverity.Critical:
                    return NotificationSeverity.High;
                case UpdateSeverity.Important:
                    return NotificationSeverity.Medium;
                case UpdateSeverity.Low:
                    return NotificationSeverity.Low;
                default:
                    return NotificationSeverity.None;
            }
        }

        /// <summary>
        /// Only Error and Warning are requested by GetConfigurationNotifications, so the None
        /// branch is reached only if other types come back from the diagnostic manager.
        /// </summary>
        private static NotificationSeverity GetNotificationSeverity(DiagnosticType diagnostictype)
        {
            switch (diagnostictype)
            {
                case DiagnosticType.Error:
                    return NotificationSeverity.High;
                case DiagnosticType.Warning:
                    return NotificationSeverity.Medium;
                default:
                    return NotificationSeverity.None;
            }
        }

        /// <summary>
        /// Maps each notifiable code to its localized alert text from CommonResources. This must
        /// stay in step with NotifiableDiagnosticCodes.
        /// </summary>
        private static string GetMessageFromDiagnosticCode(DiagnosticCode diagnosticCode)
        {
            switch (diagnosticCode)
            {
                case DiagnosticCode.LowDiskSpaceOnMachine:
                    return CommonResources.STE_ALERT_DISK_SPACE;
                case DiagnosticCode.FailedToTrustCertificateForEnhancedSecurity:
                    return CommonResources.STE_ALERT_MASTER_GUS_CERTIFICATE_UNTRUSTED;
                case DiagnosticCode.FailedToGetAvailableUpdate:
                    return CommonResources.STE_ALERT_GET_LATEST_UPDATES;
                case DiagnosticCode.FailedToActivateSecurityCenter:
                    return CommonResources.STE_ALERT_SECURITY_CENTER_ACTIVATION;
                case DiagnosticCode.FailedToRefreshSecurityCenterPassword:
                    return CommonResources.STE_ALERT_SECURITY_CENTER_REST_PASSWORD;
                case DiagnosticCode.FailedToGetRecommendations:
                    return CommonResources.STE_ALERT_FAILED_GET_RECOMMENDATIONS;
                case DiagnosticCode.FailedToGetRecommendationsAuthentication:
                    return CommonResources.STE_ALERT_FAILED_GET_RECOMMENDATIONS_AUTHENTICATION;
                case DiagnosticCode.FailedToGetRecommendationsEndpoint:
                    return CommonResources.STE_ALERT_FAILED_GET_RECOMMENDATIONS_ENDPOINT;
                case DiagnosticCode.FailedToRefreshLicense:
                    return CommonResources.STE_ALERT_FAILED_REFRESH_LICENSE;
                // A code without a message throws here, so adding a code to the notifiable list
                // without a case here makes notification building fail.
                default:
                    throw new ArgumentException(nameof(diagnosticCode));
            }
        }
    }
}
