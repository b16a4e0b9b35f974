using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data.Converters;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    using WorkspaceConverter = Lantedor.Synergis.Windows.Data.WorkspaceConverter;
    using Geometry = System.Windows.Media.Geometry;
    /// <summary>
    /// Represents the system buttons contained in the SC taskbar / admin toolbar
    /// </summary>
    public partial class SystemButtons : UserControl, IDisposable
    {
        #region Static Fields

        /// <summary>
        /// Identifies the <see cref="ApplicationType" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ApplicationTypeProperty = DependencyProperty.Register("ApplicationType", typeof(ApplicationType), typeof(SystemButtons), new PropertyMetadata(ApplicationType.All));

        /// <summary>
        /// Identifies the <see cref="IsAdministrator"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAdministratorProperty = DependencyProperty.Register(nameof(IsAdministrator), typeof(bool), typeof(SystemButtons), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="ShowConnectionMissing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowConnectionMissingProperty = DependencyProperty.Register(nameof(ShowConnectionMissing), typeof(bool), typeof(SystemButtons), new PropertyMetadata(false));

        #endregion Static Fields

        #region Private Fields

        // Monitor window
        private IMonitorWindow m_monitorWindow;

        // Keeps a reference to the proxy instance
        private IDatastoreProxy m_proxy;

        // Last updater service connexion
        private DateTime m_lastConnectionTime;

        // Last updater service connexion error
        private string m_connectionError;

        // Timer refreshing the updater service data
        private readonly DispatcherTimer m_updaterServiceTimer = new DispatcherTimer();

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemButtons"/> class.
        /// </summary>
        public SystemButtons()
        {
            // The XAML must be loaded first so the named elements and the style resources below
            // exist.
            this.InitializeComponent();

            // Set the tray items style this way to support information overlay scale up (UP-66)
            CloseButtonStyleConverter converter = (CloseButtonStyleConverter)Resources["CloseButtonStyleConverter"];
            // The converter is shared through resources; it returns null until it has both styles,
            // so the close button keeps no style until Initialize runs.
            if (converter is not null)
            {
                // The stand-alone style is passed first and the paired style second, matching the
                // parameter order of Initialize.
                converter.Initialize(
                    (Style)Resources["SystemTrayButtonCloseStandAlone"],
                    (Style)Resources["SystemTrayButtonClose"]);

                // The multi-binding was evaluated during InitializeComponent, before the converter
                // had its styles, so it is refreshed now to apply a real style.
                System.Windows.Data.BindingOperations.GetMultiBindingExpression(m_closeButton, StyleProperty)?.UpdateTarget();
            }

            // Monitor window events are hooked on load, not here, because the monitor window is
            // only assigned later by Initialize.
            Loaded += OnLoaded;
        }

        #endregion Public Constructors

        #region Public Properties

        public ApplicationType ApplicationType
        {
            get { return (ApplicationType)GetValue(ApplicationTypeProperty); }
            set { SetValue(ApplicationTypeProperty, value); }
        }

        /// <summary>
        /// Determine if user has administrator rights.
        /// </summary>
        public bool IsAdministrator
        {
            get { return (bool)GetValue(IsAdministratorProperty); }
            set { SetValue(IsAdministratorProperty, value); }
        }

        /// <summary>
        /// Determine if we are not connected to the updater service.
        /// </summary>
        public bool ShowConnectionMissing
        {
            get { return (bool)GetValue(ShowConnectionMissingProperty); }
            set { SetValue(ShowConnectionMissingProperty, value); }
        }

        #endregion Public Properties

        #region Private Properties

        private IWorkspace Workspace { get; set; }

        #endregion Private Properties

        #region Public Methods

        /// <inheritdoc/>
        public void Dispose()
        {
            // Stop the updater service timer.
            StopUpdaterServiceTimer();

            // Unsubscribe from monitor events
            UnsubscribeMonitorWindow();

            // Unsubscribe from workspace events
            UnsubscribeWorkspace();

            // Unsubscribe from proxy events
            UnsubscribeProxy();
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Called when focus is lost from the control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Losing focus hands the command context back to local. Nothing is done if Initialize
            // never received a workspace, because Workspace stays null.
            if (Workspace is not null)
            {
                Workspace.CommandManager.Context.IsLocal = true;
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Called when a close is clicked as well as the ESC shortcut key.
        /// </summary>
        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // Close always targets the default monitor window, not the sub-window this strip was
            // given, so closing from any strip closes the main window.
            if (Workspace is not null && Workspace.DefaultMonitor?.Window is not null)
            {
                Workspace.DefaultMonitor.Window.Close();
            }
        }

        /// <summary>
        /// Called when the command manager context gets the focus.
        /// </summary>
        private void OnCommandContextIsLocalChanged(object sender, EventArgs e)
        {
            // When the command context stops being local, focus moves to the active monitor window
            // so keyboard commands reach it.
            if (!Workspace.CommandManager.Context.IsLocal && Workspace.ActiveMonitor is not null && Workspace.ActiveMonitor.Window is not null)
            {
                Workspace.ActiveMonitor.Window.Focus();
            }
        }

        /// <summary>
        /// Called when the control has finished loading.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Subscribing twice would double the handlers, and Loaded can fire again each time the
            // control is re-added to the visual tree.
            SubscribeMonitorWindow();
            RefreshButtonState();
            RefreshMaximizeRestoreButton();

            // The compact layout hides the tray, shadows and command context and clears the tray
            // background, leaving only the window buttons.
            if (FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                m_panelTray.Background = Brushes.Transparent;
                m_trayItems.Visibility = Visibility.Collapsed;
                m_frameShadow.Visibility = Visibility.Collapsed;
                m_frameShadow3.Visibility = Visibility.Collapsed;
                m_panelCommandContext.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Called when maximize/restore button is clicked.
        /// </summary>
        private void OnMaximizeRestoreClick(object sender, RoutedEventArgs e)
        {
            // Check for presence of workspace because this might be called to update a button state on a sub-window.
            if (Workspace is not null && m_monitorWindow is not null)
            {
                // Only the default monitor window may be maximized or restored; sub-windows ignore
                // the click.
                bool isDefaultMonitorWindow = m_monitorWindow.Monitor.IsDefault;

                // If the window is the default and supports multiple sub window, we change the display of the window. Otherwise, we don't
                if (isDefaultMonitorWindow)
                {
                    // If the window was maximized, restore it and remove fullscreen if it was enabled.
                    if (m_monitorWindow.IsFullscreen || m_monitorWindow.WindowState == WindowState.Maximized)
                    {
                        // Reset the workspace's fullscreen mode first, so the view gets resized after the restore window to prevent a video stuttering.
                        // Check object type since the active page might have been replaced.
                        if (Workspace?.ActiveMonitor?.ActivePage is ITileLayout layout && !m_monitorWindow.IsFullscreen)
                        {
                            // Video fullscreen is cleared only for a plain maximized window; when
                            // the window itself is fullscreen, Restore is expected to leave
                            // fullscreen instead.
                            layout.IsFullscreenVideo = false;
                        }

                        // Then restore the window
                        m_monitorWindow.Restore();
                    }
                    // Otherwise maximize it
                    else if (m_monitorWindow.WindowState == WindowState.Normal)
                    {
                        // Minimized or other states are left untouched; only a Normal window is
                        // maximized.
                        m_monitorWindow.Maximize();
                    }
                }
            }
        }

        /// <summary>
        /// Called when the minimize button is clicked.
        /// </summary>
        private void OnMinimizeClick(object sender, RoutedEventArgs e)
        {
            m_monitorWindow?.Minimize();
        }

        /// <summary>
        /// Called when the monitor window has switched between fullscreen and normal mode.
        /// </summary>
        private void OnMonitorWindowIsFullscreenChanged(object sender, IsFullscreenChangedEventArgs e)
        {
            RefreshMaximizeRestoreButton();
        }

        /// <summary>
        /// Called when the monitor window has changed its <see cref="System.Windows.Window.WindowState"/> property.
        /// </summary>
        private void OnMonitorWindowWindowStateChanged(object sender, EventArgs e)
        {
            RefreshMaximizeRestoreButton();
        }

        /// <summary>
        /// Called when the notification tray has been loaded.
        /// </summary>
        private void OnNotificationsTrayStackPanelLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is NotificationsTrayStackPanel notificationTray)
            {
                notificationTray.Initialize(Workspace);
            }
        }

        /// <summary>
        /// Resets the data stored related to the updater service.
        /// </summary>
        private void ResetUpdaterServiceData()
        {
            // MinValue marks "no known connection"; RefreshUpdaterServiceData never raises the
            // warning for it.
            m_lastConnectionTime = DateTime.MinValue;
            m_connectionError = string.Empty;
            // After log off the warning and admin flag are cleared so the next user does not
            // inherit them.
            IsAdministrator = false;
            ShowConnectionMissing = false;
        }

        /// <summary>
        /// Called when the proxy has logged on.
        /// </summary>
        private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            // Data is refreshed before the timer starts so the warning is correct without waiting
            // the first five-minute tick.
            RefreshUpdaterServiceData();
            RefreshButtonState();
            StartUpdaterServiceTimer();
        }

        /// <summary>
        /// Called when the proxy has logged off.
        /// </summary>
        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            // The timer is stopped after reset so no tick repopulates data for a logged-off user.
            ResetUpdaterServiceData();
            RefreshButtonState();
            StopUpdaterServiceTimer();
        }

        /// <summary>
        /// Called when somebody clicks on the tray.
        /// </summary>
        private void OnTrayMouseButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double clicks on the tray are marked handled so they do not bubble to a parent, such
            // as a title bar that would maximize on double click.
            if (e.ClickCount > 1)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called when <see cref="IWorkspace.IsMultipleMonitorPropertyChanged"/> is raised.
        /// </summary>
        private void OnWorkspaceIsMultipleMonitorPropertyChanged(object sender, EventArgs e)
        {
            RefreshMaximizeRestoreButton();
        }

        /// <summary>
        /// Called when the no connection button has been clicked.
        /// </summary>
        private void OnNoConnectionClick(object sender, RoutedEventArgs e)
        {
            // The stored time is UTC and is shown in local time with the general date-time format.
            string message = string.Format(TLanguage.GetString(12882), m_lastConnectionTime.ToLocalTime().ToString("G"));

            // An empty or whitespace error is treated as none and the shorter message box overload
            // is used.
            if (string.IsNullOrWhiteSpace(m_connectionError))
            {
                EmoMessageBox.Show(TLanguage.GetString(12812), message, TLanguage.GetString(19), EmoMessageBoxImage.Information);
            }
            else
            {
                EmoMessageBox.Show(TLanguage.GetString(12812), message, m_connectionError, TLanguage.GetString(19), EmoMessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Adds additional padding around the system buttons
        /// </summary>
        /// <param name="show">Adds padding if true, otherwise does nothing (default)</param>
        public void AddPadding(bool show)
        {
            // Negative top and bottom margins let the tray items extend ten units past the strip
            // on each side.
            m_trayItems.Margin = show ? new Thickness(0, -10, 0, -10) : new Thickness();
        }

        /// <summary>
        /// Returns the notification tray area
        /// </summary>
        public UIElement GetNotificationTrayContainer()
        {
            return m_panelTray;
        }

        /// <summary>
        /// Initializes the control after a really late binding.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="menu">The menu to use.</param>
        /// <param name="monitorWindow">A sub window.</param>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace, ContextMenu menu, IMonitorWindow monitorWindow)
        {
            // A workspace not of the expected interface type is treated as absent; the control
            // then only handles the monitor window buttons.
            Workspace = workspace as IWorkspace;

            if (Workspace is not null)
            {
                // Subscribe to Workspace events
                SubscribeWorkspace();

                // Set the proxy instance
                m_proxy = Workspace.Proxy;

                // Subscribe to Proxy events
                SubscribeProxy();

                // Initialize XAML converters
                InitializeConverters();

                // Assign the default values to the properties of the updater service feature.
                RefreshUpdaterServiceData();

                // We don't need to start the timer unless the user is a admin
            }

            // The tick handler is added here, so calling Initialize more than once adds it again
            // and each tick refreshes several times.
            m_updaterServiceTimer.Interval = TimeSpan.FromMinutes(5);
            m_updaterServiceTimer.Tick += OnUpdaterServiceTimerTick;

            // Assign the logoff menu
            ContextMenu = menu;

            // Assign the video and map monitor sub window
            m_monitorWindow = monitorWindow;
        }

        /// <summary>
        /// Refresh the button state (visible/enabled)
        /// </summary>
        public void RefreshButtonState()
        {
            // Show/Hide maximize restore button
            m_minimizeButton.Visibility = Visibility.Visible;
            // Only the default monitor window gets a maximize/restore button, matching
            // OnMaximizeRestoreClick.
            if (m_monitorWindow?.Monitor?.IsDefault == true)
            {
                m_maximizeRestoreButton.Visibility = Visibility.Visible;
            }
            else
            {
                m_maximizeRestoreButton.Visibility = Visibility.Collapsed;
            }

            if (Workspace is not null)
            {
                // Discovery and Manager users without the ChangeClientViews privilege must not
                // change window size, so both buttons are hidden once connected.
                bool forbidChange = Workspace.ApplicationType == ApplicationType.Discovery || Workspace.ApplicationType == ApplicationType.Manager;
                if (Workspace.IsInitialized && Workspace.IsConnected && forbidChange
                    && !Workspace.Privileges.HasPrivilege(Privilege.ChangeClientViews))
                {
                    m_minimizeButton.Visibility = Visibility.Collapsed;
                    m_maximizeRestoreButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Presence of top border around the system button is show/hide
        /// </summary>
        public void ShowBorder(bool show)
        {
            // The bottom margins grow by four when the border is shown and the last panel keeps a
            // one-unit edge otherwise.
            m_panelTray.Margin = new Thickness(0, 0, 0, show ? 4 : 0);
            m_panelConnexionIssue.Margin = new Thickness(0, 0, 4, show ? 4 : 0);
            m_panelCommandContext.Margin = new Thickness(1, 1, 5, show ? 5 : 1);
            // Without a border the control keeps a one-unit margin all around.
            Margin = new Thickness(show ? 0 : 1); // The slim tray need a constant border
        }

        /// <summary>
        /// Starts the updater service timer.
        /// </summary>
        /// <remarks>
        /// The timer is only started for administrators when the license is under a valid subscription.
        /// </remarks>
        private void StartUpdaterServiceTimer()
        {
            // The same three conditions as RefreshUpdaterServiceData gate the timer, so it only
            // polls when the warning can be shown.
            if (Workspace.Proxy.IsAdministrator)
            {
                if (ApplicationType == ApplicationType.ServerAdmin || ApplicationType == ApplicationType.VersionUpgrade)
                {
                    if (IsLicenseUnderSubscription())
                    {
                        m_updaterServiceTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the updater service timer.
        /// </summary>
        private void StopUpdaterServiceTimer()
        {
            m_updaterServiceTimer.Stop();
        }

        /// <summary>
        /// Called when the timer has ticked.
        /// </summary>
        private void OnUpdaterServiceTimerTick(object sender, EventArgs e)
        {
            RefreshUpdaterServiceData();
        }

        /// <summary>
        /// Refreshes the data related to the updater service.
        /// </summary>
        private void RefreshUpdaterServiceData()
        {
            if (Workspace is not null)
            {
                // ApplicationType is copied from the workspace so the checks below and
                // StartUpdaterServiceTimer see the current value.
                ApplicationType = Workspace.ApplicationType;

                IsAdministrator = Workspace.Proxy.IsAdministrator;

                if (IsAdministrator)
                {
                    if (ApplicationType == ApplicationType.ServerAdmin || ApplicationType == ApplicationType.VersionUpgrade)
                    {
                        if (IsLicenseUnderSubscription())
                        {
                            // Get the updater service data.
                            IBOSystemConfiguration systemConfiguration = m_proxy.EntityManager.SystemConfiguration;
                            if (systemConfiguration is not null)
                            {
                                // LastConnectionTime is compared with UtcNow, so it is taken to be
                                // UTC.
                                m_lastConnectionTime = systemConfiguration.UpdaterServiceData.LastConnectionTime;
                                m_connectionError = systemConfiguration.UpdaterServiceData.ConnectionError;

                                // Show the button only if the last connection time is more that one day.
                                DateTime utcNow = DateTime.UtcNow;

                                // Example: a last connection 25 hours ago shows the warning; one
                                // 23 hours ago or MinValue does not.
                                if (m_lastConnectionTime != DateTime.MinValue &&
                                    utcNow - m_lastConnectionTime > TimeSpan.FromDays(1))
                                {
                                    ShowConnectionMissing = true;
                                }
                                else
                                {
                                    ShowConnectionMissing = false;
                                }

                                // The early return ends the refresh once the time and error are
                                // stored.
                                return;
                            }
                        }
                        else
                        {
                            // A lapsed subscription hides the warning. A missing system
                            // configuration or a non-admin user leaves the previous value.
                            ShowConnectionMissing = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the license is under subscription.
        /// </summary>
        /// <returns>True if the license is under subscription and the subscription not expired, otherwise false.</returns>
        private bool IsLicenseUnderSubscription()
        {
            if (m_proxy is not null)
            {
                IBOSystemConfiguration systemConfiguration = m_proxy.EntityManager.SystemConfiguration;
                if (systemConfiguration is not null)
                {
                    // The subscription state is read from the licence's additional information,
                    // which is deserialized on each call.
                    ITLicenseInfo licence = systemConfiguration.License;
                    if (licence is not null && !string.IsNullOrWhiteSpace(licence.AdditionalInformation))
                    {
                        // The text is deserialized as subscription information; a null result
                        // counts as no subscription.
                        var subscription = XmlSubscriptionInformation.Deserialize(licence.AdditionalInformation);
                        if (subscription is not null && subscription.IsSubscriptionValid())
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Initializes the XAML converters
        /// </summary>
        private void InitializeConverters()
        {
            // Initialize entity to icon converter
            WorkspaceConverter converter = Resources["EntityToIconConverter"] as WorkspaceConverter;
            // Both converters need the workspace before bindings using them can resolve entities.
            converter?.Initialize(Workspace);

            // Initialize entity to monitor converter
            converter = Resources["EntityToMonitorConverter"] as WorkspaceConverter;
            converter?.Initialize(Workspace);
        }

        /// <summary>
        /// Essentially need to have this drawn and no icon swap do that we are always consistent
        /// </summary>
        private void RefreshMaximizeRestoreButton()
        {
            if (m_monitorWindow is not null)
            {
                // Maximized and fullscreen both show the restore icon; only a normal or minimized
                // window shows maximize.
                if (m_monitorWindow.WindowState == WindowState.Maximized)
                {
                    m_maximizeRestorePath.Data = (Geometry)Application.Current.Resources["GeometryRestore"];
                }
                else if (m_monitorWindow.IsFullscreen)
                {
                    m_maximizeRestorePath.Data = (Geometry)Application.Current.Resources["GeometryRestore"];
                }
                else
                {
                    m_maximizeRestorePath.Data = (Geometry)Application.Current.Resources["GeometryMaximize"];
                }
            }
        }

        /// <summary>
        /// Subscribes to <see cref="IMonitorWindow"/> events
        /// </summary>
        private void SubscribeMonitorWindow()
        {
            if (m_monitorWindow is not null)
            {
                m_monitorWindow.WindowStateChanged += OnMonitorWindowWindowStateChanged;
                m_monitorWindow.IsFullscreenChanged += OnMonitorWindowIsFullscreenChanged;
            }
        }

        /// <summary>
        /// Subscribes to proxy events
        /// </summary>
        private void SubscribeProxy()
        {
            if (m_proxy is not null)
            {
                m_proxy.LoggedOn += OnProxyLoggedOn;
                m_proxy.LoggedOff += OnProxyLoggedOff;
                // Entity invalidations are watched so the warning updates as soon as the updater
                // service data changes, not only on the timer.
                m_proxy.EntityManager.EntityInvalidated += OnEntityInvalidated;
            }
        }

        /// <summary>
        /// Called when an entity is invalidated.
        /// </summary>
        private void OnEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            if (Workspace.Proxy.IsAdministrator)
            {
                if (ApplicationType == ApplicationType.ServerAdmin || ApplicationType == ApplicationType.VersionUpgrade)
                {
                    foreach (EventUpdateData u in e.Updates)
                    {
                        // Only updates to the system configuration carrying the updater service
                        // flag trigger a refresh; one refresh covers the whole batch.
                        if (u.EntityGuid == m_proxy.EntityManager.SystemConfiguration.EntityGuid)
                        {
                            if (u.IsFlagSet(ValidFlags.UpdaterServiceData))
                            {
                                RefreshUpdaterServiceData();
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes to workspace events
        /// </summary>
        private void SubscribeWorkspace()
        {
            if (Workspace is not null)
            {
                Workspace.CommandManager.Context.IsLocalChanged += OnCommandContextIsLocalChanged;
                Workspace.IsMultipleMonitorPropertyChanged += OnWorkspaceIsMultipleMonitorPropertyChanged;
            }
        }

        /// <summary>
        /// Unsubscribes to <see cref="IMonitorWindow"/> events
        /// </summary>
        private void UnsubscribeMonitorWindow()
        {
            if (m_monitorWindow is not null)
            {
                m_monitorWindow.WindowStateChanged -= OnMonitorWindowWindowStateChanged;
                m_monitorWindow.IsFullscreenChanged -= OnMonitorWindowIsFullscreenChanged;
            }
        }

        /// <summary>
        /// Unsubscribes to proxy events
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (m_proxy is not null)
            {
                m_proxy.LoggedOn -= OnProxyLoggedOn;
                m_proxy.LoggedOff -= OnProxyLoggedOff;
                m_proxy.EntityManager.EntityInvalidated -= OnEntityInvalidated;
            }
        }

        /// <summary>
        /// Unsubscribes to workspace events
        /// </summary>
        private void UnsubscribeWorkspace()
        {
            if (Workspace is not null)
            {
                Workspace.CommandManager.Context.IsLocalChanged -= OnCommandContextIsLocalChanged;
                Workspace.IsMultipleMonitorPropertyChanged -= OnWorkspaceIsMultipleMonitorPropertyChanged;
            }
        }

        #endregion Private Methods
    }
}
