/*
 * Holds security settings read from the "Security" configuration section, covering the device
 * password update UI and password backup, validation and recovery timing. Each timing value is
 * bound as a private whole number of seconds and exposed publicly only as a TimeSpan built with
 * TimeSpan.FromSeconds. For example, the default PasswordRecoveryDelayInSeconds of 60 makes
 * PasswordRecoveryDelay one minute.
 */
using Lantedor.Configuration;
using System;

namespace Lantedor.UnitAssistant.Interface.Configuration
{
    [ConfigurationClass(DefaultName = ConfigurationRootSectionName)]
    public class SecurityModuleConfiguration
    {
        public const string ConfigurationRootSectionName = "Security";

        /// <summary>
        /// This is the only setting in this class marked not required; it defaults to true.
        /// </summary>
        [ConfigurationProperty(Name = "UpdateDevicePasswordUiEnabled",
            IsRequired = false,
            DefaultValue = true)]
        public bool UpdateDevicePasswordUiEnabled { get; set; }

        /// <summary>
        /// This value is private, so callers read it through PasswordRecoveryDelay.
        /// </summary>
        [ConfigurationProperty(Name = "PasswordRecoveryDelayInSeconds",
            IsRequired = true,
            DefaultValue = 60)]
        private int PasswordRecoveryDelayInSeconds { get; set; }

        /// <summary>
        /// Amount of time to wait before restoring old password after new password was set.
        /// </summary>
        public TimeSpan PasswordRecoveryDelay => TimeSpan.FromSeconds(PasswordRecoveryDelayInSeconds);

        /// <summary>
        /// Count of password backups to keep, default 5.
        /// </summary>
        [ConfigurationProperty(Name = "NumberOfPasswordBackups",
            IsRequired = true,
            DefaultValue = 5)]
        public int NumberOfPasswordBackups { get; set; }

        [ConfigurationProperty(Name = "PasswordValidationRetryDelayInSeconds",
            IsRequired = true,
            DefaultValue = 5)]
        private int PasswordValidationRetryDelayInSeconds { get; set; }

        /// <summary>
        /// Amount of time to wait before attempting to validate updated password if previous attempt returned an error.
        /// </summary>
        public TimeSpan PasswordValidationRetryDelay => TimeSpan.FromSeconds(PasswordValidationRetryDelayInSeconds);

        [ConfigurationProperty(Name = "PasswordRecoveryAttemptIntervalInSeconds",
            IsRequired = true,
            DefaultValue = 1)]
        private int PasswordRecoveryAttemptIntervalInSeconds { get; set; }

        /// <summary>
        /// The default of 1 gives one second between recovery attempts.
        /// </summary>
        public TimeSpan PasswordRecoveryAttemptInterval => TimeSpan.FromSeconds(PasswordRecoveryAttemptIntervalInSeconds);
    }
}
