/*
 * Runs an interactive single sign-on test for one authentication role and gathers the logs it
 * produces. When the window first becomes visible, SetupSSOTestAsync reads logger subscriptions
 * from configuration and attaches listeners to the local static loggers. It then connects to the
 * directory to find the role's passive-auth provider and wires up the test control, the proxy
 * events and two one-shot timers. Console entries come from four sources: local loggers, SSO
 * events relayed by the workspace proxy, the remote log client created after the server admin
 * login, and the metadata diagnostic response. Each is marshalled through the dispatcher before it
 * is added; browser console messages and failing HTTP responses fill a separate browser
 * collection. Both collections are shown through filtered default views that the search boxes, the
 * warning toggle, export, clipboard copy and popup navigation all share, and Dispose detaches what
 * setup attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Navigation;
using Lantedor.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Network;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Security.Authentication.Passive;
using Lantedor.Platform.Security.Claims;
using Lantedor.Platform.Security.Utilities;
using Lantedor.Sentinel.Resources;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Diagnostics;
using Lantedor.ServiceModel.Diagnostics.Core;
using Lantedor.ServiceModel.Security;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Configuration.Settings.Sections;
using Lantedor.Synergis.Routables;
using Lantedor.Synergis.Routables.Actions.Diagnostic;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.WebBrowsers;
using Lantedor.Windows.Controls.WebBrowsers.Chrome;
using LogSeverity = Lantedor.Diagnostics.Logging.Core.LogSeverity;
using PlatformLogSeverity = Lantedor.Platform.Common.Enumerations.LogSeverity;

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    using Extensions = Lantedor.Sentinel.Common.Extensions;
    public partial class TestSSOConfigurationDlg : WorkspaceWindow, IDisposable
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to false, so browser warnings stay hidden; its change callback refreshes the
        /// browser view so that BrowserLogFilter re-evaluates every entry.
        /// </summary>
        public static readonly DependencyProperty IncludeWarningProperty = DependencyProperty.Register("IncludeWarning", typeof(bool), typeof(TestSSOConfigurationDlg), new PropertyMetadata(false, OnIsCheckedChanged));

        /// <summary>
        /// Gates whether local and proxy entries reach the console collection, and most remote
        /// ones. It is turned on when the browser grid is first shown after the server admin login,
        /// and turned off by m_deactivateLogging after a test result.
        /// </summary>
        public static readonly DependencyProperty LoggingActivatedProperty = DependencyProperty.Register("LoggingActivated", typeof(bool), typeof(TestSSOConfigurationDlg), new PropertyMetadata(false));

        /// <summary>
        /// Set when the remote logger connection completes; while true, EventFromProxyReceived
        /// drops every proxy event, so server logs reach the console only through the remote log
        /// client.
        /// </summary>
        public static readonly DependencyProperty IsConnectToServerConsoleProperty = DependencyProperty.Register("IsConnectToServerConsole", typeof(bool), typeof(TestSSOConfigurationDlg), new PropertyMetadata(false));

        #endregion

        #region Fields

        /// <summary>
        /// True after a successful server call that activated personal identifiable information
        /// logging, and flipped by each successful toggle; DeactivatePII calls the server only
        /// while this is true.
        /// </summary>
        private bool m_pIIActivated;
        /// <summary>
        /// Role used both to pick the passive-auth provider during setup and as the target of the
        /// metadata diagnostic request.
        /// </summary>
        private readonly Guid m_guidAuthenticationRole;
        /// <summary>
        /// Set before setup is awaited so that OnIsVisibleChanged runs SetupSSOTestAsync at most
        /// once.
        /// </summary>
        private bool m_isSSOTestSetup;
        /// <summary>
        /// At most one details popup is open at a time; a non-null value blocks opening another,
        /// and OnModalClosing resets it.
        /// </summary>
        private LogDetailsPopup m_logDetailsPopup;
        /// <summary>
        /// Null until the server admin login raises RegisterLoggers and OnRegisterServerLogger
        /// builds it; the PII toggle and deactivation call debug methods through it.
        /// </summary>
        private GNetClient m_remoteLogClient;
        private readonly ILogger m_logger;
        private IDirectoryService m_directoryService;
        /// <summary>
        /// Replaced by the server admin login's HostProxy once remote loggers are subscribed; its
        /// HostLost event shows an error box.
        /// </summary>
        private ServiceHostProxy m_hostProxy;
        private IDirectoryInfoConnection m_directoryInfoConnection;

        /// <summary>
        /// Delegate value registered with each local static logger. Since delegates are immutable,
        /// the value captured at registration is the one Dispose must pass back to RemoveListener.
        /// </summary>
        public EventHandler<LogReceivedEventArgs> HandlerLocalLoggers;

        /// <summary>
        /// Backing list for the console log view; entries are only ever added, and removal from
        /// display is done by the view filter.
        /// </summary>
        private ObservableCollection<ViewableConsoleLog> m_viewableConsoleLogs = new ObservableCollection<ViewableConsoleLog>();
        /// <summary>
        /// The remote logger and debug method names passed to InvokeDebugMethod; the returned
        /// string is interpreted by DisplayPIIState.
        /// </summary>
        private readonly string m_pIILoggerName = "Lantedor.Platform.Security.STS.LantedorStsManager.LantedorStsManagerDebugger";
        private readonly string m_togglePIIMethodName = "STS - Toggle Personal Identifiable Information";
        private readonly string m_activatePIIMethodName = "STS - Activate Personal Identifiable Information";
        private readonly string m_deactivatePIIMethodName = "STS - Deactivate Personal Identifiable Information";
        /// <summary>
        /// Entries from this logger are kept only when their Context equals the tracing id, so
        /// debug output from other sessions is dropped.
        /// </summary>
        private string m_defaultLoggerName = "SSODebugLogger";
        /// <summary>
        /// The interval is in milliseconds, so 30 seconds. Setup makes it one-shot; each browser
        /// request starts it and each finished request stops it, and if it fires the test is
        /// aborted while still before the Authentication step.
        /// </summary>
        private System.Timers.Timer m_timeoutRedirect = new System.Timers.Timer(30000d);
        /// <summary>
        /// A 2-second one-shot started when authentication succeeds or fails. Entries that arrive
        /// in those 2 seconds are still captured before LoggingActivated is switched off.
        /// </summary>
        private System.Timers.Timer m_deactivateLogging = new System.Timers.Timer(2000d);
        /// <summary>
        /// Replaced in the constructor by the application guid; stamped on the passive auth client
        /// and the metadata request, then matched against each entry's Context to find this test's
        /// logs.
        /// </summary>
        private Guid m_tracingIdGuid = Guid.Empty;
        private ObservableCollection<ViewableBrowserLog> m_viewableBrowserLogs = new ObservableCollection<ViewableBrowserLog>();
        /// <summary>
        /// Filled from the directory's explicit passive-auth domains; setup searches it for the
        /// requested role.
        /// </summary>
        private ObservableCollection<DomainLoginInfo> m_providers = new ObservableCollection<DomainLoginInfo>();
        /// <summary>
        /// Built in setup; the same string is given to the login control and to AddServiceHost, and
        /// later to RemoveServiceHost, so it must not change between those calls.
        /// </summary>
        private string m_serviceLocation = string.Empty;
        /// <summary>
        /// Shared by the server admin login and the remote log client; disposed in Dispose.
        /// </summary>
        private ServicePortal m_servicePortal = new ServicePortal();
        /// <summary>
        /// Configured loggers plus one default logger. The same list drives local listener
        /// registration, remote subscriptions and their removal in Dispose.
        /// </summary>
        private IList<LogConfig> m_loggerSubscriptions = new List<LogConfig>();

        #endregion

        #region Properties

        public ObservableCollection<ViewableConsoleLog> ViewableConsoleLogs
        {
            get { return m_viewableConsoleLogs; }
        }

        public ObservableCollection<ViewableBrowserLog> ViewableBrowserLogs
        {
            get { return m_viewableBrowserLogs; }
        }

        public bool IsConnectToServerConsole
        {
            get { return (bool)GetValue(IsConnectToServerConsoleProperty); }
            set { SetValue(IsConnectToServerConsoleProperty, value); }
        }

        public bool IncludeWarning
        {
            get { return (bool)GetValue(IncludeWarningProperty); }
        }

        public bool LoggingActivated
        {
            get { return (bool)GetValue(LoggingActivatedProperty); }
            set { SetValue(LoggingActivatedProperty, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent runs first because every later line touches named controls. Work
        /// that needs the directory or configuration is left to OnIsVisibleChanged, so it happens
        /// only once the window is shown.
        /// </summary>
        public TestSSOConfigurationDlg(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, Guid guidAuthentificationRole)
        {
            InitializeComponent();
            Initialize(workspace);
            m_tracingIdGuid = workspace.Proxy.ApplicationGuid;
            Height = 700d;
            Width = 1000d;
            m_guidAuthenticationRole = guidAuthentificationRole;
            m_passiveAuthLogonTestControl.Initialize(workspace, true);
            m_passiveAuthLogonTestControl.AuthSucceededHandler += OnPassiveAuthSucceeded;
            m_passiveAuthLogonTestControl.AuthFailedHandler += OnPassiveAuthFailed;
            m_passiveAuthLogonTestControl.SeeDetailedLogs += OnSeeDetailedLogs;

            m_consoleLog.ItemsSource = ViewableConsoleLogs;
            m_browserLog.ItemsSource = ViewableBrowserLogs;
            // Using the window as its own DataContext lets the XAML bind to the dependency
            // properties declared above.
            DataContext = this;

            // The filters are installed on the default views of the two collections. Export,
            // clipboard copy and popup navigation read those same views, so they only see entries
            // that pass the filters.
            CollectionView consoleView = (CollectionView)CollectionViewSource.GetDefaultView(m_consoleLog.ItemsSource);
            consoleView.Filter = ConsoleLogFilter;
            CollectionView browserView = (CollectionView)CollectionViewSource.GetDefaultView(m_browserLog.ItemsSource);
            browserView.Filter = BrowserLogFilter;

            m_txtSearch.FilterCleared += OnSearchBoxFilterCleared;
            m_txtSearch.FilterChanged += OnSearchBoxSearchRequested;
            m_txtSearchBrowser.FilterCleared += OnSearchBoxFilterCleared;
            m_btnTogglePII.Click += OnTogglePII;
            m_txtSearchBrowser.FilterChanged += OnSearchBoxSearchRequested;
            // Must be added before setup runs, because setup registers the field's value at that
            // moment with each static logger.
            HandlerLocalLoggers += OnRegisterLocalLogger;
            Closing += OnClosing;
            m_passiveAuthLogonTestControl.BrowserConsoleMessage += OnBrowserConsoleMessageReceived;
            m_passiveAuthLogonTestControl.BrowserRequestStarted += OnRequestStarted;
            m_passiveAuthLogonTestControl.BrowserRequestFinished += OnRequestFinished;
            m_consoleLog.MouseLeftButtonUp += OnListViewMouseClick;
            m_directoryService = Workspace.Services.Get<IDirectoryService>();
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        /// <summary>
        /// Dispose(false) skips every unsubscription and only reaches base.Dispose.
        /// </summary>
        ~TestSSOConfigurationDlg()
        {
            Dispose(false);
        }

        #endregion

        #region Filters

        /// <summary>
        /// Change callback for IncludeWarning; only the browser view depends on it, so only that
        /// view is refreshed.
        /// </summary>
        private static void OnIsCheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs dp)
        {
            CollectionViewSource.GetDefaultView(((TestSSOConfigurationDlg)obj).m_browserLog.ItemsSource).Refresh();
        }

        /// <summary>
        /// Hidden entries are rejected before the search text is looked at. With an empty console
        /// search box every remaining entry passes; otherwise the entry's own ConsoleLogFilter
        /// decides.
        /// </summary>
        private bool ConsoleLogFilter(object item)
        {
            ViewableConsoleLog consoleLog = item as ViewableConsoleLog;
            if (consoleLog.HideLogger)
            {
                return false;
            }

            if (string.IsNullOrEmpty(m_txtSearch.Text))
            {
                return true;
            }

            return consoleLog.ConsoleLogFilter(m_txtSearch.Text);
        }

        /// <summary>
        /// Warnings are rejected unless IncludeWarning is set; then the browser search box applies.
        /// For example, with IncludeWarning false and an empty search box, a Warning entry is
        /// hidden and an Error entry is shown.
        /// </summary>
        private bool BrowserLogFilter(object item)
        {
            ViewableBrowserLog browserLog = item as ViewableBrowserLog;
            if (!IncludeWarning && browserLog.LogSeverity == PlatformLogSeverity.Warning)
            {
                return false;
            }

            if (string.IsNullOrEmpty(m_txtSearchBrowser.Text))
            {
                return true;
            }

            return browserLog.BrowserLogfilter(m_txtSearchBrowser.Text);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens the details popup only when exactly one row is selected and none is already open.
        /// The popup's next, previous and refresh events are wired to this window so that
        /// navigation walks the filtered console view.
        /// </summary>
        private void OnListViewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (m_consoleLog.SelectedItems.Count == 1 && m_logDetailsPopup == null)
            {
                ViewableConsoleLog consoleLog = m_consoleLog.SelectedItem as ViewableConsoleLog;
                m_logDetailsPopup = new LogDetailsPopup(this, Workspace, consoleLog);
                m_logDetailsPopup.ModalIsClosing += OnModalClosing;
                m_logDetailsPopup.NextConsoleLog += OnNextLoggerRequested;
                m_logDetailsPopup.PreviousConsoleLog += OnPreviousLoggerRequested;
                m_logDetailsPopup.ConsoleLogViewRefresh += OnHideLoggerRequested;
                m_logDetailsPopup.Show();
            }
        }

        /// <summary>
        /// With a popup open, a single click retargets it to the clicked row instead of opening a
        /// new one.
        /// </summary>
        private void OnListViewMouseClick(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.ListView listView = (System.Windows.Controls.ListView)e.Source;
            if (listView.SelectedItems.Count == 1 && m_logDetailsPopup != null)
            {
                m_logDetailsPopup.CurrentDisplayLog = listView.SelectedItem as ViewableConsoleLog;
            }
        }

        /// <summary>
        /// Closing events raised by the server admin login are ignored; only the popup's own
        /// closing clears the field, which allows another popup to open.
        /// </summary>
        private void OnModalClosing(object sender, EventArgs e)
        {
            if (!(sender is ServerAdminCredentialLogin))
            {
                m_logDetailsPopup = null;
            }
        }

        /// <summary>
        /// The first time this fires, the browser grid is still hidden, so logging is switched on
        /// and the loading grid replaced. The server console flag is raised only when the login
        /// reports that the remote logger connection completed.
        /// </summary>
        private void OnServerAdminAuthDone(object sender, EventArgs e)
        {
            if (m_serverAdminCredentialLogin != null)
            {
                m_passiveAuthLogonTestControl.DisplayBrowser();
                if (m_browserGrid.Visibility != Visibility.Visible)
                {
                    LoggingActivated = true;
                    m_browserGrid.Visibility = Visibility.Visible;
                    m_loadingGrid.Visibility = Visibility.Collapsed;
                }

                if (m_serverAdminCredentialLogin.LoginStatus == ServerAdminLoginStatus.ConnectionToRemoteLoggerCompleted)
                {
                    IsConnectToServerConsole = true;
                }
            }
        }

        private void OnHostLost(object sender, EventArgs e)
        {
            WorkspaceMessageBox.Show(TLanguage.GetString(671), TLanguage.GetString(808), TLanguage.GetString(25), EmoMessageBoxImage.Error);
        }

        #endregion

        #region SSO Test Setup

        /// <summary>
        /// Throws when the directory is not connected or no provider matches roleId;
        /// OnIsVisibleChanged turns either case into an error box and closes the window. The test
        /// handlers and timers are wired only after both checks pass.
        /// </summary>
        public async Task SetupSSOTestAsync(Guid roleId)
        {
            // 5500 is used as the server port only when the LantedorServer section cannot supply
            // one.
            int serverPort = 5500;
            try
            {
                // Both sections are read in one try block, so a failure on the server section also
                // skips the logger list. A failure on the logger section keeps the port that was
                // already read.
                var serverSection = GlobalConfigurationManager.Instance.GetSectionContainer<LantedorServerSection>("LantedorServer");
                serverPort = serverSection.Section.ServerPort;
                var loggerSection = GlobalConfigurationManager.Instance.GetSectionContainer<LogConfigs>("LoggerAuthenticationTest");
                foreach (LogConfig logConfig in loggerSection.Section.Loggers)
                {
                    m_loggerSubscriptions.Add(new LogConfig(logConfig.Severity, logConfig.LoggerName));
                }
            }
            catch (Exception ex)
            {
                m_logger.Warning?.Trace(ex, "Unable to read the server or logger configuration section. Using the default values.");
            }
            finally
            {
                // Runs whether or not the configuration was read, so the subscription list always
                // holds at least the first default logger.
                LogConfigs defaultConfigs = new LogConfigs();
                m_loggerSubscriptions.Add(new LogConfig(defaultConfigs.DefaultLoggers.First().Severity, defaultConfigs.DefaultLoggers.First().LoggerName));
            }

            // Listeners are attached only to static loggers that already exist. A configured name
            // with no local logger is skipped here but is still subscribed on the server later.
            LogManager logManager = GlobalLogManager.LogManager as LogManager;
            foreach (LogConfig logConfig in m_loggerSubscriptions)
            {
                StaticLogger staticLogger = logManager.GetExistingStaticLogger(logConfig.LoggerName);
                if (staticLogger != null)
                {
                    staticLogger.AddListener(HandlerLocalLoggers, logConfig.Severity);
                }
            }

            // The service location combines the gspot scheme, the endpoint string built from the
            // login's short directory name and the port, and a closing slash.
            m_serviceLocation = "gspot://" + EndPointHelper.BuildStandardString(Proxy.Login.ShortDirectoryName, serverPort) + "/";
            m_serverAdminCredentialLogin.SetServerAdminConnectionControl(m_serviceLocation, m_servicePortal, m_hostProxy);
            m_serverAdminCredentialLogin.RegisterLoggers += OnRegisterServerLogger;
            m_serverAdminCredentialLogin.ServerAdminAuthDone += OnServerAdminAuthDone;

            // Providers are cleared before filling. A null domain list leaves the collection
            // empty, and the provider lookup below then fails.
            m_directoryInfoConnection = Proxy.Login.CreateDirectoryInfoConnection();
            m_providers.Clear();
            DirectoryCapabilities capabilities = await m_directoryInfoConnection.ConnectAsync(Proxy.Login.ResolvedDirectoryName, default(CancellationToken));
            if (capabilities.PassiveAuthExplicitDomains != null)
            {
                capabilities.PassiveAuthExplicitDomains.ForEach(info => m_providers.Add(info));
            }

            // The status is read after ConnectAsync completes; any value other than Connected
            // aborts setup with a localized exception.
            DirectoryConnectionStatus status = m_directoryInfoConnection.Capabilities.Status;
            if (status != DirectoryConnectionStatus.Connected)
            {
                throw new Exception(TLanguage.GetString(12812));
            }

            await m_passiveAuthLogonTestControl.SetDirectoryInfoAsync(m_directoryInfoConnection.Capabilities);

            try
            {
                // First throws InvalidOperationException when no provider has the role; the catch
                // rethrows it as a localized exception, and the subscriptions that follow are
                // skipped.
                DomainLoginInfo provider = m_providers.First(x => x.RoleId == roleId);
                Workspace.Proxy.RoutableReceived += EventFromProxyReceived;
                m_passiveAuthLogonTestControl.SetAuthenticationServerInfo(provider.PassiveAuthInfo);
                m_passiveAuthLogonTestControl.PassiveAuthClient.TestEnvironmentConfigured += TestEnvironmentConfigured;
                // Both timers are one-shot, so each Start in the request and result handlers arms
                // a single Elapsed.
                m_timeoutRedirect.AutoReset = false;
                m_timeoutRedirect.Elapsed += OnRequestPendingTimeout;
                m_deactivateLogging.AutoReset = false;
                m_deactivateLogging.Elapsed += OnAutoDisableLogging;
            }
            catch (InvalidOperationException)
            {
                throw new Exception(TLanguage.GetString(17724));
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// Only SSO authentication events are used, and the work is queued to the dispatcher.
        /// Entries are added only while logging is on and the remote console is not connected. The
        /// event is rebuilt as a LogEntry tagged with the directly connected server id and also fed
        /// to the test control's UpdateState.
        /// </summary>
        private void EventFromProxyReceived(object sender, RoutableReceivedEventArgs e)
        {
            if (e.Routable is Event && e.Routable.RoutableType == RoutableType.Event)
            {
                Event routableEvent = e.Routable as Event;
                SSOAuthEvent ssoAuthEvent = routableEvent as SSOAuthEvent;
                if (ssoAuthEvent != null)
                {
                    Dispatcher.InvokeAsync(() =>
                    {
                        if (LoggingActivated && !IsConnectToServerConsole)
                        {
                            if (ssoAuthEvent.LoggerName == m_defaultLoggerName && ssoAuthEvent.Context != m_tracingIdGuid.ToString())
                            {
                                return;
                            }

                            LogEntry logEntry = new LogEntry(ssoAuthEvent.AppDomainName, ssoAuthEvent.LoggerFullName, ssoAuthEvent.LoggerName, ssoAuthEvent.LogSeverity, ssoAuthEvent.Format, null, string.Empty, null, null, ssoAuthEvent.Context, ssoAuthEvent.LogTimestamp, ssoAuthEvent.HostName, ssoAuthEvent.ThreadId, ssoAuthEvent.ThreadName, 0);
                            ViewableConsoleLog consoleLog = new ViewableConsoleLog(Proxy.Login.DirectlyConnectedServerId, logEntry);
                            ViewableConsoleLogs.Add(consoleLog);
                            m_passiveAuthLogonTestControl.UpdateState(logEntry);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Local entries are tagged with the application guid and, unlike the server paths, are not
        /// filtered by context.
        /// </summary>
        private void OnRegisterLocalLogger(object sender, LogReceivedEventArgs e)
        {
            Dispatcher.InvokeAsync(() =>
            {
                if (LoggingActivated)
                {
                    ViewableConsoleLog consoleLog = new ViewableConsoleLog(Proxy.ApplicationGuid, e.LogEntry);
                    ViewableConsoleLogs.Add(consoleLog);
                }
            });
        }

        /// <summary>
        /// Builds the remote log client. It drops the root subscription for warning, error and
        /// fatal, subscribes each configured logger and can activate PII logging. If the login's
        /// token is cancelled between subscriptions, it disposes the client, reports
        /// TryConnectionTimeout and stops. LoginStatus is set to successful only at the very end,
        /// after LogReceived and HostLost are wired.
        /// </summary>
        private void OnRegisterServerLogger(object sender, ConsoleParametersEventArgs e)
        {
            ServerAdminCredentialLogin serverAdminLogin = sender as ServerAdminCredentialLogin;
            m_remoteLogClient = new GNetClient(m_servicePortal);
            m_remoteLogClient.AddServiceHost(m_serviceLocation);
            // The severities are flag values combined with a bitwise OR into a single argument.
            m_remoteLogClient.UnsubscribeLogger(LogSeverity.Warning | LogSeverity.Error | LogSeverity.Fatal, "root");
            foreach (LogConfig logConfig in m_loggerSubscriptions)
            {
                if (serverAdminLogin.CancellationTokenSource?.IsCancellationRequested ?? false)
                {
                    m_remoteLogClient.Dispose();
                    serverAdminLogin.LoginStatus = ServerAdminLoginStatus.TryConnectionTimeout;
                    return;
                }

                m_remoteLogClient.SubscribeLogger(logConfig.Severity, logConfig.LoggerName);
            }

            // When activation fails, m_pIIActivated stays false and the exception message is shown
            // for 10 seconds.
            if (e.ActivatePII)
            {
                string result = string.Empty;
                try
                {
                    result = m_remoteLogClient.InvokeDebugMethod(m_pIILoggerName, m_activatePIIMethodName, null);
                    // DisplayPIIState updates a UI element, so it runs through the dispatcher.
                    Dispatcher.Invoke(() => DisplayPIIState(result));
                    m_pIIActivated = true;
                }
                catch (Exception ex)
                {
                    result = ex.Message;
                    Dispatcher.Invoke(() => WorkspaceMessageBox.Show(string.Empty, result, TLanguage.GetString(25), EmoMessageBoxImage.Warning, new TimeSpan(0, 0, 10)));
                }
            }

            m_hostProxy = serverAdminLogin.HostProxy;
            m_remoteLogClient.LogReceived += RemoteLogClientLogReceived;
            m_hostProxy.HostLost += OnHostLost;
            serverAdminLogin.LoginStatus = ServerAdminLoginStatus.SubscribingRemoteLoggersSuccessful;
        }

        /// <summary>
        /// "True" is checked first, so a result containing both words shows the active text. A
        /// result containing neither hides the status line and clears its text.
        /// </summary>
        private void DisplayPIIState(string result)
        {
            if (result.Contains("True"))
            {
                m_pIIStatus.Text = Extensions.Format(TLanguage.GetString(14062), TLanguage.GetString(17451));
                m_pIIStatus.Visibility = Visibility.Visible;
                return;
            }

            if (result.Contains("False"))
            {
                m_pIIStatus.Text = Extensions.Format(TLanguage.GetString(14063), TLanguage.GetString(17451));
                m_pIIStatus.Visibility = Visibility.Visible;
                return;
            }

            m_pIIStatus.Text = string.Empty;
            m_pIIStatus.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The flag is flipped after any successful call, without reading the returned state. A
        /// failed call leaves it unchanged and shows the message for 10 seconds.
        /// </summary>
        private void OnTogglePII(object sender, EventArgs e)
        {
            WorkspaceMessageBox.Initialize(Workspace);
            string result = string.Empty;
            try
            {
                result = m_remoteLogClient.InvokeDebugMethod(m_pIILoggerName, m_togglePIIMethodName, null);
                DisplayPIIState(result);
                m_pIIActivated = !m_pIIActivated;
            }
            catch (Exception ex)
            {
                result = ex.Message;
                WorkspaceMessageBox.Show(string.Empty, result, TLanguage.GetString(25), EmoMessageBoxImage.Warning, new TimeSpan(0, 0, 10));
            }
        }

        private void OnLoggingModeChanged(object sender, EventArgs e)
        {
            LoggingActivated = !LoggingActivated;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the timer stop and the
        /// property change are queued to the dispatcher.
        /// </summary>
        private void OnAutoDisableLogging(object sender, EventArgs e)
        {
            Dispatcher.InvokeAsync(() =>
            {
                m_deactivateLogging.Stop();
                if (LoggingActivated)
                {
                    LoggingActivated = false;
                }
            });
        }

        /// <summary>
        /// Switches to the tab at index 1 and opens the popup on the first visible error from the
        /// default logger that has this test's context. If no such entry exists, First throws, the
        /// empty catch absorbs it, and only the tab switch remains.
        /// </summary>
        private void OnSeeDetailedLogs(object sender, EventArgs e)
        {
            m_tabs.SelectedIndex = 1;
            WorkspaceMessageBox.Initialize(Workspace);
            try
            {
                ViewableConsoleLog consoleLog = ViewableConsoleLogs.First(x => !x.HideLogger && x.Context == m_tracingIdGuid.ToString() && x.LoggerName == m_defaultLoggerName && x.LogSeverity == PlatformLogSeverity.Error);
                if (m_logDetailsPopup == null)
                {
                    m_logDetailsPopup = new LogDetailsPopup(this, Workspace, consoleLog);
                    m_logDetailsPopup.ModalIsClosing += OnModalClosing;
                    m_logDetailsPopup.NextConsoleLog += OnNextLoggerRequested;
                    m_logDetailsPopup.PreviousConsoleLog += OnPreviousLoggerRequested;
                    m_logDetailsPopup.ConsoleLogViewRefresh += OnHideLoggerRequested;
                    m_logDetailsPopup.Show();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The comparison relies on the enum order of TestSSOAuthStep: the test is aborted only
        /// while it is still before Authentication, so a timeout after that step leaves it running.
        /// </summary>
        private void OnRequestPendingTimeout(object sender, System.Timers.ElapsedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                if (m_passiveAuthLogonTestControl.CurrentTestSSOAuthStep < TestSSOAuthStep.Authentication)
                {
                    m_passiveAuthLogonTestControl.AbortAuthLogonTest();
                }
            });
        }

        private void OnRequestError(object sender, RequestErrorEventArgs e)
        {
            Dispatcher.Invoke(() => m_passiveAuthLogonTestControl.AbortAuthLogonTest());
        }

        /// <summary>
        /// Does nothing unless this dialog activated PII. If the call fails the flag stays true, so
        /// a later call, for example on closing, tries again.
        /// </summary>
        private void DeactivatePII()
        {
            if (m_pIIActivated)
            {
                string result = string.Empty;
                try
                {
                    result = m_remoteLogClient.InvokeDebugMethod(m_pIILoggerName, m_deactivatePIIMethodName, null);
                    DisplayPIIState(result);
                    m_pIIActivated = false;
                }
                catch (Exception ex)
                {
                    result = ex.Message;
                    Dispatcher.Invoke(() => WorkspaceMessageBox.Show(string.Empty, result, TLanguage.GetString(25), EmoMessageBoxImage.Warning, new TimeSpan(0, 0, 10)));
                }
            }
        }

        /// <summary>
        /// The tracing id is set on the passive auth client before the metadata request, so both
        /// carry the same id. The request and the state object are built separately from the same
        /// values.
        /// </summary>
        private void TestEnvironmentConfigured(object sender, EventArgs e)
        {
            m_passiveAuthLogonTestControl.PassiveAuthClient.TracingId = m_tracingIdGuid.ToString();
            Dispatcher.Invoke(() =>
            {
                m_passiveAuthLogonTestControl.CurrentTestSSOAuthStep = TestSSOAuthStep.RetrieveMetadata;
                DiagnoseMetadataRequest request = new DiagnoseMetadataRequest(m_guidAuthenticationRole, m_tracingIdGuid);
                DiagnoseMetadataRequest state = new DiagnoseMetadataRequest(m_guidAuthenticationRole, m_tracingIdGuid);
                Workspace.Proxy.RequestManager.BeginSendRequest<DiagnoseMetadataRequest>(m_guidAuthenticationRole, request, DiagnoseMetadataCallback, state);
            });
        }

        /// <summary>
        /// The response is always turned into a console entry, regardless of LoggingActivated. If
        /// its message lacks the ValidateMetadata step description, the test is aborted; otherwise
        /// MetadataRetrieved is set. Any exception from EndSendRequest also aborts the test.
        /// </summary>
        private void DiagnoseMetadataCallback(IAsyncResult asyncResult)
        {
            try
            {
                DiagnoseMetadataResponse result = Workspace.Proxy.RequestManager.EndSendRequest<DiagnoseMetadataResponse>(asyncResult);
                Dispatcher.InvokeAsync(() =>
                {
                    LogEntry logEntry = new LogEntry(result.AppDomainName, result.LoggerFullName, result.LoggerName, result.LogSeverity, result.Format, null, string.Empty, null, null, result.Context, result.Timestamp, result.HostName, result.ThreadId, result.ThreadName, 0);
                    ViewableConsoleLog consoleLog = new ViewableConsoleLog(Proxy.Login.DirectlyConnectedServerId, logEntry);
                    ViewableConsoleLogs.Add(consoleLog);
                    if (!logEntry.Message.Contains(Extension.GetDescription(TestSSOAuthStep.ValidateMetadata)))
                    {
                        m_passiveAuthLogonTestControl.AbortAuthLogonTest();
                        return;
                    }

                    m_passiveAuthLogonTestControl.MetadataRetrieved = true;
                });
            }
            catch
            {
                Dispatcher.InvokeAsync(() => m_passiveAuthLogonTestControl.AbortAuthLogonTest());
            }
        }

        /// <summary>
        /// Runs in two modes. In idle mode it resumes the session only when the token's user id
        /// equals the current user, and returns Success; any other user or a token read error goes
        /// through OnPassiveAuthFailed and returns InvalidCredentials. Outside idle mode it marks
        /// the test successful, arms the 2-second logging stop, deactivates PII and returns None.
        /// </summary>
        private Task<LogonResult> OnPassiveAuthSucceeded(PassiveAuthSignInResult resultDetails, CancellationToken ct)
        {
            if (m_directoryService.IsIdleMode)
            {
                try
                {
                    var token = SecurityTokenHelper.ReadSerializedToken(resultDetails.Token.TokenString);
                    Guid userId = UserLoginTokenDescriptor.UserId.GetValue(token.Claims);
                    if (userId == Proxy.CurrentUserGuid)
                    {
                        m_logger.Debug?.Trace("The user is the same let it resume from idle mode.");
                        m_directoryService.ResumeFromIdleMode();
                        Hide();
                        Workspace.Services.Get<IInputDetectionService>().ResumeFromIdle();
                        return Task.FromResult(LogonResult.Success);
                    }

                    m_logger.Warning?.Trace("The authenticated user is not the same as the connected one. Expect an invalid credentials");
                }
                catch (Exception ex)
                {
                    m_logger.Error?.Trace(ex, "Unable to get the user id claim from the returned token. Denying the user");
                }

                m_logger.Debug?.Trace("Denying the authenticated user the idle logon. Either because of an exception or because it's a different user.");
                OnPassiveAuthFailed(new PassiveAuthSignInResult { Result = AuthResult.InvalidCredentials }, ct);
                Workspace.Services.Get<IInputDetectionService>().ResumeFromIdle();
                return Task.FromResult(LogonResult.InvalidCredentials);
            }

            m_passiveAuthLogonTestControl.CurrentState = PassiveAuthLogonControl.State.SuccessfulTest;
            m_deactivateLogging.Start();
            DeactivatePII();
            return Task.FromResult(LogonResult.None);
        }

        /// <summary>
        /// Arms the logging stop and deactivates PII. When the metadata was never retrieved, it
        /// sets the step to RetrieveMetadata and sets LockSSOAuthStep.
        /// </summary>
        private Task OnPassiveAuthFailed(PassiveAuthSignInResult resultDetails, CancellationToken ct)
        {
            m_deactivateLogging.Start();
            DeactivatePII();
            if (!m_passiveAuthLogonTestControl.MetadataRetrieved)
            {
                m_passiveAuthLogonTestControl.CurrentTestSSOAuthStep = TestSSOAuthStep.RetrieveMetadata;
                m_passiveAuthLogonTestControl.LockSSOAuthStep = true;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Entries carrying this test's context are kept even after logging stops. For example,
        /// with LoggingActivated false, a default-logger entry whose context equals the tracing id
        /// is added and passed to UpdateState, while one with another context is dropped.
        /// </summary>
        private void RemoteLogClientLogReceived(object sender, RemoteLogReceivedEventArgs e)
        {
            Dispatcher.InvokeAsync(() =>
            {
                if (LoggingActivated || e.LogEntry.Context == m_tracingIdGuid.ToString())
                {
                    if (e.LogEntry.LoggerName == m_defaultLoggerName && e.LogEntry.Context != m_tracingIdGuid.ToString())
                    {
                        return;
                    }

                    ViewableConsoleLog consoleLog = new ViewableConsoleLog(Proxy.Login.DirectlyConnectedServerId, e.LogEntry);
                    ViewableConsoleLogs.Add(consoleLog);
                }

                if (e.LogEntry.Context == m_tracingIdGuid.ToString())
                {
                    m_passiveAuthLogonTestControl.UpdateState(e.LogEntry);
                }
            });
        }

        /// <summary>
        /// Only error, fatal and warning console messages are stored; the warnings are then hidden
        /// or shown by BrowserLogFilter.
        /// </summary>
        private void OnBrowserConsoleMessageReceived(object sender, ConsoleMessageEventArgs e)
        {
            Dispatcher.InvokeAsync(() =>
            {
                if (e.Level == LogSeverity.Error || e.Level == LogSeverity.Fatal || e.Level == LogSeverity.Warning)
                {
                    ViewableBrowserConsoleLog browserLog = new ViewableBrowserConsoleLog(e.Level, e.Message, e.Source);
                    ViewableBrowserLogs.Add(browserLog);
                }
            });
        }

        /// <summary>
        /// Each finished request stops the redirect timeout. Only status codes of 400 and above are
        /// logged, so a 302 redirect is ignored and a 404 is recorded.
        /// </summary>
        private void OnRequestFinished(object sender, RequestFinishedEventArgs args)
        {
            m_timeoutRedirect?.Stop();
            if ((int)args.Response.StatusCode >= 400)
            {
                Dispatcher.Invoke(() =>
                {
                    ViewableHttpLog httpLog = new ViewableHttpLog(args.Response);
                    ViewableBrowserLogs.Add(httpLog);
                });
            }
        }

        private void OnRequestStarted(object sender, RequestEventArgs args)
        {
            m_timeoutRedirect?.Start();
        }

        #endregion

        #region Export

        /// <summary>
        /// The names use unpadded hour, minute and second, so a save at 9:05:07 gives a suffix
        /// ending in 9-5-7. Only the console export offers the .log filter, and the extension of
        /// the chosen file decides which format SaveConsoleLogs writes.
        /// </summary>
        private void OnClickExportLogs(object sender, RoutedEventArgs args)
        {
            try
            {
                string consoleFileName = "TestSSOAuth_LogTargets_ConfigTool_" + string.Format("{0}-{1}-{2}-{3}", DateTime.Now.Date.ToString("yyyy-MM-dd"), DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                string browserFileName = "TestSSOAuth_BrowserConsole_ConfigTool_" + string.Format("{0}-{1}-{2}-{3}", DateTime.Now.Date.ToString("yyyy-MM-dd"), DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                string filter = TLanguage.GetString(6637);
                string fileName = string.Empty;
                // The name of the clicked button decides which collection is exported.
                string sourceName = ((System.Windows.Controls.Button)args.Source).Name;

                if (sourceName == m_btnExportConsole.Name)
                {
                    fileName = consoleFileName;
                    filter += "|Logs Document|*.log";
                }
                else if (sourceName == m_btnExportBrowser.Name)
                {
                    fileName = browserFileName;
                }

                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog
                {
                    FileName = fileName,
                    DefaultExt = "*.txt",
                    Filter = filter
                };

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (sourceName == m_btnExportConsole.Name)
                    {
                        SaveConsoleLogs(saveFileDialog.FileName, Path.GetExtension(saveFileDialog.FileName));
                    }
                    else if (sourceName == m_btnExportBrowser.Name)
                    {
                        SaveBrowserLogs(saveFileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                EmoMessageBox.ShowException(ex);
            }
        }

        /// <summary>
        /// A null path makes the save methods copy to the clipboard instead of writing a file.
        /// </summary>
        private void OnCopyClipboard(object sender, RoutedEventArgs args)
        {
            string sourceName = ((System.Windows.Controls.Button)args.Source).Name;
            if (sourceName == m_btnCopyConsoleClipboard.Name)
            {
                SaveConsoleLogs(null, ".txt");
                return;
            }

            if (sourceName == m_btnCopyBrowserClipboard.Name)
            {
                SaveBrowserLogs(null);
            }
        }

        /// <summary>
        /// Ctrl+C copies the console log when its copy button is visible, and otherwise the browser
        /// log when that button is visible.
        /// </summary>
        private void WindowKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {
                TestSSOConfigurationDlg dialog = sender as TestSSOConfigurationDlg;
                if (dialog.m_btnCopyConsoleClipboard.IsVisible)
                {
                    SaveConsoleLogs(null, ".txt");
                    return;
                }

                if (dialog.m_btnCopyBrowserClipboard.IsVisible)
                {
                    SaveBrowserLogs(null);
                }
            }
        }

        /// <summary>
        /// Walks the filtered view. A .log target gets each entry's log-format text written through
        /// a memory stream into a file created or overwritten. Any other extension gets the plain
        /// text, written to the file and then opened with its associated program. With a null path
        /// the plain text goes to the clipboard, so callers pass ".txt" there.
        /// </summary>
        private void SaveConsoleLogs(string filePath, string extension = ".txt")
        {
            try
            {
                string logText = string.Empty;
                StringBuilder builder = new StringBuilder();
                Stream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(m_consoleLog.ItemsSource);
                foreach (ViewableConsoleLog consoleLog in view)
                {
                    if (extension == ".log")
                    {
                        // For .log output, each visible entry's text is appended to logText.
                        logText += consoleLog.ParseOutputLogFormat();
                    }
                    else
                    {
                        builder.Append(consoleLog.ParseOutputText());
                    }
                }

                if (filePath != null)
                {
                    if (extension == ".log")
                    {
                        writer.Write(logText);
                        writer.Flush();
                        // The writer leaves the position at the end of the memory stream, so it is
                        // rewound before CopyTo; otherwise nothing would be copied.
                        stream.Seek(0L, SeekOrigin.Begin);
                        using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                        {
                            stream.CopyTo(fileStream);
                            fileStream.Flush();
                        }
                    }
                    else
                    {
                        File.WriteAllText(filePath, builder.ToString());
                        Process.Start(filePath);
                    }
                }
                else
                {
                    Clipboard.SetText(builder.ToString());
                }
            }
            catch (Exception ex)
            {
                EmoMessageBox.ShowException(ex);
            }
        }

        /// <summary>
        /// Always writes plain text; with a path the file is written and then opened, and with null
        /// the text is copied to the clipboard.
        /// </summary>
        private void SaveBrowserLogs(string filePath)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(m_browserLog.ItemsSource);
                foreach (ViewableBrowserLog browserLog in view)
                {
                    builder.Append(browserLog.ParseOutputText());
                }

                if (filePath != null)
                {
                    File.WriteAllText(filePath, builder.ToString());
                    Process.Start(filePath);
                }
                else
                {
                    Clipboard.SetText(builder.ToString());
                }
            }
            catch (Exception ex)
            {
                EmoMessageBox.ShowException(ex);
            }
        }

        #endregion

        #region Search And Navigation

        private void OnSearchBoxFilterCleared(object sender, EventArgs e)
        {
            ApplyTextFilter(string.Empty);
        }

        /// <summary>
        /// Both search boxes route here. The filters read each box's own text when the views
        /// refresh, so the argument only decides whether the console box is cleared.
        /// </summary>
        private void OnSearchBoxSearchRequested(object sender, EventArgs e)
        {
            ApplyTextFilter(m_txtSearch.Text);
        }

        /// <summary>
        /// Turns off server-side PII logging that this dialog enabled before the window closes.
        /// </summary>
        private void OnClosing(object sender, EventArgs e)
        {
            DeactivatePII();
        }

        /// <summary>
        /// Both views are refreshed whichever box changed, so each filter re-reads its own search
        /// box.
        /// </summary>
        private void ApplyTextFilter(string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                m_txtSearch.Clear();
            }

            CollectionViewSource.GetDefaultView(m_consoleLog.ItemsSource).Refresh();
            CollectionViewSource.GetDefaultView(m_browserLog.ItemsSource).Refresh();
        }

        /// <summary>
        /// Links that contain the localized text and no slash are swallowed. Relative links and
        /// links that are neither http nor https are also swallowed. Remaining links open in the
        /// default program, and every path marks the event handled.
        /// </summary>
        private void HyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e.Uri.ToString().Contains(TLanguage.GetString(17316)) && !e.Uri.ToString().Contains("/"))
            {
                e.Handled = true;
                return;
            }

            if (!e.Uri.IsAbsoluteUri || (e.Uri.Scheme != Uri.UriSchemeHttp && e.Uri.Scheme != Uri.UriSchemeHttps))
            {
                e.Handled = true;
                return;
            }

            try
            {
                Process.Start(e.Uri.AbsoluteUri);
            }
            catch (Exception ex)
            {
                EmoMessageBox.ShowException(ex);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Indices refer to the filtered view. If the displayed entry is not in it, IndexOf gives
        /// -1, so previous computes -2 and nothing changes.
        /// </summary>
        private void OnPreviousLoggerRequested(object sender, EventArgs e)
        {
            LogDetailsPopup popup = sender as LogDetailsPopup;
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(m_consoleLog.ItemsSource);
            int index = view.IndexOf(popup.CurrentDisplayLog);
            index--;
            if (index >= 0 && index < view.Count)
            {
                popup.CurrentDisplayLog = view.GetItemAt(index) as ViewableConsoleLog;
            }
        }

        /// <summary>
        /// From IndexOf -1, next computes 0, so the popup jumps to the first visible entry; at the
        /// last entry the index equals Count and nothing changes.
        /// </summary>
        private void OnNextLoggerRequested(object sender, EventArgs e)
        {
            LogDetailsPopup popup = sender as LogDetailsPopup;
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(m_consoleLog.ItemsSource);
            int index = view.IndexOf(popup.CurrentDisplayLog);
            index++;
            if (index >= 0 && index < view.Count)
            {
                popup.CurrentDisplayLog = view.GetItemAt(index) as ViewableConsoleLog;
            }
        }

        /// <summary>
        /// The refresh runs before navigating so that hidden entries leave the view first. If the
        /// displayed entry was itself hidden, IndexOf gives -1 and the popup moves to the first
        /// visible entry.
        /// </summary>
        private void OnHideLoggerRequested(object sender, EventArgs e)
        {
            CollectionViewSource.GetDefaultView(m_consoleLog.ItemsSource).Refresh();
            OnNextLoggerRequested(sender, e);
        }

        #endregion

        #region Overrides And Disposal

        /// <summary>
        /// The guard flag is set before the await, so another visibility change during setup cannot
        /// start it again. Any setup exception shows an error box, falling back to a localized text
        /// when the message is null, and closes the window.
        /// </summary>
        protected override async void OnIsVisibleChanged()
        {
            base.OnIsVisibleChanged();
            try
            {
                if (!m_isSSOTestSetup && IsVisible)
                {
                    m_isSSOTestSetup = true;
                    await SetupSSOTestAsync(m_guidAuthenticationRole);
                }
            }
            catch (Exception ex)
            {
                WorkspaceMessageBox.Show(TLanguage.GetString(5932), ex.Message ?? TLanguage.GetString(808), TLanguage.GetString(25), EmoMessageBoxImage.Error);
                Close();
            }
        }

        /// <summary>
        /// With disposing true, it removes the local listeners and remote subscriptions for every
        /// configured logger, then detaches and disposes the login control, the test control, the
        /// popup, the remote client, the portal and the timers. With false, only the base class is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LogManager logManager = GlobalLogManager.LogManager as LogManager;
                foreach (LogConfig logConfig in m_loggerSubscriptions)
                {
                    StaticLogger staticLogger = logManager.GetExistingStaticLogger(logConfig.LoggerName);
                    if (staticLogger != null)
                    {
                        // HandlerLocalLoggers still holds the delegate that was registered here.
                        // It is cleared further down, so this removal must come before that line.
                        staticLogger.RemoveListener(HandlerLocalLoggers, logConfig.Severity);
                    }

                    m_remoteLogClient?.UnsubscribeLogger(logConfig.Severity, logConfig.LoggerName);
                }

                (m_logger as IDisposable)?.Dispose();

                if (m_serverAdminCredentialLogin != null)
                {
                    m_serverAdminCredentialLogin.RegisterLoggers -= OnRegisterServerLogger;
                    m_serverAdminCredentialLogin.ServerAdminAuthDone -= OnServerAdminAuthDone;
                    m_serverAdminCredentialLogin.Dispose();
                    m_serverAdminCredentialLogin = null;
                }

                if (m_passiveAuthLogonTestControl != null)
                {
                    m_passiveAuthLogonTestControl.BrowserConsoleMessage -= OnBrowserConsoleMessageReceived;
                    m_passiveAuthLogonTestControl.RequestError -= OnRequestError;
                    m_passiveAuthLogonTestControl.PassiveAuthClient.TestEnvironmentConfigured -= TestEnvironmentConfigured;
                    m_passiveAuthLogonTestControl.SeeDetailedLogs -= OnSeeDetailedLogs;
                    m_passiveAuthLogonTestControl.BrowserRequestFinished -= OnRequestFinished;
                    m_passiveAuthLogonTestControl.AuthSucceededHandler -= OnPassiveAuthSucceeded;
                    m_passiveAuthLogonTestControl.AuthFailedHandler -= OnPassiveAuthFailed;
                    m_passiveAuthLogonTestControl.SeeDetailedLogs -= OnSeeDetailedLogs;
                    m_passiveAuthLogonTestControl.Dispose();
                    m_passiveAuthLogonTestControl = null;
                }

                if (m_logDetailsPopup != null)
                {
                    m_logDetailsPopup.ModalIsClosing -= OnModalClosing;
                    m_logDetailsPopup.NextConsoleLog -= OnNextLoggerRequested;
                    m_logDetailsPopup.PreviousConsoleLog -= OnPreviousLoggerRequested;
                    m_logDetailsPopup.ConsoleLogViewRefresh -= OnHideLoggerRequested;
                    m_logDetailsPopup.Dispose();
                    m_logDetailsPopup = null;
                }

                if (m_remoteLogClient != null)
                {
                    m_remoteLogClient.LogReceived -= RemoteLogClientLogReceived;
                    m_remoteLogClient.RemoveServiceHost(m_serviceLocation);
                    m_remoteLogClient.Dispose();
                    m_remoteLogClient = null;
                }

                if (m_hostProxy != null)
                {
                    m_hostProxy.HostLost -= OnHostLost;
                    m_hostProxy = null;
                }

                if (m_servicePortal != null)
                {
                    m_servicePortal.Dispose();
                    m_servicePortal = null;
                }

                if (m_timeoutRedirect != null)
                {
                    m_timeoutRedirect.Elapsed -= OnRequestPendingTimeout;
                    m_timeoutRedirect.Dispose();
                    m_timeoutRedirect = null;
                }

                if (m_deactivateLogging != null)
                {
                    m_deactivateLogging.Elapsed -= OnAutoDisableLogging;
                    m_deactivateLogging.Dispose();
                    m_deactivateLogging = null;
                }

                m_txtSearch.FilterCleared -= OnSearchBoxFilterCleared;
                m_txtSearch.FilterChanged -= OnSearchBoxSearchRequested;
                m_txtSearchBrowser.FilterCleared -= OnSearchBoxFilterCleared;
                m_btnTogglePII.Click -= OnTogglePII;
                m_txtSearchBrowser.FilterChanged -= OnSearchBoxSearchRequested;
                m_consoleLog.MouseLeftButtonUp -= OnListViewMouseClick;
                HandlerLocalLoggers -= OnRegisterLocalLogger;
                Workspace.Proxy.RoutableReceived -= EventFromProxyReceived;
                Closing -= OnClosing;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Explicit IDisposable entry point; SuppressFinalize keeps the finalizer from running
        /// Dispose(false) later.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
