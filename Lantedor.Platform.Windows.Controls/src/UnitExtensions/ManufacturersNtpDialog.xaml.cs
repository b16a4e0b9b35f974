using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Workspace;

namespace Lantedor.Platform.Windows.Controls.UnitExtensions
{
    /// <summary>
    /// Interaction logic for ManufacturersNtpDialog.xaml
    /// </summary>
    public partial class ManufacturersNtpDialog : WorkspaceWindow
    {
        #region Fields and constants

        /// <summary>
        /// Decimal matches the numeric input controls bound to these values. The port default is 0.
        /// </summary>
        private const decimal NtpDefaultPort = 0.0m;
        private const decimal NtpDefaultPollTimeout = 60.0m;

        #endregion

        #region Public DependencyProperties and Callbacks

        /// <summary>
        /// Identifies the <see cref="IsDirty"/> dependency property key.
        /// <remarks>
        /// If a user manually modifies a value and the dialog is cancelled, we need another way to let the caller know
        /// that the component is dirty because of direct field editing as well.
        /// </remarks>
        /// </summary>
        public static readonly DependencyPropertyKey IsDirtyPropertyKey =
            DependencyProperty.RegisterReadOnly("IsDirty", typeof(bool), typeof(ManufacturersNtpDialog), new PropertyMetadata(false));

        /// <summary>
        /// Returns whether or not we have updates to publish upon closing.
        /// </summary>
        public bool IsDirty
        {
            get { return (bool)GetValue(IsDirtyPropertyKey.DependencyProperty); }
            private set { SetValue(IsDirtyPropertyKey, value); }
        }

        /// <see cref="NtpPortProperty"/>
        public decimal NtpPort
        {
            get { return (decimal)GetValue(NtpPortProperty); }
            set { SetValue(NtpPortProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NtpPortProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NtpPortProperty =
            DependencyProperty.Register("NtpPort", typeof(decimal), typeof(ManufacturersNtpDialog), new UIPropertyMetadata(NtpDefaultPort,
                OnPropertyValueChanged));

        /// <see cref="NtpServerProperty"/>
        public string NtpServer
        {
            get { return (string)GetValue(NtpServerProperty); }
            set { SetValue(NtpServerProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NtpServerProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NtpServerProperty =
            DependencyProperty.Register("NtpServer", typeof(string), typeof(ManufacturersNtpDialog), new UIPropertyMetadata(string.Empty,
                OnNtpServerValueChanged));

        /// <see cref="PollTimeoutProperty"/>
        public decimal PollTimeout
        {
            get { return (decimal)GetValue(PollTimeoutProperty); }
            set { SetValue(PollTimeoutProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PollTimeoutProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PollTimeoutProperty =
            DependencyProperty.Register("PollTimeout", typeof(decimal), typeof(ManufacturersNtpDialog), new UIPropertyMetadata(NtpDefaultPollTimeout, OnPropertyValueChanged));

        /// <see cref="IsNtpServerValid"/>
        public bool IsNtpServerValid
        {
            get { return (bool)GetValue(IsNtpServerValidProperty); }
            private set { SetValue(IsNtpServerValidProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsNtpServerValidProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsNtpServerValidProperty =
            DependencyProperty.Register("IsNtpServerValid", typeof(bool), typeof(ManufacturersNtpDialog), new PropertyMetadata(false));


        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the Ntp settings dialog.
        /// </summary>
        public ManufacturersNtpDialog()
        {
            InitializeComponent();

            // Values set by the caller before showing the dialog fire change callbacks and set
            // IsDirty. Resetting it on Loaded means only user edits count. This also relies on the
            // empty or preset server being treated as valid.
            this.Loaded += (sender, args) =>
                           {
                               IsDirty = false;
                               IsNtpServerValid = true;
                               m_txtServer.Focus();
                           };
        }

        #endregion

        #region Private DependencyProperty Callbacks

        /// <summary>
        /// Shared by the port and timeout properties. Any change marks the dialog dirty, even one
        /// that later returns to the original value.
        /// </summary>
        static void OnPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ManufacturersNtpDialog ntpWindow)
            {
                ntpWindow.OnValueChanged();
            }
        }

        static void OnNtpServerValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ManufacturersNtpDialog ntpWindow)
            {
                ntpWindow.OnNtpServerValueChanged();
            }
        }

        #endregion

        #region EventHandler

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Closing with OK does not check IsNtpServerValid here.
        /// </summary>
        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        #endregion

        #region DependencyProperty Value Changed Handlers

        private void OnValueChanged()
        {
            IsDirty = true;
        }

        private void OnNtpServerValueChanged()
        {
            // An empty server is accepted as "no server". Otherwise the value must parse as a DNS
            // name or an IPv4/IPv6 address. Values like "a b" or "host:123" give Unknown and are
            // flagged invalid.
            IsNtpServerValid = String.IsNullOrEmpty(NtpServer) || (Uri.CheckHostName(NtpServer) != UriHostNameType.Unknown);

            // The server is validated first, then marked dirty, so dirtiness is recorded even for
            // invalid input.
            OnValueChanged();
        }

        #endregion
    }
}
