using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.License;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.About;
using Lantedor.Windows.Data.Application;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Interaction logic for the SimpleAbout.xaml class.
    /// </summary>
    public partial class SimpleAbout : UserControl, IDisposable
    {
        #region Static properties
        /// <summary>
        /// Identifies the <see cref="Data"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(ApplicationData), typeof(SimpleAbout));

        /// <summary>
        /// Identifies the <see cref="CanViewLicense"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanViewLicenseProperty =
            DependencyProperty.Register("CanViewLicense", typeof(bool), typeof(SimpleAbout));
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleAbout"/> class.
        /// </summary>
        public SimpleAbout()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public ApplicationData Data
        {
            get { return (ApplicationData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Indicates whether the user can view the license info.
        /// </summary>
        public bool CanViewLicense
        {
            get { return (bool)GetValue(CanViewLicenseProperty); }
            set { SetValue(CanViewLicenseProperty, value); }
        }
        #endregion

        #region Public properties
        public IBOSystemConfiguration SystemConfiguration
        {
            get
            {
                // Returns null unless a proxy exists and the user is logged on, so callers must
                // handle null before and after logon.
                if ((Proxy != null) && Proxy.Login.IsLoggedOn)
                {
                    return Proxy.EntityManager.SystemConfiguration;
                }
                return null;
            }
        }
        #endregion

        #region Private accessors
        private IDatastoreProxy Proxy
        {
            // Proxy follows Workspace, which stays null until Initialize is called.
            get { return Workspace == null ? null : Workspace.Proxy; }
        }

        private IWorkspace Workspace { get; set; }
        #endregion

        #region IDisposable
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Initialize the SimpleAbout object.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <param name="data"> The current Application data.</param>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace, ApplicationData data)
        {
            // The check uses the cast to the Epsilon workspace interface, so a workspace that does
            // not implement it is rejected here as if it were null.
            Guard.ArgumentNotNull(workspace as IWorkspace, "workspace");
            Guard.ArgumentNotNull(data, "data");

            Workspace = workspace as IWorkspace;
            Data = data;
            // Only a definite true grants the privilege, so a missing workspace or privilege set
            // leaves the license button disabled.
            CanViewLicense = Workspace?.Privileges?.HasPrivileges(Privilege.ViewLicense) == true;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Shows the license info.
        /// </summary>
        public void ShowLicense()
        {
            // The license control is disposed as soon as the modal closes, so it must not be kept
            // after this call.
            using (var license = new LicenseCtl())
            {
                license.Initialize(Workspace, Data);
                Modal.Show(license);
            }
        }
        #endregion

        #region Control events
        private void OnButtonInstalledComponentsClick(object sender, RoutedEventArgs e)
        {
            // Holding left Ctrl, Shift and Alt together shows a different modal instead of the
            // components dialog. The right-hand modifier keys do not count.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift) && Keyboard.IsKeyDown(Key.LeftAlt))
            {
                Modal.Show(new StarWars { Width = 640, Height = 480 });
                return;
            }
            // The dialog gets the same Data set by Initialize, so it is null if Initialize has not
            // run.
            using (var dialog = new InstalledComponentsDlg())
            {
                dialog.Data = Data;
                // Owning the dialog by the hosting window keeps it centred on and above that
                // window.
                dialog.Owner = Window.GetWindow(this);
                dialog.ShowDialog();
            }
        }
        private void OnButtonCopyrightClick(object sender, RoutedEventArgs e)
        {
            using (var dialog = new CopyrightsDialog())
            {
                dialog.Owner = Window.GetWindow(this);
                dialog.ShowDialog();
            }
        }
        private void OnButtonLicenseInfoClick(object sender, RoutedEventArgs e)
        {
            ShowLicense();
        }
        private void OnButtonContactUsClick(object sender, RoutedEventArgs e)
        {
            // A new popup is created on each click. With StaysOpen false it closes when focus
            // leaves it, and nothing keeps a reference to it.
            var popup = new Popup();
            popup.Child = new ContactControl(Workspace);
            // Anchoring to the clicked button places the contact options next to it.
            popup.PlacementTarget = sender as UIElement;
            popup.StaysOpen = false;
            popup.AllowsTransparency = true;
            popup.IsOpen = true;
        }
        #endregion
    }
}
