using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Windows.Data;
using Lantedor.Windows.Data.Application;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// The License control.
    /// </summary>
    public partial class LicenseCtl : UserControl, IDisposable
    {
        #region DataPoperties

        /// <summary>
        /// The data dependency property.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
          DependencyProperty.Register("Data", typeof(ApplicationData), typeof(LicenseCtl));

        /// <summary>
        /// The data dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayLicenseUnavailableInformationsProperty =
          DependencyProperty.Register("DisplayLicenseUnavailableInformations", typeof(bool), typeof(LicenseCtl), new UIPropertyMetadata(true));

        /// <summary>
        /// The data dependency property.
        /// </summary>
        public static readonly DependencyProperty CanViewLicenseProperty =
          DependencyProperty.Register("CanViewLicense", typeof(bool), typeof(LicenseCtl));

        /// <summary>
        /// The data dependency property.
        /// </summary>
        public static readonly DependencyProperty IsConnectedProperty =
          DependencyProperty.Register("IsConnected", typeof(bool), typeof(LicenseCtl));

        #endregion DataPoperties

        #region Properties

        /// <summary>
        /// Gets or sets the license data.
        /// </summary>
        /// <value>The license data.</value>
        public ApplicationData Data
        {
            get { return (ApplicationData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// True if license count unavailable message shows, false otherwise
        /// </summary>
        public bool DisplayLicenseUnavailableInformations
        {
            get { return (bool)GetValue(DisplayLicenseUnavailableInformationsProperty); }
            set { SetValue(DisplayLicenseUnavailableInformationsProperty, value); }
        }

        /// <summary>
        /// True if user has the ViewLicense privilege, false otherwise.
        /// </summary>
        public bool CanViewLicense
        {
            get { return (bool)GetValue(CanViewLicenseProperty); }
            set { SetValue(CanViewLicenseProperty, value); }
        }

        /// <summary>
        /// True if we are connected to the server, false otherwise.
        /// </summary>
        public bool IsConnected
        {
            get { return (bool)GetValue(IsConnectedProperty); }
            set { SetValue(IsConnectedProperty, value); }
        }

        /// <summary>
        /// Gets the system configuration entity.
        /// </summary>
        public IBOSystemConfiguration SystemConfiguration
        {
            get
            {
                // Null while not logged on, so callers must treat null as "no configuration yet".
                if (Proxy != null && Proxy.Login.IsLoggedOn)
                    return Proxy.EntityManager.SystemConfiguration;

                return null;
            }
        }

        private IWorkspace Workspace { get; set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public LicenseCtl()
        {
            InitializeComponent();

            CanViewLicense = false;
            IsConnected = false;

            IsVisibleChanged += OnVisibilityChanged;
            // Reads the feature manager once at construction; later availability changes are not
            // picked up.
            DisplayLicenseUnavailableInformations = FeatureAvailabilityManager.Instance.IsAvailable(new[] { "8501AB32-4592-4170-9E93-465C90955DF8" });
#pragma warning disable 162
            // The compact edition keeps its default height; other editions are fixed at 400.
            if (!FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                Height = 400;
            }
#pragma warning restore 162
        }

        #endregion Constructors

        #region Methods

        #region Public

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="data">The data.</param>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace, ApplicationData data)
        {
            // The cast is checked for null, so a workspace not implementing the aliased IWorkspace
            // is rejected here.
            Guard.ArgumentNotNull(workspace as IWorkspace, nameof(workspace));
            Guard.ArgumentNotNull(data, nameof(data));

            Workspace = (IWorkspace)workspace;
            Data      = data;

            m_licenseView.Initialize(Workspace);
            // Comparing with true treats a missing workspace or privileges as no permission.
            CanViewLicense = Workspace?.Privileges?.HasPrivileges(Privilege.ViewLicense) == true;
            IsConnected = ((Lantedor.Workspace.IWorkspace)Workspace).IsConnected;
            // Subscribes only after Workspace is set, since Proxy is read through it.
            SubscribeProxy();
        }

        #endregion Public

        #region IDisposable

        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        /// <param name="disposing">true if disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose unsubscribes; the finalizer path does nothing.
            if (!disposing)
                return;

            UnsubscribeProxy();
        } //Dispose

        #endregion IDisposable

        /// <summary>
        /// Called when [proxy entity invalidated].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EntityInvalidatedEventArgs"/> instance containing the event data.</param>
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Invalidations are ignored until the first visible initialization has found a system
            // configuration.
            if (!m_initialized)
                return;

            _ = SystemConfiguration;
        }

        /// <summary>
        /// Called when [proxy logged on].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LoggedOnEventArgs"/> instance containing the event data.</param>
        private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            IsConnected = true;
        }

        /// <summary>
        /// Called when [proxy logged off].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LoggedOffEventArgs"/> instance containing the event data.</param>
        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            // Cleared on log off so the next time the control becomes visible it retries
            // LateInitialize.
            m_initialized = false;
            IsConnected = false;
        }

        /// <summary>
        /// Called when [visibility changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Once initialized, visibility changes do nothing until a log off resets the flag.
            if (m_initialized)
                return;

            if (IsVisible)
            {
                LateInitialize();
            }
        }

        private void LateInitialize()
        {
            // Stays uninitialized while not logged on, so a later visibility change retries.
            if (SystemConfiguration == null)
            {
                return;
            }
            m_initialized = true;
        }

        #region Proxy

        private IDatastoreProxy Proxy
        {
            get { return Workspace?.Proxy; }
        }

        private bool m_initialized;

        private void SubscribeProxy()
        {
            if (Proxy == null)
                return;

            Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            Proxy.LoggedOn += OnProxyLoggedOn;
            Proxy.LoggedOff += OnProxyLoggedOff;
        } //SubscribeProxy

        /// <summary>
        /// Uses the current Proxy; if the workspace proxy has been replaced, the handlers on the
        /// old proxy stay attached.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Proxy == null)
                return;

            Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            Proxy.LoggedOn -= OnProxyLoggedOn;
            Proxy.LoggedOff -= OnProxyLoggedOff;
        } //UnsubscribeProxy

        #endregion Proxy

        #endregion Methods
    }
}
