using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Navigation;

using Lantedor.Collections.Generic;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Resources;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Windows.Controls.About;
using Lantedor.Windows.Data.Application;

using Sharing = Lantedor.Sentinel;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Interaction logic for About.xaml.
    /// </summary>
    public partial class About : UserControl, IDisposable
    {
        #region Static Members

        /// <summary>
        /// Data DependencyProperty field.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(ApplicationData), typeof(About));

        /// <summary>
        /// The metadata default of true is replaced in the constructor by the feature-availability
        /// result.
        /// </summary>
        public static readonly DependencyProperty DisplayLicenseUnavailableInformationsProperty =
            DependencyProperty.Register(
                "DisplayLicenseUnavailableInformations",
                typeof(bool),
                typeof(About),
                new UIPropertyMetadata(true));

        /// <summary>
        /// False while a feedback window opened from this control is open, and true again once that
        /// window closes.
        /// </summary>
        public static readonly DependencyProperty IsSendFeedbackAvailableProperty =
            DependencyProperty.Register(
                "IsSendFeedbackAvailable",
                typeof(bool),
                typeof(About));

        /// <summary>
        /// Computed in LateInitialize from the workspace's ViewLicense privilege.
        /// </summary>
        public static readonly DependencyProperty CanViewLicenseProperty =
            DependencyProperty.Register(
                "CanViewLicense",
                typeof(bool),
                typeof(About));

        #endregion Static Members

        #region Instance Members

        /// <summary>
        /// True only after LateInitialize has loaded license data. It blocks repeat late
        /// initialization and the handling of invalidation events, and it is cleared on logoff.
        /// </summary>
        private bool m_initialized;
        /// <summary>
        /// Created lazily by the hidden key-combination click and dropped when that container is
        /// hidden again, so each show gets a new instance.
        /// </summary>
        private StarWars m_starwars;

        private Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy
        {
            // Null until Initialize has set Workspace, so subscription and license lookups do
            // nothing before that.
            get { return Workspace == null ? null : Workspace.Proxy; }
        }

        private IWorkspace Workspace { get; set; }

        #endregion Instance Members

        #region Properties

        /// <summary>
        /// Gets/sets the Data property value.
        /// </summary>
        public ApplicationData Data
        {
            get
            {
                return (ApplicationData)GetValue(DataProperty);
            }
            set
            {
                SetValue(DataProperty, value);
            }
        }

        public bool DisplayLicenseUnavailableInformations
        {
            get { return (bool)GetValue(DisplayLicenseUnavailableInformationsProperty); }
            set { SetValue(DisplayLicenseUnavailableInformationsProperty, value); }
        }

        public bool IsSendFeedbackAvailable
        {
            get { return (bool)GetValue(IsSendFeedbackAvailableProperty); }
            set { SetValue(IsSendFeedbackAvailableProperty, value); }
        }

        public bool CanViewLicense
        {
            get { return (bool)GetValue(CanViewLicenseProperty); }
            set { SetValue(CanViewLicenseProperty, value); }
        }

        public IBOSystemConfiguration SystemConfiguration
        {
            // Null without a proxy or when not logged on, so callers check for null before reading
            // the license.
            get { return Proxy != null && Proxy.Login.IsLoggedOn ? Proxy.EntityManager.SystemConfiguration : null; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the About UserControl.
        /// </summary>
        public About()
        {
            InitializeComponent();

            IsSendFeedbackAvailable = true;
            // Loading license data is deferred to the first time the control becomes visible; see
            // OnVisibilityChanged.
            IsVisibleChanged += OnVisibilityChanged;

            // Overrides the metadata default of true.
            DisplayLicenseUnavailableInformations = FeatureAvailabilityManager.Instance.IsAvailable("8501AB32-4592-4170-9E93-465C90955DF8");
        }

        #endregion Constructors

        #region Methods

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Called with true from Dispose. It only removes the proxy event handlers, so the proxy
        /// stops holding a reference to this control through them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeProxy();
            }
        }
        #endregion Methods

        /// <summary>
        /// On the click of the installed components button, open a dialog that shows the more detailed list
        /// of all installed components of Sentinel.
        /// </summary>
        private void OnInstalledComponentsClick(object sender, RoutedEventArgs e)
        {
            // Holding left Ctrl, left Shift and left Alt while clicking toggles the hidden
            // container instead of opening the dialog; the right-hand modifier keys do not match.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift) && Keyboard.IsKeyDown(Key.LeftAlt))
            {
                // A second toggle hides the container, detaches the child and discards the
                // instance, so the next toggle builds a new one.
                if (m_starwarsContainer.IsVisible)
                {
                    m_starwarsContainer.Visibility = Visibility.Collapsed;
                    m_starwarsContainer.Child = null;
                    m_starwars = null;
                    return;
                }

                if (m_starwars == null)
                {
                    m_starwars = new StarWars();
                }

                m_starwarsContainer.Child = m_starwars;
                m_starwarsContainer.Visibility = Visibility.Visible;
                return;
            }

            using (var dialog = new InstalledComponentsDlg())
            {
                dialog.Data = Data;
                // Relies on Initialize having set Workspace. Extra component files are added only
                // when a home service is registered.
                var homeService = Workspace.Services.Get<IHomeService>();
                if (homeService != null)
                    dialog.Files.AddRange(homeService.AdditionnalInstalledComponents);
                // Making the host window the owner keeps the modal dialog above it; the dialog is
                // disposed once ShowDialog returns.
                dialog.Owner = Window.GetWindow(this);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Open the copyrights dialog.
        /// </summary>
        private void OnCopyrightClick(object sender, RoutedEventArgs e)
        {
            using (var copyright = new CopyrightsDialog())
            {
                copyright.Owner = Window.GetWindow(this);
                copyright.ShowDialog();
            }
        }

        /// <summary>
        /// Open the feedback dialog.
        /// </summary>
        private void OnFeedbackClick(object sender, RoutedEventArgs e)
        {
            // The window is shown modelessly, so the flag is restored by the Closed handler rather
            // than after a return.
            IsSendFeedbackAvailable = false;
            var dlg = new SendFeedbackDlg();
            dlg.Initialize(Workspace, Data);
            dlg.Closed += OnFeedbackDialogClosed;
            dlg.Show();
        }

        private void OnFeedbackDialogClosed(object sender, EventArgs e)
        {
            IsSendFeedbackAvailable = true;
        }

        /// <summary>
        /// Open the Contact Control.
        /// </summary>
        private void OnContactUsClick(object sender, RoutedEventArgs e)
        {
            // Show ContactControl() in a Popup instead of Window
            var contactControl = new ContactControl(Workspace);
            // StaysOpen false closes the popup on a click outside it. The popup is placed relative
            // to the clicked element, or with no target if the sender is not a UIElement.
            var popup = new Popup();
            popup.Child = contactControl;
            popup.PlacementTarget = sender as UIElement;
            popup.StaysOpen = false;
            popup.AllowsTransparency = true;
            popup.IsOpen = true;
        }

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Events arriving before LateInitialize, or after a logoff, are ignored because the
            // presenter has not been loaded for the session.
            if (!m_initialized)
            {
                return;
            }

            if (SystemConfiguration == null)
            {
                return;
            }
            // Only updates to the system configuration entity matter. A License flag reloads both
            // the license and its usage and then returns, skipping the remaining updates. A
            // LicenseUsage flag alone refreshes usage and continues the loop.
            foreach (EventUpdateData data in e.Updates)
            {
                if (data.EntityGuid == Lantedor.Synergis.Common.Guids.SystemConfiguration)
                {
                    if (data.IsFlagSet(ValidFlags.License))
                    {
                        // The selected index is saved and restored so the list keeps the user's
                        // selection position across the reload.
                        int selectedIndex = m_licenseView.SelectedIndex;
                        m_licenseView.Presenter.UpdateLicense(SystemConfiguration.License);
                        m_licenseView.Presenter.UpdateLicenseUsage(SystemConfiguration);
                        m_licenseView.SelectedIndex = selectedIndex;
                        return;
                    }
                    else if (data.IsFlagSet(ValidFlags.LicenseUsage))
                    {
                        m_licenseView.Presenter.UpdateLicenseUsage(SystemConfiguration);
                    }
                }
            }
        }

        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            // LateInitialize runs again only on the next hidden-to-visible change. If the control
            // is visible at logoff, it must be hidden and shown again before it reloads.
            m_initialized = false;
        }

        private void OnVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to visible while not initialized triggers loading. If no one is logged
            // on yet, the flag stays false and the next show retries.
            if (m_initialized)
            {
                return;
            }

            if (IsVisible)
            {
                LateInitialize();
            }
        }
        private void OnPatentLinkClicked(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Opens the link's absolute URI through the process start API. Handled is set only
                // when the start succeeds.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // A failure is logged as a warning and not rethrown. Nothing is traced when the
                // Warning logger is null.
                GlobalLogManager.GetClassLogger(typeof(About)).Warning?.Trace(ex, "Failed to open link");
            }
        }

        #region Public Methods

        /// <summary>
        /// Init the control with the current client.
        /// </summary>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace, ApplicationData data)
        {
            // The guard gets null when the workspace does not implement this workspace interface,
            // so a workspace of another type is rejected as if it were missing.
            Guard.ArgumentNotNull(workspace as Epsilon.Common.Interfaces.Workspace.IWorkspace, "workspace");
            Guard.ArgumentNotNull(data, "data");

            // Proxy is derived from Workspace, so this assignment must come before SubscribeProxy.
            Workspace = workspace as IWorkspace;
            Data = data;

            m_licenseView.Initialize(Workspace);

            m_helpBtn.Initialize(Workspace, WorkspaceCommands.Help);
            m_btnChangePassword.Initialize(Workspace, WorkspaceCommands.ChangePassword);

            // If no proxy is available at this point, nothing is subscribed, and neither refreshes
            // nor logoff resets will arrive.
            SubscribeProxy();
        }

        private void LateInitialize()
        {
            // Comparing with true maps a null workspace or null privileges to false. It runs
            // before the configuration check so it is refreshed even when not logged on.
            CanViewLicense = Workspace?.Privileges?.HasPrivileges(Privilege.ViewLicense) == true;
            if (SystemConfiguration == null)
            {
                return;
            }

            m_licenseView.Presenter.Initialize(SystemConfiguration.License);
            m_licenseView.Presenter.UpdateLicenseUsage(SystemConfiguration);
            // Set only after the presenter holds data, which lets invalidation events start
            // refreshing it.
            m_initialized = true;
        }

        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                Proxy.LoggedOff += OnProxyLoggedOff;
                }
        }

        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                // Detaches from the proxy the workspace returns at this moment.
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                Proxy.LoggedOff -= OnProxyLoggedOff;
                }
        }

        #endregion Public Methods
    }
}
