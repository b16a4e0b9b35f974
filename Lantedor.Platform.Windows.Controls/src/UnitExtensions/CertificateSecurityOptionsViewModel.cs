/*
 * Holds five independent certificate toggles and converts between them and one
 * CertificateSecurityOptions flag value. Each toggle is stored in its own field through
 * ViewModelBase.SetProperty. Options has no storage of its own, so reading it ORs the current
 * toggles together, and writing it splits the value back into the toggles one by one.
 */
using Lantedor.Platform.Windows.Data.Mvvm;
using Lantedor.VideoSurveillance.BusinessObjects.Enums;

namespace Lantedor.Platform.Windows.Controls.UnitExtensions
{
    /// <summary>
    /// ViewModel exposing each certificate security option as a toggle.
    /// </summary>
    public class CertificateSecurityOptionsViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// These five fields are the only state; Options is derived from them on demand.
        /// </summary>
        private bool m_allowInvalidCommonName;
        private bool m_allowInvalidDate;
        private bool m_allowUnknownCertificateAuthority;
        private bool m_allowWeakSignature;
        private bool m_allowWrongKeyUsage;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Allow certificates whose common name does not match
        /// </summary>
        public bool AllowInvalidCommonName
        {
            get { return m_allowInvalidCommonName; }
            set
            {
                // All five setters follow this pattern, passing the field by reference so
                // SetProperty can update it.
                SetProperty(ref m_allowInvalidCommonName, value);
            }
        }

        /// <summary>
        /// Allow certificates that are expired or not yet valid
        /// </summary>
        public bool AllowInvalidDate
        {
            get { return m_allowInvalidDate; }
            set
            {
                SetProperty(ref m_allowInvalidDate, value);
            }
        }

        /// <summary>
        /// Allow certificates issued by an unknown certificate authority
        /// </summary>
        public bool AllowUnknownCertificateAuthority
        {
            get { return m_allowUnknownCertificateAuthority; }
            set
            {
                SetProperty(ref m_allowUnknownCertificateAuthority, value);
            }
        }

        /// <summary>
        /// Allow certificates with a weak signature
        /// </summary>
        public bool AllowWeakSignature
        {
            get { return m_allowWeakSignature; }
            set
            {
                SetProperty(ref m_allowWeakSignature, value);
            }
        }

        /// <summary>
        /// Allow certificates with a wrong key usage
        /// </summary>
        public bool AllowWrongKeyUsage
        {
            get { return m_allowWrongKeyUsage; }
            set
            {
                SetProperty(ref m_allowWrongKeyUsage, value);
            }
        }

        /// <summary>
        /// The combined options built from the toggles
        /// </summary>
        public CertificateSecurityOptions Options
        {
            get
            {
                // Rebuilt on every read, so it always matches the toggles, even right after a
                // single toggle changes.
                return AssembleCertificateSecurityOptions();
            }
            set
            {
                // Only the five known flags are kept; any other bits in the written value are lost
                // on the next read.
                SetPropertiesBasedOnOptions(value);
            }
        }

        #endregion Properties

        #region Helpers

        private CertificateSecurityOptions AssembleCertificateSecurityOptions()
        {
            // Begins at None and adds one flag per true toggle. For example, AllowInvalidDate and
            // AllowWeakSignature set to true give IgnoreInvalidDate | IgnoreWeakSignature, and all
            // toggles false give None.
            CertificateSecurityOptions options = CertificateSecurityOptions.None;
            if (AllowUnknownCertificateAuthority)
            {
                options |= CertificateSecurityOptions.IgnoreUnknownCertificateAuthority;
            }
            if (AllowWrongKeyUsage)
            {
                options |= CertificateSecurityOptions.IgnoreWrongKeyUsage;
            }
            if (AllowInvalidCommonName)
            {
                options |= CertificateSecurityOptions.IgnoreInvalidCommonName;
            }
            if (AllowInvalidDate)
            {
                options |= CertificateSecurityOptions.IgnoreInvalidDate;
            }
            if (AllowWeakSignature)
            {
                options |= CertificateSecurityOptions.IgnoreWeakSignature;
            }
            return options;
        }

        private void SetPropertiesBasedOnOptions(CertificateSecurityOptions options)
        {
            // Each toggle is assigned through its property setter, so one Options write runs five
            // separate SetProperty calls in this fixed order rather than a single update.
            AllowUnknownCertificateAuthority = options.HasFlag(CertificateSecurityOptions.IgnoreUnknownCertificateAuthority);
            AllowWrongKeyUsage = options.HasFlag(CertificateSecurityOptions.IgnoreWrongKeyUsage);
            AllowInvalidCommonName = options.HasFlag(CertificateSecurityOptions.IgnoreInvalidCommonName);
            AllowInvalidDate = options.HasFlag(CertificateSecurityOptions.IgnoreInvalidDate);
            // A flag absent from options sets its toggle to false, so a write fully replaces the
            // previous toggles rather than merging with them.
            AllowWeakSignature = options.HasFlag(CertificateSecurityOptions.IgnoreWeakSignature);
        }

        #endregion Helpers
    }
}
