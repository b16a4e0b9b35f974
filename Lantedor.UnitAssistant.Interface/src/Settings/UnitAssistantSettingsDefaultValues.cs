using System;
using System.Collections.Generic;
using Lantedor.Platform.Common;

namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// Default values for each individual setting. For new settings, make sure to add them to <see cref="UnitAssistantSettingsBuilder.WithDefaultSettings"/>.
    /// </summary>
    public static class UnitAssistantSettingsDefaultValues
    {
        /// <summary>
        /// Defines how long before expiration a warning is given that a certificate needs to be renewed
        /// </summary>
        public static TimeSpan DelayBeforeWarningCertificateNeedsRenew => TimeSpan.FromDays(7);
        /// <summary>
        /// How much of a delay between the password found and the reapplication of a new password
        /// </summary>
        public static TimeSpan PasswordRecoveryDelay { get; } = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Default value for NumberOfPasswordBackups
        /// </summary>
        public static int NumberOfPasswordBackups { get; } = 5;

        /// <summary>
        /// A flag defining if the trace route feature is enabled.
        /// </summary>
        public static bool TraceRouteEnabled { get; } = false;

        /// <summary>
        /// Specifies the maximum runtime to wait before forcibly aborting the trace route.
        /// </summary>
        public static TimeSpan TraceRouteExecutionTimeout { get; } = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Specifies the limit of concurrent trace route execution. 0 for max performance.
        /// </summary>
        public static int TraceRouteMaximumConcurrency { get; } = 30;

        /// <summary>
        /// Specifies the limit of consecutive timed out hops before ending the trace route.
        /// </summary>
        public static int TraceRouteMaximumTimedOutHops { get; } = 3;

        /// <summary>
        /// Specifies how long trace routes are kept
        /// </summary>
        public static TimeSpan TraceRouteRetentionPeriod { get; } = TimeSpan.FromDays(30);

        /// <summary>
        /// Default value for DnsCacheEntryExpirationDelay
        /// </summary>
        public static TimeSpan DnsCacheEntryExpirationDelay => TimeSpan.FromMinutes(2);

        /// <summary>
        /// Default value for PerishableFeatureFactoryExpirationDelay
        /// </summary>
        public static TimeSpan PerishableFeatureFactoryExpirationDelay => TimeSpan.FromMinutes(5);

        /// <summary>
        /// Default value for FeatureFactoryCleanupInterval
        /// </summary>
        public static TimeSpan FeatureFactoryCleanupInterval => TimeSpan.FromHours(1);

        /// <summary>
        /// Default value for RetrieveVideoUnitCredentialsCleanupTime
        /// </summary>
        public static TimeSpan RetrieveVideoUnitCredentialsCleanupTime => TimeSpan.FromMinutes(2);

        /// <summary>
        /// Defines the maximum number of minutes a Video Unit credentials can be retrieved after being registered
        /// </summary>
        public static TimeSpan RetrieveVideoUnitCredentialsRetentionMinutes => TimeSpan.FromMinutes(5);

        /// <summary>
        /// Defines the maximum possible number of minutes a Video Unit credentials can be retrieved after being registered
        /// </summary>
        public static TimeSpan RetrieveVideoUnitCredentialsMaximumRetentionMinutes => TimeSpan.FromMinutes(60);

        /// <summary>
        /// The default value of the SubjectAlternativeNames. By default it exists and it's empty.
        /// </summary>
        public static IReadOnlyCollection<string> DefaultSubjectAlternativeNames { get; } = Array.Empty<string>();

        /// <summary>
        /// The default value for DeviceCommandTimeOut.
        /// </summary>
        public static TimeSpan DeviceCommandTimeOut { get; } = TimeSpan.FromSeconds(300);

        /// <summary>
        /// Default value for ConsecutiveDatabaseDisconnectionToRejectServer
        /// </summary>
        public static int ConsecutiveDatabaseDisconnectionToRejectServer { get; } = 5;

        /// <summary>
        /// The default value for RoutableActionBatchDelay in milliseconds.
        /// </summary>
        public static TimeSpan RoutableActionBatchDelay { get; } = TimeSpan.FromMilliseconds(1000);
        /// <summary>
        /// The default value for DiagnosticTimeout.
        /// </summary>
        public static TimeSpan DiagnosticTimeout { get; } = TimeSpan.FromSeconds(60);

        /// <summary>
        /// The default value for UseLegacyModules.
        /// </summary>
        public static bool UseLegacyModules { get; } = false;

        /// <summary>
        /// Specifies the maximum propagation for a trace route test.
        /// </summary>
        public static int TraceRouteMaximumTimeToLive { get; } = 64;

        /// <summary>
        /// Default value for the interval between password recovery attempts
        /// </summary>
        public static TimeSpan PasswordRecoveryAttemptInterval { get; } = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Default value for the validation retry delay
        /// </summary>
        public static TimeSpan PasswordValidationRetryDelay { get; } = TimeSpan.FromSeconds(5);

        /// <summary>
        /// The default certificate validity period. By default it's two years.
        /// </summary>
        public static GregorianDuration CertificateValidityPeriod { get; } = new GregorianDuration(2, DurationUnit.Year);

        /// <summary>
        /// The default value of the Country. By default it exists and it's empty.
        /// </summary>
        public static string DefaultCountry { get; } = string.Empty;

        /// <summary>
        /// The default value of the Locality. By default it exists and it's empty.
        /// </summary>
        public static string DefaultLocality { get; } = string.Empty;

        /// <summary>
        /// The default value of the Organization. By default it exists and it's empty.
        /// </summary>
        public static string DefaultOrganization { get; } = string.Empty;

        /// <summary>
        /// The default value of the OrganizationalUnit. By default it exists and it's empty.
        /// </summary>
        public static string DefaultOrganizationalUnit { get; } = string.Empty;

        /// <summary>
        /// The default value of the StateProvince. By default it exists and it's empty.
        /// </summary>
        public static string DefaultStateProvince { get; } = string.Empty;

        /// <summary>
        /// Specifies wether the UAR must allow AcmeClient to renew expired certificates.
        /// </summary>
        public static bool AllowRenewalOfExpiredCertificates { get; } = true;

        /// <summary>
        /// Specifies if we should make a soft reboot and enable secure mode on the unit after a successfull certificate update.
        /// </summary>
        public static bool EnableSecureModeAfterCertificateUpdate { get; } = true;

        /// <summary>
        /// Specifies for how much time the acme client should regenerate the directory.
        /// </summary>
        public static TimeSpan AcmeDirectoryExpirationPeriod { get; } = TimeSpan.FromDays(1);

        /// <summary>
        /// Specifies how much time the acme client waits between last poll and next one.
        /// </summary>
        public static TimeSpan AcmePollingInterval { get; } = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Specifies the delay used until when the API client and UAR are internally considered time out awaiting for a response from database.
        /// </summary>
        public static TimeSpan DatabaseTimeout { get; } = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Specifies how many time the UAR will retry to do an internal operation if there's a database issue.
        /// </summary>
        public static int DatabaseMaximumOperationRetries { get; } = 5;

        /// <summary>
        /// Specifies the delay applied between each iteration to try to purge the obsolete trace routes
        /// </summary>
        public static TimeSpan TraceRouteRetentionPeriodRetryInterval { get; } = TimeSpan.FromDays(1);

        /// <summary>
        /// Specifies the delay on which database entity saving, re-attempt operations, will occur.
        /// </summary>
        public static TimeSpan DatabaseOperationRetryDelay { get; } = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// The default Unit Assistant maximum queued unit commands.
        /// </summary>
        public static int MaximumQueuedUnitCommands { get; } = 100;

        /// <summary>
        /// Specifies the interval period to send <see cref="CertificateExpirationNotification"/>.
        /// </summary>
        public static TimeSpan CertificateExpirationNotificationInterval { get; } = TimeSpan.FromDays(1);

        /// <summary>
        /// Default value for advanced certificate monitoring enabled
        /// </summary>
        public static bool AdvancedCertificateMonitoringEnabled { get; } = false;

        /// <summary>
        /// Default value for advanced certificate monitoring available
        /// </summary>
        public static bool AdvancedCertificateMonitoringAvailable { get; } = false;

        /// <summary>
        /// Specifies how many time the Acme server should be connected in case of disconnection.
        /// </summary>
        public static int MaximumAcmeRequestAttempts { get; } = 5;

        /// <summary>
        /// Specifies the delay time period when a request to the Acme server is rejected.
        /// The next attempt will be after this duration if <see cref="MaximumAcmeRequestAttempts"/> haven't yet been reached.
        /// </summary>
        public static TimeSpan DelayBetweenAcmeRequestAttempts { get; } = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Used to increase the sleep timer between the delay setting <see cref="DelayBetweenAcmeRequestAttempts"/>.
        /// If equal to zero, feature is disabled.
        /// </summary>
        public static int AcmeVariableDelayIncreaseInPercents { get; } = 50;

        /// <summary>
        /// Specifies if we should try to use SubjectAlternativeName as SanitizerName
        /// </summary>
        public static bool AllowSubjectAlternativeNameUsage { get; } = false;
    }
}
