using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Diagnostics.Logging;
using Lantedor.Configuration.Core;
using Lantedor.Platform.Common.Core.Discovery;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.Services;
using System.Windows;
using System.DirectoryServices.ActiveDirectory;
using System.Net;
using System.Threading.Tasks;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Configuration.Settings.Sections;
using LicensingSection = Lantedor.Synergis.Configuration.Sections.LicensingSection;
using Lantedor.Windows.Controls.Animations;

namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// Interaction logic for SimpleLogonControl.xaml
    /// </summary>
    public partial class SimpleLogonControl : LogonControlBase
    {
        #region Fields

        private DirectoryDiscovery m_discovery;

        private string m_computerDomainName;

        private readonly ILogger m_logger;

        private ConfigurationManager m_configurationManager;

        private SectionContainer<LicensingSection> m_licensingSection;

        private System.Threading.CancellationTokenSource m_requiresActivationTaskCancelToken;

        private System.Windows.Threading.DispatcherTimer m_timerRefreshRequiresActivation;

        private readonly string m_notConnected;

        private readonly string m_errorprefix;

        /// <summary>
        /// Property for discovered directory servers.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<DirectoryService> m_discoveredDirectories
            = new System.Collections.ObjectModel.ObservableCollection<DirectoryService>();

        /// <summary>
        /// Directory name list
        /// </summary>
        private readonly System.Collections.Generic.List<string> m_discoveredDirectoryNames = new System.Collections.Generic.List<string>();

        #endregion

        #region Dependency properties

        /// <summary>
        /// Read-only property: only this control can set it, through the key.
        /// </summary>
        private static readonly
            DependencyPropertyKey     IsDiscoveringPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "IsDiscovering",
                typeof(bool),
                typeof(SimpleLogonControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Indicates if the <see cref="SimpleLogonControl"/> is discovering servers. This is set during construction to indicate whether or not the <see cref="DirectoryDiscovery" /> is doing its job.
        /// </summary>
        public bool IsDiscovering
        {
            get { return (bool)GetValue(IsDiscoveringPropertyKey.DependencyProperty); }
            private set { SetValue(IsDiscoveringPropertyKey, value); }
        }

        /// <summary>
        /// Dependency property for IsTryingConnection
        /// </summary>
        public static readonly DependencyProperty IsTryingConnectionProperty =
            DependencyProperty.Register(
                "IsTryingConnection",
                typeof(bool),
                typeof(SimpleLogonControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Indicates whether the connection to the directory is about to be tried (this mode is just after you click on the "LogOn" button)
        /// </summary>
        public bool IsTryingConnection
        {
            get { return (bool)GetValue(IsTryingConnectionProperty); }
            set { SetValue(IsTryingConnectionProperty, value); }
        }

        /// <summary>
        /// Dependency property for RequiresActivation
        /// </summary>
        public static readonly DependencyProperty RequiresActivationProperty =
            DependencyProperty.Register(
                "RequiresActivation",
                typeof(bool),
                typeof(SimpleLogonControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Indicates whether it requires activation
        /// </summary>
        public bool RequiresActivation
        {
            get { return (bool)GetValue(RequiresActivationProperty); }
            set { SetValue(RequiresActivationProperty, value); }
        }

        /// <summary>
        /// Dependency property for ShowDetails
        /// </summary>
        public static readonly DependencyProperty ShowDetailsProperty =
            DependencyProperty.Register(
                "ShowDetails",
                typeof(bool),
                typeof(SimpleLogonControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Indicates whether the status details are visible or not
        /// </summary>
        public bool ShowDetails
        {
            get { return (bool)GetValue(ShowDetailsProperty); }
            set { SetValue(ShowDetailsProperty, value); }
        }

        #endregion Dependency properties

        /// <summary>
        /// Gets the discovered directory services
        /// </summary>
        public System.Collections.Generic.IList<DirectoryService> DiscoveredDirectories { get; }

        /// <summary>
        /// The proper control to send the password from.
        /// </summary>
        public override System.Security.SecureString Password => m_passwordBox.SecurePassword;

        /// <summary>
        /// As there is a special progressbar implemented for this control, the standart one is unusable.
        /// </summary>
        protected override System.Windows.Controls.ProgressBar ProgressBar => null;

        #region Constructor

        /// <summary>
        /// Overrides the base metadata so that every change of LastEvent is routed to
        /// OnLastEventChanged on this type.
        /// </summary>
        static SimpleLogonControl()
        {
            LastEventProperty.OverrideMetadata(typeof(SimpleLogonControl), new PropertyMetadata((o, a) => (o as SimpleLogonControl)?.OnLastEventChanged(o, a)));
        }

        /// <summary>
        /// Default LogonControl constructor.
        /// </summary>
        public SimpleLogonControl()
        {
            // Outside callers get a read-only view; discovered servers are added only through
            // AddDiscoveredServer.
            DiscoveredDirectories = new System.Collections.ObjectModel.ReadOnlyObservableCollection<DirectoryService>(m_discoveredDirectories);

            // The first logon attempt always uses "admin"; TryConnectUsingOtherAccount switches to
            // "Operator" when that is refused.
            Username = "admin";
            InitializeComponent();
            // Discovery starts during construction, before the control is loaded, and its
            // callbacks may come from other threads.
            m_discovery = new DirectoryDiscovery(5500, TimeSpan.FromSeconds(30)); // 30 seconds timeout 
            m_discovery.Discovered += OnDirectoryDiscoveryDiscovered;
            m_discovery.BeginDiscover(OnDiscoveryCompleted, null);
            // Set after BeginDiscover; the completion handler clears it through the dispatcher, so
            // it cannot be cleared before this line runs.
            IsDiscovering = true;

            ForceLogonDirectory = true;

            m_notConnected = TLanguage.GetString(5143); // Not connected
            // Prefix in the form "<Error>: ", which OnLastEventChanged strips from feedback text.
            m_errorprefix = string.Format("{0}: ", TLanguage.GetString(1307)); // Error

            m_logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Add a directory service to the discovered directories.
        /// </summary>
        /// <param name="service"></param>
        public void AddDiscoveredServer(DirectoryService service)
        {
            // The display name and the service are added to two lists in the same order, so index
            // i in each refers to the same server.
            var text = FormatDirectoryService(service);

            m_discoveredDirectoryNames.Add(text);
            m_discoveredDirectories.Add(service);
        }

        /// <summary>
        /// Implementation of the abstract method defined in LogonControlBase
        /// </summary>
        public override void SetStatusDetailsToVisible()
        {
            ShowDetails = true;
        }
        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Initializes the control and monitors the licensing configuration
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            var installationFolder = Define.Product.InstallationFolder;

            // Runs before the licensing section is watched, so the button state is right even when
            // no installation folder is set.
            RefreshRequiresActivation();

            if (!string.IsNullOrEmpty(installationFolder))
            {
                var configurationDirectory = System.IO.Path.Combine(installationFolder, @"ConfigurationFiles");

                m_configurationManager = new ConfigurationManager(configurationDirectory);
                // Changes to the license section re-check whether activation is needed; without a
                // folder the section is never watched.
                m_licensingSection = m_configurationManager.GetSectionContainer<LicensingSection>("License");
                if (m_licensingSection != null)
                {
                    m_licensingSection.Changed += OnConfigurationLicensingSectionChanged;
                }
            }
        }

        /// <summary>
        ///  The master method for using the timer before refreshing the RequiresActivation
        /// </summary>
        private void DeferRefreshRequiresActivation()
        {
            // The timer is created lazily and bound to this control's dispatcher, so its tick runs
            // on the UI thread.
            if (m_timerRefreshRequiresActivation == null)
            {
                m_timerRefreshRequiresActivation =
                    new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(500),
                    System.Windows.Threading.DispatcherPriority.Background, OnTimerRefresh, Dispatcher);
            }

            // Restart timer
            m_timerRefreshRequiresActivation.Stop();
            // Stopping and starting restarts the 500 ms wait, so several directory edits in a row
            // cause only one refresh.
            m_timerRefreshRequiresActivation.Start();
        }

        /// <summary>
        /// The master method for formating the server names before adding them to the discovered directories.
        /// </summary>
        private string FormatDirectoryService(DirectoryService service)
        {
            var serviceName = service.ToDisplay();

            try
            {
                // The computer domain is read once and cached; if it throws, the field stays null
                // and the next call tries again.
                if (m_computerDomainName == null)
                {
                    var computerDomain = Domain.GetComputerDomain();
                    m_computerDomainName = computerDomain.Name;
                }
                if (!string.IsNullOrEmpty(m_computerDomainName))
                {
                    // Strips the local domain suffix: with domain "corp.local", "srv1.corp.local"
                    // becomes "srv1", while hosts from other domains keep their full name.
                    var dotDomainIndex = serviceName.IndexOf(@"." + m_computerDomainName, StringComparison.CurrentCultureIgnoreCase);
                    if (dotDomainIndex > -1)
                    {
                        serviceName = serviceName.Remove(dotDomainIndex);
                    }
                }
            }
            catch
            {
                // let the server giving away its shortname
            }
            // If the domain cannot be read, the full display name is returned unchanged.
            return serviceName;
        }

        /// <summary>
        /// As its name says, this method and its overloaded one here check whether a host is the local machine.
        /// </summary>
        private static bool IsLocalHost(string host)
        {
            try
            {
                var localhost = false;

                // A null or empty host is taken as the local machine.
                if (string.IsNullOrEmpty(host))
                {
                    localhost = true;
                }
                else
                {
                    var loopBackName = "127.0.0.1";

                    // Resolves the loopback name; a host only counts as local here if it equals
                    // that name and itself resolves to a loopback address.
                    var localHostEntry = Dns.GetHostEntry(loopBackName);
                    if (host == localHostEntry.HostName)
                    {
                        var remoteHostEntry = Dns.GetHostEntry(host);
                        localhost = remoteHostEntry.AddressList.Any(IPAddress.IsLoopback);
                    }

                    // Obtain the hostname of the local machine
                    if (!localhost)
                    {
                        var hostName = Dns.GetHostName();
                        var localMachine = Dns.GetHostEntry(hostName);

                        // Check is IP
                        IPAddress address;
                        // A literal IP address is compared against the addresses of the local
                        // machine.
                        if (IPAddress.TryParse(host, out address))
                        {
                            localhost = localMachine.AddressList.Any(x => x.Equals(address));
                        }

                        if (!localhost)
                        {
                            try
                            {
                                var remoteHostEntry = Dns.GetHostEntry(host);
                                // A name counts as local when any of its addresses belongs to the
                                // local machine; a name that cannot be resolved is not local.
                                localhost = localMachine.AddressList.Any(x => remoteHostEntry.AddressList.Any(x.Equals));
                            }
                            catch (System.Net.Sockets.SocketException)
                            {
                                // the host cannot be resolved
                            }
                        }
                    }
                }

                return localhost;
            }
            catch
            {
                // Any other DNS failure is treated as not local.
                return false;
            }
        }

        private static bool IsLocalHost(IPAddress ipAddress)
        {
            try
            {
                var localHostEntry = Dns.GetHostEntry("127.0.0.1");
                return localHostEntry.AddressList.Any(x => x.Equals(ipAddress));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Helper that selects and give focus to the password textbox
        /// </summary>
        private void FocusPassword()
        {
            if (m_passwordBox.IsVisible)
            {
                System.Windows.Input.Keyboard.Focus(m_passwordBox);
            }
        }

        /// <summary>
        /// Helper to determine if it requires activation by checking if the license can load and if the directory is localhost
        /// </summary>
        private bool InternalRequiresActivation(string directory)
        {
            var result = false;
            // Activation is only offered for a local directory whose directory application is
            // running and whose license cannot be loaded from disk.
            if (IsLocalHost(directory))
            {
                // Check if the service is running, this should be localhost only
                var service = Workspace.Services.Get<IShellService>();
                if (service != null)
                {
                    var isRunning = service.IsApplicationRunning(ApplicationType.Directory);

                    if (isRunning)
                    {
                        // Get and obtain the license
                        var licenseService = Workspace.Services.Get<ILicensingService>();
                        if (licenseService != null)
                        {
                            ITLicenseInfo licenseInfo;
                            var isLoaded = licenseService.GetLicenseFromDisk(out licenseInfo);
                            // True only when the license service exists and fails to load a
                            // license; a missing service leaves it false.
                            result = isLoaded == false;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Override the behavior of cancelling.
        /// </summary>
        protected override void OnCancelled()
        {
            IsTryingConnection = false;
            base.OnCancelled();
            // Details stay visible when the base class is still connecting after the cancel.
            if (IsConnecting == false)
            {
                ShowDetails = false;
            }
        }

        /// <summary>
        /// Manage show/hide when the control is connecting
        /// </summary>
        protected override void OnConnecting()
        {
            ShowDetails = true;
        }

        protected override void OnDirectoryChanged()
        {
            DeferRefreshRequiresActivation();
        }

        /// <summary>
        /// Refresh the screen after checking if the user is connected to the running directory
        /// </summary>
        private void RefreshRequiresActivation()
        {
            // The directory is captured on the UI thread because the task below must not read the
            // dependency property.
            var currentDirectory = Directory;

            if (m_requiresActivationTaskCancelToken != null)
            {
                // Cancelling the previous check keeps an older, slower result from overwriting a
                // newer one.
                m_requiresActivationTaskCancelToken.Cancel();
                m_requiresActivationTaskCancelToken.Dispose();
                m_requiresActivationTaskCancelToken = null;
            }

            m_requiresActivationTaskCancelToken = new System.Threading.CancellationTokenSource();

            // Runs on a worker thread because the DNS lookups and license read can block.
            var task = Task.Run(() => InternalRequiresActivation(currentDirectory), m_requiresActivationTaskCancelToken.Token);

            // The continuation runs on the UI thread and is skipped once the token is cancelled,
            // so only the latest check sets RequiresActivation.
            task.ContinueWith(f => RequiresActivation = f.Result,
                m_requiresActivationTaskCancelToken.Token,
                TaskContinuationOptions.AttachedToParent,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Implementation of the SetFocus method defined in LogonControlBase
        /// </summary>
        protected override void SetFocus()
        {
            m_passwordBox.Focus();
        }

        /// <summary>
        /// Subscribe to the directory object
        /// </summary>
        protected override void SubscribeDirectory()
        {
            base.SubscribeDirectory();
            // Base subscribes first, so m_directoryService is set before this handler is attached;
            // unsubscribe reverses that order.
            m_directoryService.LogonStatus += OnLogonStatus;
        }

        /// <summary>
        /// Not subscribe to the directory object
        /// </summary>
        protected override void UnsubscribeDirectory()
        {
            m_directoryService.LogonStatus -= OnLogonStatus;
            base.UnsubscribeDirectory();
        }
        
        #endregion Protected methods

        #region Private methods

        private void OnLastEventChanged(DependencyObject o, DependencyPropertyChangedEventArgs a)
        {
            var v = a.NewValue as string;
            if (string.IsNullOrEmpty(v))
            {
                m_textFeedback.Text = null;
                return;
            }

            // The "Not connected" text never replaces the feedback shown.
            if (v.Equals(m_notConnected))
                return;

            // Only a prefix at the very start is removed: "Error: Timeout" becomes "Timeout".
            if (v.IndexOf(m_errorprefix, StringComparison.Ordinal) == 0)
                v = v.Substring(m_errorprefix.Length);

            m_textFeedback.Text = v;
        }

        private void OnConfigurationLicensingSectionChanged(object sender, SectionChangedEventArgs<LicensingSection> e)
        {
            // We may be not in the UI thread
            Action action = RefreshRequiresActivation;
            // The section change may come off the UI thread, so the refresh is queued on the
            // dispatcher.
            Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Refreshes the activation requirement once the timer elapses.
        /// </summary>
        private void OnTimerRefresh(object sender, EventArgs eventArgs)
        {
            // One-shot: the timer stops after a single tick until DeferRefreshRequiresActivation
            // starts it again.
            m_timerRefreshRequiresActivation.Stop();
            RefreshRequiresActivation();
        }

        /// <summary>
        /// Make sure that the list of the served servers in the workspace are updated thanks to the net directory discovery event.
        /// </summary>
        private void OnDirectoryDiscoveryDiscovered(object sender, DiscoveredEventArgs e)
        {
            var service = e.Service;

            // Do you have to look for a local host ?
            var isLocal = IsLocalHost(service.Name);

            // We may be not in the UI thread
            Action discoverAction = () =>
            {
                // Add
                AddDiscoveredServer(service);

                // Select the local machine if the user did not provide us with its own preference
                if (isLocal && string.IsNullOrEmpty(Directory))
                {
                    // A local server is picked only when the directory is still empty, so a value
                    // the user typed is never overwritten.
                    Directory = FormatDirectoryService(service);
                }

                // Refresh discovered list of directories
                RefreshDirectories();
            };

            // The DNS check for local host ran above on the calling thread; only the UI changes go
            // through the dispatcher.
            Dispatcher.BeginInvoke(discoverAction);
        }

        /// <summary>
        /// This event trigger when the discovering is finished.
        /// </summary>
        private void OnDiscoveryCompleted(IAsyncResult ar)
        {
            // We may be not in the UI thread
            Action discoverCompleted = () =>
            {
                IsDiscovering = false;

                // If no local server was picked, the first discovered one becomes the default.
                if (string.IsNullOrEmpty(Directory) && m_discoveredDirectories.Count > 0)
                {
                    Directory = FormatDirectoryService(m_discoveredDirectories[0]);
                }

                // Refresh discovered list of directories
                RefreshDirectories();
            };

            Dispatcher.BeginInvoke(discoverCompleted);
        }

        private void OnLogonStatus(object sender, LogonStatusEventArgs e)
        {
            if (e.Code == LogonResult.Undefined)
            {
                // An Undefined result is taken as a refused logon and triggers the fallback
                // account.
                TryConnectUsingOtherAccount();
            }
        }

        /// <summary>
        /// Use to add known directories in the comboBox and if necessary display it to the user.
        /// </summary>
        private void RefreshDirectories()
        {
            // Change the combobox
            m_cbDirectory.Items.Clear();
            foreach (var item in m_discoveredDirectoryNames)
            {
                m_cbDirectory.Items.Add(item);
            }

            // Show the combobox
            if (m_discoveredDirectoryNames.Count > 0)
            {
                // The caret position is kept so that switching from text box to combo box does not
                // disturb typing.
                var haveFocus = m_tbDirectory.IsFocused;
                var caretIndex = haveFocus ? m_tbDirectory.CaretIndex : -1;

                // Both controls share row 0 and the Directory binding; only one is visible at a
                // time.
                m_tbDirectory.Visibility = Visibility.Collapsed;
                m_cbDirectory.Visibility = Visibility.Visible;

                if (haveFocus)
                {
                    m_cbDirectory.Focus();
                    m_tbDirectory.CaretIndex = caretIndex;
                }
            }
            else
            {
                m_tbDirectory.Visibility = Visibility.Visible;
                m_cbDirectory.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Action behind pressing the Escape button.
        /// </summary>
        private void OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Calls the base version directly, so IsTryingConnection and ShowDetails are not
                // reset here.
                base.OnCancelled();
            }
        }

        /// <summary>
        /// Handles the visibility change of the control.
        /// </summary>
        private void OnVisibleStateChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible == false)
            {
                // Hiding the control clears the last status message.
                LastEvent = null;
            }

            if (m_directoryService != null && m_directoryService.IsIdleMode)
            {
                LogEvent(TLanguage.GetString(9934));
                System.Windows.Input.Keyboard.Focus(m_passwordBox);
                SetFocus();
            }
            else
            {
                // We may be not in the UI thread
                Action action = () =>
                {
                    if (m_passwordBox.IsVisible)
                    {
                        m_passwordBox.Password = string.Empty;
                        System.Windows.Input.Keyboard.Focus(m_passwordBox);
                    }

                    IsTryingConnection = false;
                };
                // The password is cleared and focused after the pending layout work, so IsVisible
                // reflects the new state.
                Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Read the current input element that is focused and the controls that got the focus.
        /// </summary>
        private void OnControlFocused(object sender, RoutedEventArgs e)
        {
            m_lastFocusedElement = sender as IInputElement;

            var textBox = sender as System.Windows.Controls.TextBox;
            if (textBox != null)
            {
                Action selectAll =
                    () => textBox.SelectAll();
                // Selection is deferred because a click that gave focus would otherwise clear it
                // right away.
                Dispatcher.BeginInvoke(selectAll);
                // Marked handled so the focus event does not continue to parent elements.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Action behind pressing the "activate" button.
        /// </summary>
        private void OnButtonActivateClick(object sender, RoutedEventArgs e)
        {
            // Launch the activation modal dialog
            var activateControl = new ActivateLicenseCtl();
            activateControl.Initialize(Workspace);
            Lantedor.Windows.Controls.Modal.Show(activateControl);
        }

        /// <summary>
        /// Action behind the ok button makes it reversible.
        /// </summary>
        private async void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every click starts over with the first account.
                Username = "admin";

                // Is connecting or it has entered the previous screen of preparation? -> CANCEL
                if (IsConnecting || IsTryingConnection)
                {
                    // A second click during an attempt acts as cancel.
                    await Cancel();
                    return;
                }

                // Are we already connected? Is there a RealDirectoryService ? Is the Proxy non null? Is it connected ? -> no double connection
                if (m_directoryService?.Proxy != null && !m_directoryService.Proxy.Login.IsLoggedOn)
                {
                    IsTryingConnection = true;
                    var tryConnection = Connect();

                    // If we are able to connect, then we are connecting so there is no need to stay awake.
                    if (tryConnection == false)
                        IsTryingConnection = false;
                }
            }
            catch (Exception ex)
            {
                m_logger.Error?.Trace(ex, "Error clicking the button.");
            }
        }

        /// <summary>
        /// REDIRECT -> other credentials
        /// </summary>
        private async void TryConnectUsingOtherAccount()
        {
            try
            {
                // Only one fallback: after "Operator" is refused, the user is reset to "admin" and
                // asked for the password again.
                if (Username == "admin")
                {
                    IsTryingConnection = true;

                    // Connection running? -> CANCEL
                    if (IsConnecting)
                    {
                        // A running attempt is cancelled first so the two logons do not overlap.
                        await Cancel();
                    }

                    Username = "Operator";
                    // Uses the same password as the refused attempt.
                    Connect();
                }
                else
                {
                    IsTryingConnection = false;
                    Username = "admin";
                    FocusPassword();
                }
            }
            catch (Exception ex)
            {
                m_logger.Error?.Trace(ex, "Error connecting with other account.");
            }
        }

        #endregion Private methods

        #region IDisposable implementation

        /// <summary>
        /// Releases the resources used by the LogonControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (m_discovery != null)
            {
                // Only the event is detached; discovery keeps running until its own timeout ends
                // it.
                m_discovery.Discovered -= OnDirectoryDiscoveryDiscovered;
                m_discovery = null;
            }

            if (m_licensingSection != null)
            {
                m_licensingSection.Changed -= OnConfigurationLicensingSectionChanged;
                m_licensingSection = null;
            }

            // Null check because Dispose can run when construction threw before the logger was
            // created.
            m_logger?.Dispose();
        }

        #endregion
    }
}
