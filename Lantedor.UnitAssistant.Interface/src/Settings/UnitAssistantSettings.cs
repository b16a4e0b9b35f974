/*
 * Holds the unit assistant's settings as flat name-to-value string pairs, split into known names
 * and leftover unknown ones, and builds them up through a fluent builder. Parse fills the two
 * dictionaries from a flat input: known names come by reflection from the public properties of the
 * settings object and of its nested Settings-typed sections, and valid pairs that match none of
 * them are kept as unknown. ToDictionary merges both back into one dictionary, and DeepCopy,
 * Equals and GetHashCode all work on that merged form. The builder accumulates validated pairs,
 * optionally seeded from UnitAssistantSettingsDefaultValues, and Build hands them to Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Platform.Audit;
using Lantedor.Platform.Common;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.UnitAssistant.Interface.Audit;
using Lantedor.UnitAssistant.Interface.Command;

namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// Equality is by value over the merged pairs, so two separately parsed instances holding the
    /// same pairs compare equal through ==, Equals and the count-based hash.
    /// </summary>
    [UarMessageModel]
    public class UnitAssistantSettings : IEquatable<UnitAssistantSettings>, IAuditable
    {
        /// <summary>
        /// Pairs whose names match a name found by GetKnownSettingsNames; it is private, so that
        /// reflection scan, which reads only public properties, never lists it as a setting.
        /// </summary>
        [CustomAudit("EE4720E5-7FD3-4029-8E69-C984765C8C1B", SdkType.Role, typeof(AuditFormatterUnauditedUnitAssistantSettings))]
        private Dictionary<string, string> KnownSettings { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Valid pairs whose names matched no known setting; they are kept so ToDictionary can
        /// write them back, but a known pair with the same key wins there.
        /// </summary>
        [CustomAudit("3A319D50-EFDE-4291-BC2B-9A2DBC2221D8", SdkType.Role, typeof(AuditFormatterUnknownUnitAssistantSettings))]
        private Dictionary<string, string> UnknownSettings { get; } = new Dictionary<string, string>();

        public UnitAssistantSettings()
        {
            // Every section receives the same KnownSettings instance, and AdvancedSettings also
            // UnknownSettings, so the sections and this object hold references to one shared pair
            // store.
            GeneralSettings = new GeneralSettings(KnownSettings);
            DiagnosticSettings = new DiagnosticSettings(KnownSettings);
            SecuritySettings = new SecuritySettings(KnownSettings);
            AdvancedSettings = new AdvancedSettings(KnownSettings, UnknownSettings);
        }

        public AdvancedSettings AdvancedSettings { get; set; }

        public GeneralSettings GeneralSettings { get; set; }

        [DrillDownAudit("7843D886-B93F-4A82-B8C9-1339EE7F1B4A")]
        public DiagnosticSettings DiagnosticSettings { get; set; }

        [DrillDownAudit("24275E88-738A-4EC1-98B1-55DF62BE0E72")]
        public SecuritySettings SecuritySettings { get; set; }

        /// <summary>
        /// The static object.Equals returns true for two nulls, false when only one is null, and
        /// otherwise calls the overridden Equals(object) below.
        /// </summary>
        public static bool operator ==(UnitAssistantSettings left, UnitAssistantSettings right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(UnitAssistantSettings left, UnitAssistantSettings right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Example: {"Foo":"abc", "Bar":"-5"} where neither is a known name gives no known pairs
        /// and UnknownSettings {"Foo":"abc"}; "-5" fails IsValueValid and is dropped without error.
        /// A known name with an invalid value is dropped the same way, since the second loop
        /// applies the same check.
        /// </summary>
        public static UnitAssistantSettings Parse(Dictionary<string, string> settingsToParse)
        {
            var unitAssistantSettings = new UnitAssistantSettings();
            var remainingSettings = settingsToParse.Clone();
            // This runs before the try block, so a failure while collecting names is not wrapped
            // in UnitAssistantSettingException.
            var knownNames = GetKnownSettingsNames(unitAssistantSettings);

            // Add throws if knownNames lists the same name twice, for example two sections with an
            // equally named property; the catch turns that into UnexpectedError.
            try
            {
                foreach (var name in knownNames)
                {
                    string settingValue;
                    // A matched name is removed from remainingSettings so the unknown pass below
                    // does not store it a second time.
                    if (remainingSettings.TryGetValue(name, out settingValue) &&
                        UnitAssistantSettingsHelper.IsValueValid(settingValue))
                    {
                        unitAssistantSettings.KnownSettings.Add(name, settingValue);
                        remainingSettings.Remove(name);
                    }
                }
            }
            catch (Exception e)
            {
                throw new UnitAssistantSettingException("An error occurred while parsing", e, UnitAssistantSettingErrorCode.UnexpectedError);
            }

            // What is left is either an unmatched name or a known name whose value failed
            // validation; the check below drops the latter again.
            if (remainingSettings.Count > 0)
            {
                foreach (var pair in remainingSettings)
                {
                    if (UnitAssistantSettingsHelper.IsValueValid(pair.Value))
                    {
                        unitAssistantSettings.UnknownSettings.Add(pair.Key, pair.Value);
                    }
                }
            }

            return unitAssistantSettings;
        }

        /// <summary>
        /// Known pairs come first and ContainsKey skips any unknown pair with the same key, so
        /// known values win: Known {"A":"1"} and Unknown {"A":"2","B":"x"} give {"A":"1","B":"x"}.
        /// </summary>
        public Dictionary<string, string> ToDictionary()
        {
            var mergedSettings = KnownSettings.Clone();
            UnknownSettings.ForEach(pair =>
            {
                if (!mergedSettings.ContainsKey(pair.Key))
                {
                    mergedSettings.Add(pair.Key, pair.Value);
                }
            });
            return mergedSettings;
        }

        /// <summary>
        /// Copies by round-tripping through the merged dictionary and Parse, so the copy gets new
        /// dictionaries and section objects and re-sorts the pairs into known and unknown.
        /// </summary>
        public UnitAssistantSettings DeepCopy()
        {
            return Parse(ToDictionary());
        }

        /// <summary>
        /// Compares the merged dictionaries by value: key order does not matter, but values must
        /// match as exact strings, so "60" and "60.0" differ.
        /// </summary>
        public bool Equals(UnitAssistantSettings other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            var currentSettings = ToDictionary();
            var otherSettings = other.ToDictionary();
            return UnitAssistantSettingsHelper.AreEquivalent(currentSettings, otherSettings);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Objects of any other type are unequal; matching ones go to the typed Equals above.
            return obj is UnitAssistantSettings && Equals((UnitAssistantSettings)obj);
        }

        /// <summary>
        /// The hash uses only the number of merged pairs, which equal instances always share.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Equal instances have merged dictionaries of equal size, so this stays consistent
                // with Equals; for example 3 pairs hash to 1191. unchecked makes an overflow wrap
                // instead of throwing in a checked context.
                return ToDictionary().Count * 397;
            }
        }

        /// <summary>
        /// Recursively flattens setting names: a public property whose type is a Settings adds the
        /// names found in its current value, and any other public property adds its own name, so
        /// section property names are never listed themselves.
        /// </summary>
        private static List<string> GetKnownSettingsNames(object settings)
        {
            var settingsNames = new List<string>();
            // GetType() reads the runtime type, so a section holding a subclass contributes that
            // subclass's properties; the parameterless GetProperties returns only public
            // properties.
            var propertyInfos = settings.GetType().GetProperties();
            foreach (var propertyInfo in propertyInfos)
            {
                if (typeof(Settings).IsAssignableFrom(propertyInfo.PropertyType))
                {
                    settingsNames.AddRange(GetKnownSettingsNames(propertyInfo.GetValue(settings)));
                    continue;
                }

                settingsNames.Add(propertyInfo.Name);
            }

            return settingsNames;
        }
    }

    /// <summary>
    /// Accumulates pairs in one dictionary across chained calls; Build parses whatever has been
    /// gathered so far, so it can be called more than once.
    /// </summary>
    public class UnitAssistantSettingsBuilder
    {
        private readonly Dictionary<string, string> m_settingsList;

        public UnitAssistantSettingsBuilder()
        {
            m_settingsList = new Dictionary<string, string>();
        }

        private UnitAssistantSettingsBuilder(UnitAssistantSettingsBuilder other)
        {
            Guard.ArgumentNotNull(other, nameof(other));
            // The same dictionary is assigned, not a copy, so the builder returned from
            // WithSettings and the one it was called on share state: pairs added through either
            // one show up when either builds.
            m_settingsList = other.m_settingsList;
        }

        /// <summary>
        /// Parse decides known versus unknown at build time; the builder itself only filters values
        /// through IsValueValid.
        /// </summary>
        public UnitAssistantSettings Build()
        {
            return UnitAssistantSettings.Parse(m_settingsList);
        }

        public UnitAssistantSettingsBuilder WithDefaultSettings()
        {
            // The nested initializers have no new, so they assign into the section objects the
            // constructor created with the shared KnownSettings rather than replacing those
            // objects.
            var settings = new UnitAssistantSettings
            {
                SecuritySettings =
                {
                    CertificateManagementSettings =
                    {
                        DefaultSubjectAlternativeNames = UnitAssistantSettingsDefaultValues.DefaultSubjectAlternativeNames,
                        CertificateValidityPeriod = UnitAssistantSettingsDefaultValues.CertificateValidityPeriod,
                        DefaultCountry = UnitAssistantSettingsDefaultValues.DefaultCountry,
                        DefaultLocality = UnitAssistantSettingsDefaultValues.DefaultLocality,
                        DefaultOrganization = UnitAssistantSettingsDefaultValues.DefaultOrganization,
                        DefaultOrganizationalUnit = UnitAssistantSettingsDefaultValues.DefaultOrganizationalUnit,
                        DefaultStateProvince = UnitAssistantSettingsDefaultValues.DefaultStateProvince,
                        DelayBeforeWarningCertificateNeedsRenew = UnitAssistantSettingsDefaultValues.DelayBeforeWarningCertificateNeedsRenew,
                        AllowRenewalOfExpiredCertificates = UnitAssistantSettingsDefaultValues.AllowRenewalOfExpiredCertificates,
                        EnableSecureModeAfterCertificateUpdate = UnitAssistantSettingsDefaultValues.EnableSecureModeAfterCertificateUpdate
                    }
                },
                DiagnosticSettings =
                {
                    TraceRouteEnabled = UnitAssistantSettingsDefaultValues.TraceRouteEnabled,
                    TraceRouteExecutionTimeout = UnitAssistantSettingsDefaultValues.TraceRouteExecutionTimeout,
                    TraceRouteMaximumConcurrency = UnitAssistantSettingsDefaultValues.TraceRouteMaximumConcurrency,
                    TraceRouteMaximumTimedOutHops = UnitAssistantSettingsDefaultValues.TraceRouteMaximumTimedOutHops,
                    TraceRouteRetentionPeriod = UnitAssistantSettingsDefaultValues.TraceRouteRetentionPeriod,
                    AdvancedCertificateMonitoringEnabled = UnitAssistantSettingsDefaultValues.AdvancedCertificateMonitoringEnabled
                },
                AdvancedSettings =
                {
                    ConsecutiveDatabaseDisconnectionToRejectServer = UnitAssistantSettingsDefaultValues.ConsecutiveDatabaseDisconnectionToRejectServer,
                    RoutableActionBatchDelay = UnitAssistantSettingsDefaultValues.RoutableActionBatchDelay,
                    DiagnosticTimeout = UnitAssistantSettingsDefaultValues.DiagnosticTimeout,
                    UseLegacyModules = UnitAssistantSettingsDefaultValues.UseLegacyModules,
                    TraceRouteMaximumTimeToLive = UnitAssistantSettingsDefaultValues.TraceRouteMaximumTimeToLive,
                    PasswordRecoveryAttemptInterval = UnitAssistantSettingsDefaultValues.PasswordRecoveryAttemptInterval,
                    PasswordValidationRetryDelay = UnitAssistantSettingsDefaultValues.PasswordValidationRetryDelay,
                    DeviceCommandTimeOut = UnitAssistantSettingsDefaultValues.DeviceCommandTimeOut,
                    PasswordRecoveryDelay = UnitAssistantSettingsDefaultValues.PasswordRecoveryDelay,
                    NumberOfPasswordBackups = UnitAssistantSettingsDefaultValues.NumberOfPasswordBackups,
                    AcmeDirectoryExpirationPeriod = UnitAssistantSettingsDefaultValues.AcmeDirectoryExpirationPeriod,
                    AcmePollingInterval = UnitAssistantSettingsDefaultValues.AcmePollingInterval,
                    DatabaseTimeout = UnitAssistantSettingsDefaultValues.DatabaseTimeout,
                    DatabaseMaximumOperationRetries = UnitAssistantSettingsDefaultValues.DatabaseMaximumOperationRetries,
                    DatabaseOperationRetryDelay = UnitAssistantSettingsDefaultValues.DatabaseOperationRetryDelay,
                    TraceRouteRetentionPeriodRetryInterval = UnitAssistantSettingsDefaultValues.TraceRouteRetentionPeriodRetryInterval,
                    MaximumQueuedUnitCommands = UnitAssistantSettingsDefaultValues.MaximumQueuedUnitCommands,
                    CertificateExpirationNotificationInterval = UnitAssistantSettingsDefaultValues.CertificateExpirationNotificationInterval,
                    MaximumAcmeRequestAttempts = UnitAssistantSettingsDefaultValues.MaximumAcmeRequestAttempts,
                    DelayBetweenAcmeRequestAttempts = UnitAssistantSettingsDefaultValues.DelayBetweenAcmeRequestAttempts,
                    AcmeVariableDelayIncreaseInPercents = UnitAssistantSettingsDefaultValues.AcmeVariableDelayIncreaseInPercents,
                    DnsCacheEntryExpirationDelay = UnitAssistantSettingsDefaultValues.DnsCacheEntryExpirationDelay,
                    AllowSubjectAlternativeNameUsage = UnitAssistantSettingsDefaultValues.AllowSubjectAlternativeNameUsage,
                    PerishableFeatureFactoryExpirationDelay = UnitAssistantSettingsDefaultValues.PerishableFeatureFactoryExpirationDelay,
                    FeatureFactoryCleanupInterval = UnitAssistantSettingsDefaultValues.FeatureFactoryCleanupInterval,
                    RetrieveVideoUnitCredentialsRetentionMinutes = UnitAssistantSettingsDefaultValues.RetrieveVideoUnitCredentialsRetentionMinutes,
                    AdvancedCertificateMonitoringAvailable = UnitAssistantSettingsDefaultValues.AdvancedCertificateMonitoringAvailable
                }
            };

            // The defaults go through WithSettings, so an earlier pair with the same key is
            // overwritten, and a later WithSettings call overrides a default.
            return WithSettings(settings.ToDictionary());
        }

        /// <summary>
        /// Each valid pair is written with the indexer, so a repeated key keeps the last value;
        /// pairs failing IsValueValid, such as "-1" or "null", are skipped silently.
        /// </summary>
        public UnitAssistantSettingsBuilder WithSettings(Dictionary<string, string> settingList)
        {
            settingList.ForEach(pair =>
            {
                if(UnitAssistantSettingsHelper.IsValueValid(pair.Value))
                {
                    m_settingsList[pair.Key] = pair.Value;
                }
            });
            return new UnitAssistantSettingsBuilder(this);
        }
    }
}
