/*
 * Holds advanced unit settings as text in two dictionaries. Known settings are read and written by
 * the typed properties through the base class helpers, keyed by property name. Unknown settings
 * are kept as given, so names with no property here are still stored and returned. GetSettingsList
 * merges both into one dictionary, listing a known setting only when its value is non-null and
 * differs from the same-named member of UnitAssistantSettingsDefaultValues. AddOrUpdateSettings
 * takes a full replacement list: it first removes, or resets to default, every listed setting
 * missing from the new list, then adds or updates each pair in it.
 */
namespace Lantedor.UnitAssistant.Interface.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Lantedor.Platform.Audit.Attributes;
    using Lantedor.Platform.Audit.Formatters;
    using Lantedor.UnitAssistant.Interface.Command;

    /// <summary>
    /// Advanced settings, including settings unknown to this version.
    /// </summary>
    [UarMessageModel]
    public class AdvancedSettings : Settings
    {
        /// <summary>
        /// A dictionary of unknown settings associated to their value.
        /// </summary>
        private readonly Dictionary<string, string> m_unknownSettings;

        /// <summary>
        /// Both dictionaries are kept by reference, not copied, so later property writes and
        /// AddOrUpdateSettings change the caller's dictionaries too.
        /// </summary>
        public AdvancedSettings(Dictionary<string, string> knownSettingsList, Dictionary<string, string> unknownSettings)
            : base(knownSettingsList)
        {
            m_unknownSettings = unknownSettings;
        }

        /// <summary>
        /// Each property reads and writes the known-settings entry keyed by its own name, which
        /// CallerMemberName supplies to the base helpers; an integer getter yields null when the
        /// key is missing or the text fails int.TryParse.
        /// </summary>
        public int? MaximumQueuedUnitCommands
        {
            get
            {
                return GetIntegerValue();
            }

            set
            {
                // For a null value, Nullable.ToString gives an empty string, which goes to the
                // validity check like any other text; the stored value is replaced only when that
                // check passes.
                SetValue(value.ToString());
            }
        }

        public int? ConsecutiveDatabaseDisconnectionToRejectServer
        {
            get
            {
                return GetIntegerValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        /// <summary>
        /// TimeSpan getters use TimeSpan.TryParse, so a stored "00:00:02" reads as two seconds and
        /// unparsable text reads as null.
        /// </summary>
        public TimeSpan? RoutableActionBatchDelay
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? DiagnosticTimeout
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        /// <summary>
        /// bool.TryParse ignores case, so "true" and "TRUE" both read as true, while "1" or "yes"
        /// read as null.
        /// </summary>
        public bool? UseLegacyModules
        {
            get
            {
                return GetBooleanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public int? TraceRouteMaximumTimeToLive
        {
            get
            {
                return GetIntegerValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? PasswordValidationRetryDelay
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? PasswordRecoveryAttemptInterval
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? DeviceCommandTimeOut
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? PasswordRecoveryDelay
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        /// <summary>
        /// Renaming any of these properties changes the dictionary key it uses. It also changes the
        /// name that GetSettingsList and ResetSettingToDefault match against
        /// UnitAssistantSettingsDefaultValues.
        /// </summary>
        public int? NumberOfPasswordBackups
        {
            get
            {
                return GetIntegerValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? AcmeDirectoryExpirationPeriod
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? AcmePollingInterval
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? DatabaseTimeout
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public int? DatabaseMaximumOperationRetries
        {
            get
            {
                return GetIntegerValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? DatabaseOperationRetryDelay
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? TraceRouteRetentionPeriodRetryInterval
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? CertificateExpirationNotificationInterval
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public int? MaximumAcmeRequestAttempts
        {
            get
            {
                return GetIntegerValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? DelayBetweenAcmeRequestAttempts
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public int? AcmeVariableDelayIncreaseInPercents
        {
            get
            {
                return GetIntegerValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? DnsCacheEntryExpirationDelay
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public bool? AllowSubjectAlternativeNameUsage
        {
            get
            {
                return GetBooleanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? PerishableFeatureFactoryExpirationDelay
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        public TimeSpan? FeatureFactoryCleanupInterval
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        /// <summary>
        /// Unlike the other settings, this getter never returns null. A missing or unparsable value
        /// falls back to the default, and the result is clamped between that default and the
        /// configured maximum.
        /// </summary>
        public TimeSpan RetrieveVideoUnitCredentialsRetentionMinutes
        {
            get
            {
                TimeSpan retentionTime = GetTimeSpanValue() ?? UnitAssistantSettingsDefaultValues.RetrieveVideoUnitCredentialsRetentionMinutes;
                // Caps the value, so anything above the maximum returns the maximum.
                retentionTime = retentionTime > UnitAssistantSettingsDefaultValues.RetrieveVideoUnitCredentialsMaximumRetentionMinutes ? UnitAssistantSettingsDefaultValues.RetrieveVideoUnitCredentialsMaximumRetentionMinutes : retentionTime;
                // Raises the value, so a stored "00:00:00" yields the default; this step runs
                // last, so it wins if the maximum is below the default.
                retentionTime = retentionTime < UnitAssistantSettingsDefaultValues.RetrieveVideoUnitCredentialsRetentionMinutes ? UnitAssistantSettingsDefaultValues.RetrieveVideoUnitCredentialsRetentionMinutes : retentionTime;
                return retentionTime;
            }

            set
            {
                // Clamping applies only on read, so any TimeSpan passing validation is stored as
                // is, even outside the range.
                SetValue(value.ToString());
            }
        }

        public bool? AdvancedCertificateMonitoringAvailable
        {
            get
            {
                return GetBooleanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        /// <summary>
        /// Gets the settings' list in its current state.
        /// </summary>
        /// <returns>A dictionary containing all available settings.</returns>
        public Dictionary<string, string> GetSettingsList()
        {
            AdvancedSettings thisInstance = this;
            // Starts the result from Clone of the unknown settings, so every unknown name and its
            // text are included; known settings are added after them.
            Dictionary<string, string> settings = m_unknownSettings.Clone();

            // Populate the list
            foreach (PropertyInfo info in thisInstance.GetType().GetProperties())
            {
                // Reads each public property through its getter, so a missing or unparsable value
                // comes back null and is skipped.
                object infoValue = info.GetValue(thisInstance, null);
                if (infoValue != null)
                {
                    // Looks for a member of UnitAssistantSettingsDefaultValues with the same name;
                    // a property with no such member is never added, whatever its value.
                    foreach (PropertyInfo propertyInfo in typeof(UnitAssistantSettingsDefaultValues).GetProperties())
                    {
                        if (info.Name == propertyInfo.Name)
                        {
                            // Compares with the boxed default using Equals: with a TimeSpan
                            // default of 00:00:30, a current 00:00:30 is left out and 00:00:45 is
                            // added as "00:00:45".
                            if (!infoValue.Equals(propertyInfo.GetValue(null, null)))
                            {
                                settings.Add(info.Name, infoValue.ToString());
                                break;
                            }
                        }
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Adds/Updates/Removes advanced settings according to given list.
        /// Any settings not mentioned in the list but currently existing,
        /// will be set back to its default value.
        /// </summary>
        public void AddOrUpdateSettings(Dictionary<string, string> newSettings)
        {
            Guard.ArgumentNotNull(newSettings, nameof(newSettings));
            // Names that GetSettingsList reports but newSettings lacks. Known settings already at
            // their default are not reported, so they are not touched here.
            IEnumerable<string> settingsToRemove = GetSettingsList().Keys.Except(newSettings.Keys);
            // Removal runs before any update, so a name present in newSettings is never reset
            // after being written.
            settingsToRemove.ToList().ForEach(RemoveSetting);
            // Pairs with an empty name or an invalid value are skipped by AddOrUpdateSetting.
            // Because the name is still in newSettings, such an entry is neither updated nor
            // removed.
            newSettings.ForEach(pair => AddOrUpdateSetting(pair.Key, pair.Value));
        }

        /// <summary>
        /// Adds or updates an advanced setting from a given member name and value.
        /// </summary>
        /// <param name="memberName">The member name.</param>
        /// <param name="value">The memeber value.</param>
        private void AddOrUpdateSetting(string memberName, string value)
        {
            // Drops the pair without notice when the value fails the untyped check or the name is
            // null or empty.
            if (!UnitAssistantSettingsHelper.IsValueValid(value) || string.IsNullOrEmpty(memberName))
            {
                return;
            }

            // Only names already in the known-settings dictionary count as known; any other name
            // goes to the unknown settings, even if it matches a property.
            if (ContainsKey(memberName))
            {
                PropertyInfo propertyInfo = UnitAssistantSettingsHelper.GetMatchingPropertyInfo(typeof(AdvancedSettings), memberName);
                if (propertyInfo != null)
                {
                    // The type comes from the runtime type of the current value, for example Int32
                    // for a set int?, and is passed to the typed validity check.
                    Type currentType = propertyInfo.GetValue(this, null).GetType();
                    SetValue(value, currentType, propertyInfo.Name);
                }
            }
            else
            {
                // Unknown settings
                m_unknownSettings[memberName] = value;
            }
        }

        /// <summary>
        /// Remove/reset the member name to the default values.
        /// </summary>
        /// <param name="memberName">The member name.</param>
        private void RemoveSetting(string memberName)
        {
            if (string.IsNullOrEmpty(memberName))
            {
                return;
            }

            // If this is an unknown setting
            if (m_unknownSettings.ContainsKey(memberName))
            {
                // An unknown setting is deleted; a name found in both dictionaries is removed only
                // from the unknown one.
                m_unknownSettings.Remove(memberName);
            }
            else if (ContainsKey(memberName))
            {
                // A known setting is set back to its default rather than deleted; a name in
                // neither dictionary is left alone.
                ResetSettingToDefault(memberName);
            }
        }

        /// <summary>
        /// Resets the setting to default.
        /// </summary>
        /// <param name="memberName">The member name.</param>
        private void ResetSettingToDefault(string memberName)
        {
            // Without a same-named static member on UnitAssistantSettingsDefaultValues, the
            // setting keeps its current value.
            PropertyInfo propertyInfo = UnitAssistantSettingsHelper.GetMatchingPropertyInfo(typeof(UnitAssistantSettingsDefaultValues), memberName);
            if (propertyInfo != null)
            {
                // Stores the default's ToString text through the untyped SetValue, so it still
                // passes through the validity check.
                SetValue(propertyInfo.GetValue(null, null).ToString(), memberName);
            }
        }
    }
}
