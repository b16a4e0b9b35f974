using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Windows.Data.Mvvm;
using Lantedor.VideoSurveillance.BusinessObjects.Enums;
using System;
using System.ComponentModel;

namespace Lantedor.Platform.Windows.Controls.UnitExtensions
{
    /// <summary>
    /// ViewModel for the unit extension security settings.
    /// </summary>
    public class ExtensionSecuritySettingsViewModel : ViewModelBase, IDisposable
    {
        #region Fields

        private bool m_allowRevokedCertificates;
        private bool m_hasSecuritySettings;
        private bool m_isExpanded;

        #endregion Fields

        #region Events
        /// <summary>
        /// Raised on any property change of this view model or its option toggles, including
        /// IsExpanded. Subscribers see expanding the section as a modification.
        /// </summary>
        public event EventHandler Modified;
        #endregion

        #region Properties

        /// <summary>
        /// Allow revoked certificates to be used with patch
        /// </summary>
        public bool AllowRevokedCertificates
        {
            get { return m_allowRevokedCertificates; }
            set
            {
                SetProperty(ref m_allowRevokedCertificates, value);
            }
        }

        /// <summary>
        /// All of the options used for certificate verification
        /// </summary>
        public CertificateSecurityOptions CertificateOptions
        {
            get
            {
                // Not stored here. The value is rebuilt from the child's toggles on every read, so
                // this class raises no change notification for it.
                return CertificateSecurityOptionsViewModel.Options;
            }
            set
            {
                CertificateSecurityOptionsViewModel.Options = value;
            }
        }

        /// <summary>
        /// <see cref="CertificateSecurityOptionsViewModel"/> containing the list of security options (toggles).
        /// </summary>
        public CertificateSecurityOptionsViewModel CertificateSecurityOptionsViewModel { get; set; } = new CertificateSecurityOptionsViewModel();

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ExtensionSecuritySettingsViewModel"/> has settings.
        /// </summary>
        public bool HasSecuritySettings
        {
            get { return m_hasSecuritySettings; }
            set
            {
                SetProperty(ref m_hasSecuritySettings, value);
            }
        }

        /// <summary>
        /// Whether or not the expander is expanded
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_isExpanded;
            }
            set
            {
                SetProperty(ref m_isExpanded, value);
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor for security settings tied to the unit extension.
        /// </summary>
        public ExtensionSecuritySettingsViewModel() : base()
        {
            // Both subscriptions feed Modified. They are removed in Dispose, which must run to
            // release the child's reference to this instance.
            CertificateSecurityOptionsViewModel.PropertyChanged += OnPropertyChanged;
            PropertyChanged += OnPropertyChanged;
        }
        #endregion Constructor

        #region Helpers

        /// <summary>
        /// Sets the security settings VM to the <paramref name="options"/> and <paramref name="allowRevokedCertificates"/>
        /// </summary>
        /// <param name="options">The security options.</param>
        /// <param name="allowRevokedCertificates">if set to <c>true</c> [allow revoked certificates].</param>
        public void Initialize(CertificateSecurityOptions options, bool allowRevokedCertificates)
        {
            // Each toggle that changes raises its own notification, so one Initialize call can
            // fire Modified several times.
            CertificateOptions = options;
            AllowRevokedCertificates = allowRevokedCertificates;
            // The section opens when any relaxation is active. For example, None with revoked
            // certificates disallowed stays collapsed, while IgnoreInvalidDate alone expands it.
            IsExpanded = options != CertificateSecurityOptions.None || allowRevokedCertificates;
        }

        #endregion Helpers

        #region Event Handlers
        /// <summary>
        /// Receives dirty flags from the child vm options and syncs them to its own.
        /// </summary>
        public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        #endregion Event Handlers

        #region IDisposable
        public void Dispose()
        {
            // Unsubscribes from the current child only.
            if (CertificateSecurityOptionsViewModel != null)
                CertificateSecurityOptionsViewModel.PropertyChanged -= OnPropertyChanged;
            PropertyChanged -= OnPropertyChanged;
        }
        #endregion IDisposable
    }
}
