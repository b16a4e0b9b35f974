using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Enumeration;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls.License
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// Interaction logic for SimpleLicenseView.xaml
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class SimpleLicenseView : UserControl, IDisposable
    {
        #region Fields

        /// <summary>
        /// Cameras license option feature
        /// </summary>
        public static readonly DependencyProperty CamerasProperty = DependencyProperty.Register("Cameras", typeof(LicenseOption), typeof(SimpleLicenseView));

        /// <summary>
        /// User connections license option feature
        /// </summary>
        public static readonly DependencyProperty ConnectionsProperty = DependencyProperty.Register("Connections", typeof(LicenseOption), typeof(SimpleLicenseView));

        private bool m_disposed;
        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Cameras license option feature
        /// </summary>
        public LicenseOption Cameras
        {
            // The property is registered without metadata, so it reads null until Initialize sets
            // it.
            get { return (LicenseOption)GetValue(CamerasProperty); }
            set { SetValue(CamerasProperty, value); }
        }

        /// <summary>
        /// User connections license option feature
        /// </summary>
        public LicenseOption Connections
        {
            get { return (LicenseOption)GetValue(ConnectionsProperty); }
            set { SetValue(ConnectionsProperty, value); }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        /// <value>
        /// The workspace.
        /// </value>
        public IWorkspace Workspace { get; private set; }

        #endregion Public Properties

        /// <summary>
        /// Constructor
        /// </summary>
        public SimpleLicenseView()
        {
            InitializeComponent();
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            //This object will be cleaned up by the Dispose method.
            //Therefore, you should call GC.SupressFinalize to
            //Take this object off the finalization queue
            //and prevent finnalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the managed and unmanaged resources used by the <see cref="T:System.Windows.Controls.Control"/>.
        /// </summary>
        /// <param name="disposing"></param>
        protected void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (m_disposed)
                return;

            // Only the flag is set here, so a second call returns early and does nothing.
            m_disposed = true;
        }
        #endregion

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            // A null workspace throws before Workspace or the overview is touched.
            Guard.ArgumentNotNull(workspace, "workspace");

            Workspace = workspace;

            // The overview is initialized with the workspace before its presenter is given the
            // license below.
            m_overview.Initialize(Workspace);

            IBOSystemConfiguration systemConfiguration = Workspace.Proxy.EntityManager.SystemConfiguration;

            // When the system configuration is null, the overview is initialized but gets no
            // license, and Connections and Cameras keep their previous values, which are null
            // before any successful call.
            if (systemConfiguration != null)
            {
                ITLicenseInfo licenseInfo = systemConfiguration.License;

                m_overview.Presenter.UpdateLicense(licenseInfo);

                var usageTmp = systemConfiguration.GetLicenseItemUsage(LicenseItem.ClientCount);
                var maxUsageTmp = systemConfiguration.GetLicenseItemMaxUsage(LicenseItem.ClientCount);

                var userConnections = new LicenseOption(LicenseItem.ClientCount, TLanguage.GetString((int)SdkStringId.LicenseClientCount), licenseInfo.iNumOfClient, ImageProvider.GetImageSource(Images.SmallImage.RemoteComputer), true);
                userConnections.Update(usageTmp, maxUsageTmp);
                // The option is assigned only after Update, so anything bound to Connections never
                // sees it without its usage and maximum.
                Connections = userConnections;

                // The usage variables from the client count are reused here for the camera item.
                usageTmp = systemConfiguration.GetLicenseItemUsage(LicenseItem.Cameras);
                maxUsageTmp = systemConfiguration.GetLicenseItemMaxUsage(LicenseItem.Cameras);
                var cameraLicense = new LicenseOption(LicenseItem.Cameras, TLanguage.GetString((int)SdkStringId.LicenseCameraCount), licenseInfo.iNumOfCameras, ImageProvider.GetImageSource(Images.SmallImage.Camera), true);
                cameraLicense.Update(usageTmp, maxUsageTmp);
                // Each call to Initialize replaces Cameras with a new option rather than updating
                // the existing one.
                Cameras = cameraLicense;
            }
        }
    }
}
