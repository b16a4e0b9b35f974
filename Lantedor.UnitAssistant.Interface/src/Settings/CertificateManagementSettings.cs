/*
 * Exposes certificate management settings as typed properties over the shared text dictionary of
 * the Settings base class, each keyed by its own property name and tagged with an audit attribute.
 * Values are parsed on every read and validated before every write, so a read yields null when the
 * key is missing or the text fails to parse.
 */
namespace Lantedor.UnitAssistant.Interface.Settings
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Platform.Audit;
    using Lantedor.Platform.Audit.Attributes;
    using Lantedor.Platform.Audit.Formatters;
    using Lantedor.Platform.Common;
    using Lantedor.UnitAssistant.Interface.Command;

    /// <summary>
    /// Certificate management settings.
    /// </summary>
    [UarMessageModel]
    public class CertificateManagementSettings : Settings
    {
        /// <summary>
        /// The dictionary goes to the base class unchanged, so writes here land in the caller's
        /// dictionary.
        /// </summary>
        public CertificateManagementSettings(Dictionary<string, string> settingsList)
            : base(settingsList)
        {
        }

        [StringListAuditAttribute("D783764C-5A57-4DB7-89B9-95CF8507C9B6", 0x3FCD)]
        public IReadOnlyCollection<string> DefaultSubjectAlternativeNames
        {
            get
            {
                // Splits the stored text on Environment.NewLine and drops empty lines, so "a", a
                // blank line and "b" yield two names; a missing key yields null, not an empty
                // list.
                return GetValues();
            }

            set
            {
                // Assigning null leaves the stored list unchanged, while an empty collection
                // stores an empty string; no validity check applies here.
                SetValues(value);
            }
        }

        [CustomAudit("BCD32033-97BB-408C-9F3E-E2849CEDA67B", 0x3FCC, typeof(AuditFormatterGregorianDuration))]
        public GregorianDuration? CertificateValidityPeriod
        {
            get
            {
                // Parsed with GregorianDuration.TryParse, so missing or unparsable text reads as
                // null.
                return GetGregorianDurationValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        [StringAudit("A2A3E921-1BB1-47C1-A135-A4CEDB3A0961", 0x3FCE)]
        public string DefaultCountry
        {
            get
            {
                // String settings return the raw stored text, or null when the key is absent.
                return GetValue();
            }

            set
            {
                // The string is passed on as is, so assigning null sends null itself, not an empty
                // string, to the validity check.
                SetValue(value);
            }
        }

        [StringAudit("1070D859-3046-4CBA-A0D7-4AD32BBA007E", 0x3FCF)]
        public string DefaultStateProvince
        {
            get
            {
                return GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        [StringAudit("C8AB778F-A2CF-4F33-8321-370F9B306D50", 0x3FD0)]
        public string DefaultLocality
        {
            get
            {
                return GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        [StringAudit("B3676565-55DD-4605-A74D-626C5ED20134", 0x3FD1)]
        public string DefaultOrganization
        {
            get
            {
                return GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        [StringAudit("F3EACFF1-256D-45FC-9AB9-0C199EDA10C2", 0x3FD2)]
        public string DefaultOrganizationalUnit
        {
            get
            {
                return GetValue();
            }

            set
            {
                SetValue(value);
            }
        }

        [TimeSpanAuditAttribute("F1B02D05-9D5B-4EBC-8CF3-B7E502A9595A", 0x3F9F)]
        public TimeSpan? DelayBeforeWarningCertificateNeedsRenew
        {
            get
            {
                // Parsed with TimeSpan.TryParse; missing or unparsable text reads as null.
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        [BooleanAuditAttribute("154AECF2-E2B5-4F7D-A230-A89B6D9DCD22", 0x3F9C, 0x2A04, 0x1BC7)]
        public bool? AllowRenewalOfExpiredCertificates
        {
            get
            {
                // bool.TryParse ignores case, so "false" and "False" both read as false.
                return GetBooleanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        [BooleanAuditAttribute("6B713444-3058-48CB-B918-77C1F153696E", 0x3F9E, 0x2A04, 0x1BC7)]
        public bool? EnableSecureModeAfterCertificateUpdate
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
    }
}
