/*
 * Asks for a password and uses it to connect to a server, then lets subscribers register remote
 * loggers, and switches between input, progress and failure views along the way.
 * SetServerAdminConnectionControl supplies the service location and portal, and the Connect button
 * or Return key starts OnPasswordEnterAsync. That method builds a password credential, runs
 * ConnectToConsoleServerAsync with a 20 second limit, and then raises RegisterLoggers on a pool
 * thread. The shared m_loginStatus field carries the outcome between these steps, and
 * RegisterLoggers handlers report their result by setting LoginStatus. OnDone raises
 * ServerAdminAuthDone on success or when Skip is clicked.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Net.Security;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.ServiceInterfaces;
using Lantedor.ServiceModel.Security;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    /// <summary>
    /// Interaction logic for ServerAdminCredentialLogin.xaml
    /// </summary>
    public partial class ServerAdminCredentialLogin : UserControl, IDisposable
    {
        #region Statics
        /// <summary>
        /// Backs the failure text that SetConnectionHasFailedUI sets; the XAML can bind to it
        /// because DataContext is this control.
        /// </summary>
        private static readonly DependencyProperty FailedConnectionStringProperty = DependencyProperty.Register("FailedConnectionString", typeof(string), typeof(ServerAdminCredentialLogin), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifier for the IsActivatePII dependency property.
        /// </summary>
        public static readonly DependencyProperty IsActivatePIIProperty = DependencyProperty.Register("IsActivatePII", typeof(bool), typeof(ServerAdminCredentialLogin), new PropertyMetadata(default(bool)));


        #endregion Statics

        private Lantedor.ServiceModel.ServicePortal m_servicePortal;
        /// <summary>
        /// A new source is created on each connection attempt, so this holds only the latest one,
        /// which is what OnDone cancels and Dispose disposes.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;
        /// <summary>
        /// Written from pool threads while connecting and read on the UI thread after each await.
        /// </summary>
        private ServerAdminLoginStatus m_loginStatus;
        private string m_serviceLocation = string.Empty;

        /// <summary>
        /// The host proxy created by the <see cref="ServicePortal"/> when connecting.
        /// </summary>
        public ServiceHostProxy HostProxy { get; private set; }

        /// <summary>
        /// The cancellation source control all async call in this control.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get => m_cancellationTokenSource; }

        /// <summary>
        /// The event triggered once connected, to register the remote loggers.
        /// </summary>
        public event EventHandler<ConsoleParametersEventArgs> RegisterLoggers;

        /// <summary>
        /// The event triggered when clicked on Skip or when the connection is completed.
        /// </summary>
        public event EventHandler ServerAdminAuthDone;

        /// <summary>
        /// RegisterLoggers handlers set this to report the subscription result, which
        /// OnPasswordEnterAsync reads once the handlers return.
        /// </summary>
        public ServerAdminLoginStatus LoginStatus
        {
            get
            {
                return m_loginStatus;
            }
            set
            {
                m_loginStatus = value;
            }
        }

        /// <summary>
        /// The warning string from the Server admin connection
        /// </summary>
        public string FailedConnectionString
        {
            get
            {
                return (string)GetValue(FailedConnectionStringProperty);
            }
            set
            {
                SetValue(FailedConnectionStringProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is activate PII.
        /// </summary>
        public bool IsActivatePII
        {
            get
            {
                return (bool)GetValue(IsActivatePIIProperty);
            }

            set
            {
                SetValue(IsActivatePIIProperty, value);
            }
        }

        public ServerAdminCredentialLogin()
        {
            InitializeComponent();
            m_passwordBox.Focus();
            // Lets the XAML bindings resolve against this control's own dependency properties,
            // such as FailedConnectionString and IsActivatePII.
            DataContext = this;
            m_connectButton.Click += OnPasswordEnterAsync;
            m_passwordBox.KeyDown += OnWindowKeyDown;
            m_skipButton.MouseLeftButtonUp += OnDone;
        }

        private void OnWindowKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                OnPasswordEnterAsync(sender, e);
            }
        }

        /// <summary>
        /// Never throws: a result with at least one service domain gives Connected, and an empty
        /// result or any exception gives ConnectionFailed. With no portal set, the null access is
        /// caught and also gives ConnectionFailed.
        /// </summary>
        private async Task ConnectToConsoleServerAsync(HostCredential hostCredential)
        {
            try
            {
                m_servicePortal.HostCredentials.AddCredential(m_serviceLocation, hostCredential);
                HostProxy = m_servicePortal.CreateServiceHostProxy(m_serviceLocation);
                var domains = await HostProxy.GetServiceDomainsAsync();
                if (domains.Count > 0)
                {
                    m_loginStatus = ServerAdminLoginStatus.Connected;
                }
                else
                {
                    m_loginStatus = ServerAdminLoginStatus.ConnectionFailed;
                }
            }
            catch
            {
                m_loginStatus = ServerAdminLoginStatus.ConnectionFailed;
            }
        }

        /// <summary>
        /// Statuses in order: the connection result or TryConnectionTimeout, then any handler-set
        /// status, then either ConnectionToRemoteLoggerCompleted plus OnDone, or the failure view.
        /// </summary>
        private async void OnPasswordEnterAsync(object sender, RoutedEventArgs e)
        {
            SetConnectionHasStartedUI();
            m_cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = m_cancellationTokenSource.Token;
            var hostcredential = HostCredential.CreatePasswordHostCredential("Console", m_passwordBox.SecurePassword);
            // Blocks a pool thread for up to 20000 ms waiting on the connection task; if the task
            // has not finished by then, the status becomes TryConnectionTimeout.
            // ConfigureAwait(true) resumes on the UI thread so the later UI changes are made
            // there.
            await Task.Run(() =>
            {
                if (!ConnectToConsoleServerAsync(hostcredential).Wait(20000, cancellationToken))
                {
                    m_loginStatus = ServerAdminLoginStatus.TryConnectionTimeout;
                }
            }, cancellationToken).ConfigureAwait(true);

            if (m_loginStatus == ServerAdminLoginStatus.Connected)
            {
                var parameters = new ConsoleParametersEventArgs(IsActivatePII);
                // Cancels the token 20 seconds from now; handlers can observe this through the
                // public CancellationTokenSource property.
                m_cancellationTokenSource?.CancelAfter(20000);
                await Task.Run(() =>
                {
                    // Handlers run on a pool thread, not on the UI thread.
                    RegisterLoggers?.Invoke(this, parameters);
                }, cancellationToken).ConfigureAwait(true);

                // Any status other than SubscribingRemoteLoggersSuccessful, including Connected
                // left unchanged by the handlers, falls through to the failure view.
                if (m_loginStatus == ServerAdminLoginStatus.SubscribingRemoteLoggersSuccessful)
                {
                    m_loginStatus = ServerAdminLoginStatus.ConnectionToRemoteLoggerCompleted;
                    OnDone(this, new RoutedEventArgs());
                    return;
                }
            }

            SetConnectionHasFailedUI();
        }

        private void SetConnectionHasStartedUI()
        {
            m_passwordBox.Visibility = Visibility.Collapsed;
            m_connectionFailedMessage.Visibility = Visibility.Collapsed;
            m_spinningBalls.Visibility = Visibility.Visible;
            m_connectButton.Visibility = Visibility.Collapsed;
            m_skipButton.Visibility = Visibility.Collapsed;
            m_togglePII.Visibility = Visibility.Collapsed;
        }

        private void SetConnectionHasFailedUI()
        {
            m_passwordBox.Visibility = Visibility.Visible;
            m_connectButton.Visibility = Visibility.Visible;
            m_togglePII.Visibility = Visibility.Visible;

            m_spinningBalls.Visibility = Visibility.Collapsed;
            m_connectionFailedMessage.Visibility = Visibility.Visible;
            m_skipButton.Visibility = Visibility.Visible;

            // Three outcomes get distinct localized messages: a failed logger subscription, a
            // timeout, and every other failure.
            if (m_loginStatus == ServerAdminLoginStatus.SubscribingRemoteLoggersFailed)
            {
                FailedConnectionString = TLanguage.GetString(17317);
            }
            else if (m_loginStatus == ServerAdminLoginStatus.TryConnectionTimeout)
            {
                FailedConnectionString = TLanguage.GetString(284);
            }
            else
            {
                FailedConnectionString = TLanguage.GetString(7694);
            }
            // Must follow the message choice, which reads the status; the reset and the cleared
            // box ready the control for the next attempt.
            m_loginStatus = ServerAdminLoginStatus.WaitingForPassword;
            m_passwordBox.Clear();
        }

        /// <summary>
        /// Raises the completion event before cancelling, so any pending connection or registration
        /// work is cancelled only after listeners have been notified.
        /// </summary>
        protected void OnDone(object sender, RoutedEventArgs e)
        {
            ServerAdminAuthDone?.Invoke(this, e);
            m_cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Must be called before a connection attempt, because ConnectToConsoleServerAsync uses the
        /// location and portal given here; a later successful connect replaces HostProxy.
        /// </summary>
        public void SetServerAdminConnectionControl(string serviceLocation, ServicePortal servicePortal, ServiceHostProxy hostProxy)
        {
            m_serviceLocation = serviceLocation;
            m_servicePortal = servicePortal;
            HostProxy = hostProxy;
        }

        public void Dispose()
        {
            m_connectButton.Click -= OnPasswordEnterAsync;
            m_skipButton.MouseLeftButtonUp -= OnDone;
            m_passwordBox.KeyDown -= OnWindowKeyDown;
            m_cancellationTokenSource?.Dispose();
            // Nulling the source makes the null-conditional calls in OnDone and
            // OnPasswordEnterAsync do nothing afterwards.
            m_cancellationTokenSource = null;

            GC.SuppressFinalize(this);
        }
    }
}
