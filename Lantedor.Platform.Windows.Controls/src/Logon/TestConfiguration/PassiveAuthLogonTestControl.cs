/*
 * Runs a single-sign-on logon test in an embedded Chrome browser and reports progress to a host.
 * Browser request start and finish events go to the host's subscribers before the base handling,
 * and request errors and console messages are passed on as they arrive. DisplayBrowser starts one
 * background authentication task. That task waits until both the directory and domain signals are
 * set, then prepares the browser, authenticates and maps the result into CurrentState. UpdateState
 * moves the test step forward from log messages, and AbortAuthLogonTest cancels the shared token
 * source that every wait and logon call observes.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Security.Authentication;
using Lantedor.Platform.Security.Authentication.Passive;
using Lantedor.ServiceModel.Diagnostics;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Windows.Controls.WebBrowsers;
using Lantedor.Windows.Controls.WebBrowsers.Chrome;
using Lantedor.Workspace.Options;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    internal class PassiveAuthLogonTestControl : PassiveAuthLogonControl
    {
        /// <summary>
        /// Set once DisplayBrowser has asked for authentication, so later calls do nothing.
        /// </summary>
        private bool m_performPassiveAuthDone;
        /// <summary>
        /// Set by the host; while it is false, AbortAuthLogonTest forces the step to Cancel and
        /// locks it.
        /// </summary>
        private bool m_metadataRetrieved;
        /// <summary>
        /// While true, UpdateState ignores every message, so CurrentTestSSOAuthStep stays frozen.
        /// </summary>
        private bool m_lockSSOAuthStep;

        public event EventHandler<RequestFinishedEventArgs> BrowserRequestFinished;
        public event EventHandler<RequestEventArgs> BrowserRequestStarted;
        public event EventHandler<RequestErrorEventArgs> RequestError;
        public event EventHandler<EventArgs> SeeDetailedLogs;
        public event EventHandler<ConsoleMessageEventArgs> BrowserConsoleMessage;
        public bool MetadataRetrieved
        {
            get { return m_metadataRetrieved; }
            set { m_metadataRetrieved = value; }
        }
        public bool LockSSOAuthStep
        {
            get { return m_lockSSOAuthStep; }
            set { m_lockSSOAuthStep = value; }
        }
        /// <summary>
        /// The other-logon-method and cancel buttons are hidden, so the test ends through the
        /// result button, which calls AbortAuthLogonTest.
        /// </summary>
        public PassiveAuthLogonTestControl()
        {
            ShowOtherLogonMethodButton = false;
            ShowCancelButton = false;
        }
        private void OnConsoleMessageReceived(object sender, ConsoleMessageEventArgs args)
        {
            BrowserConsoleMessage?.Invoke(this, args);
        }
        /// <summary>
        /// A second call only focuses the existing browser. The first call creates it, attaches the
        /// handlers and then waits for the browser's own initialization.
        /// </summary>
        protected override async Task InitializeBrowser()
        {
            if (m_browser != null)
            {
                m_browser.Focus();
                return;
            }

            // The browser is built only after the shared engine initialization task has completed.
            await m_browserEngineInitialization;

            var browser = new ChromeWebBrowser
            {
                DisableContextMenu = true,
                Focusable = true
            };
            // m_browser is assigned with no await in between, so a later call takes the
            // early-return path.
            m_browserContentControl.Content = browser;
            m_browser = browser;

            m_browser.RequestStarted += OnRequestStarted;
            m_browser.UntrustedCertificate += OnUntrustedCertificate;
            m_browser.RequestFinished += OnRequestFinished;
            m_browser.ConsoleMessageReceived += OnConsoleMessageReceived;
            m_browser.RequestError += OnRequestError;

            await m_browser.WaitForInitializationAsync();
            m_browser.Focus();
        }
        protected override void OnIsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Do not use this event to perform initialization.
            // Instead, defer initialization to another part of the control lifecycle (e.g., DisplayBrowser()).
            // This prevents issues caused by the control being initialized at host or program initialization
            // rather than when it is actually displayed.
        }
        /// <summary>
        /// Errors are only passed on to the host; there is no base handling here.
        /// </summary>
        protected void OnRequestError(object sender, RequestErrorEventArgs e)
        {
            RequestError?.Invoke(this, e);
        }
        /// <summary>
        /// Host subscribers see the finished request before the base class processes it.
        /// </summary>
        protected override void OnRequestFinished(object sender, RequestFinishedEventArgs args)
        {
            BrowserRequestFinished?.Invoke(this, args);
            base.OnRequestFinished(sender, args);
        }
        protected override void OnRequestStarted(object sender, RequestEventArgs args)
        {
            BrowserRequestStarted?.Invoke(this, args);
            base.OnRequestStarted(sender, args);
        }
        /// <summary>
        /// Any result other than AUTH_SUCCESS becomes PostAuthError, for example a rejected logon.
        /// </summary>
        protected override void ComputePostAuthState(LogonResult logonResult)
        {
            CurrentState = logonResult == LogonResult.AUTH_SUCCESS ? State.Authenticated : State.PostAuthError;
        }
        protected override void OnSeeDetailedLog(object sender, System.Windows.RoutedEventArgs e)
        {
            SeeDetailedLogs?.Invoke(this, e);
        }
        /// <summary>
        /// Before metadata is retrieved, the step is pinned at Cancel and locked so later log
        /// messages cannot move it.
        /// </summary>
        public void AbortAuthLogonTest()
        {
            if (!MetadataRetrieved)
            {
                CurrentTestSSOAuthStep = TestSSOAuthStep.Cancel;
                LockSSOAuthStep = true;
            }

            // This fires whichever cancellation registration is active in
            // PerformAuthenticationAsync: during the initial wait it marks the run as cancelled,
            // and during authentication it calls CancelLogOn on the directory service.
            m_cancellationTokenSource.Cancel();
        }
        public void DisplayBrowser()
        {
            // PerformPassiveAuthentication also returns early once its task exists, so repeated
            // displays never start a second run.
            if (m_performPassiveAuthDone is false)
            {
                PerformPassiveAuthentication();
                m_performPassiveAuthDone = true;
            }
        }
        /// <summary>
        /// The old client is disposed before it is replaced. A null info leaves no client, which
        /// the authentication task reports as an error instead of waiting forever.
        /// </summary>
        public override void SetAuthenticationServerInfo(PassiveAuthInfo uri)
        {
            PassiveAuthClient?.Dispose();

            if (uri is null)
            {
                PassiveAuthClient = null;
            }
            else
            {
                PassiveAuthClient = PassiveAuthEnvironmentFactory.CreateEnvironment(uri, InteractiveLoginType.SingleSignOn);
                // The gateway does not accept macro
                PassiveAuthClient.SpecifyTracingIdFromClient = true;
                PassiveAuthClient.SetApplicationType(m_directoryService.Proxy.ApplicationType);
            }

            // The signal is set in both branches, which releases the domain wait in
            // PerformAuthenticationAsync.
            m_domainChanged.Set();
        }
        /// <summary>
        /// The remote log overload only takes the message text.
        /// </summary>
        public void UpdateState(RemoteLogEntry update)
        {
            UpdateState(update.Message);
        }
        /// <summary>
        /// The local log overload forwards its message the same way.
        /// </summary>
        public void UpdateState(Lantedor.Diagnostics.Logging.Core.LogEntry update)
        {
            UpdateState(update.Message);
        }
        /// <summary>
        /// Each step checks only the description of the step right after it, so the state moves
        /// forward at most one step per message. For example, at StepTwo a message that holds the
        /// StepFour description changes nothing. Start and StepOne both move straight to StepTwo.
        /// Completed, Cancel and any other step fall into default and stay where they are.
        /// </summary>
        public void UpdateState(String message)
        {
            if (LockSSOAuthStep)
            {
                return;
            }

            switch (CurrentTestSSOAuthStep)
            {
                case TestSSOAuthStep.Start:
                case TestSSOAuthStep.StepOne:
                    if (message.Contains(TestSSOAuthStep.StepTwo.GetDescription()))
                    {
                        CurrentTestSSOAuthStep = TestSSOAuthStep.StepTwo;
                    }
                    break;
                case TestSSOAuthStep.StepTwo:
                    if (message.Contains(TestSSOAuthStep.StepThree.GetDescription()))
                    {
                        CurrentTestSSOAuthStep = TestSSOAuthStep.StepThree;
                    }
                    break;
                case TestSSOAuthStep.StepThree:
                    if (message.Contains(TestSSOAuthStep.StepFour.GetDescription()))
                    {
                        CurrentTestSSOAuthStep = TestSSOAuthStep.StepFour;
                    }
                    break;
                case TestSSOAuthStep.StepFour:
                    if (message.Contains(TestSSOAuthStep.StepFive.GetDescription()))
                    {
                        CurrentTestSSOAuthStep = TestSSOAuthStep.StepFive;
                    }
                    break;
                case TestSSOAuthStep.StepFive:
                    if (message.Contains(TestSSOAuthStep.StepSix.GetDescription()))
                    {
                        CurrentTestSSOAuthStep = TestSSOAuthStep.StepSix;
                    }
                    break;
                case TestSSOAuthStep.StepSix:
                    // StepSix reaches Completed when a message contains the Completed description.
                    if (message.Contains(TestSSOAuthStep.Completed.GetDescription()))
                    {
                        CurrentTestSSOAuthStep = TestSSOAuthStep.Completed;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Releases the authentication client, logger and token source, then detaches the browser
        /// handlers before disposing the browser.
        /// </summary>
        public override void Dispose()
        {
            PassiveAuthClient?.Dispose();
            m_logger.Dispose();
            m_cancellationTokenSource?.Dispose();
            // Ensure the WebBrowser is disposed of properly
            if (m_browser is not null)
            {
                m_browser.RequestStarted -= OnRequestStarted;
                m_browser.UntrustedCertificate -= OnUntrustedCertificate;
                m_browser.RequestFinished -= OnRequestFinished;
                m_browser.RequestStarted -= OnRequestStarted;
                m_browser.ConsoleMessageReceived -= OnConsoleMessageReceived;
                m_browser.RequestError -= OnRequestError;
                m_browser.Dispose();
            }

            // Disposal is already done here, so finalization is not needed.
            GC.SuppressFinalize(this);
        }
        protected override void PerformPassiveAuthentication()
        {
            // The first call's task is kept and every later call returns at once, so
            // authentication runs at most once per control.
            if (m_authenticationTask is not null)
            {
                return;
            }

            m_authenticationTask = PerformAuthenticationAsync();
        }
        protected override void OnTestLoginResultClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Hiding the button first stops a second click while the abort takes effect.
            m_resultButton.Visibility = System.Windows.Visibility.Hidden;
            AbortAuthLogonTest();
        }
        private async Task PerformAuthenticationAsync()
        {
            // The directory service must be set before any run, because the cancellation path
            // below calls CancelLogOn on it.
            if (m_directoryService is null)
            {
                throw new InvalidOperationException("The control should be initialized");
            }

            var isCanceled = false;

            // This registration records cancellation so that, if the waits finish, the method
            // returns before touching the browser. It is disposed before the second phase starts.
            using (var canceledRegistration = m_cancellationTokenSource.Token.Register(() =>
            {
                isCanceled = true;
            }))
            {
                // At this point a request was not necessarily successful
                // Wait for both directory and domain to be valid
                await Task.WhenAll(
                    m_directoryChanged.WaitAsync(m_cancellationTokenSource.Token),
                    m_domainChanged.WaitAsync(m_cancellationTokenSource.Token));

                if (isCanceled)
                {
                    return;
                }
            }

            // Loading is shown only after both the directory and domain signals are set.
            CurrentState = State.Loading;

            await InitializeBrowser();
            // The blank page and cleared cookies make each test start without a session left from
            // earlier browsing.
            m_browser.DisplayEmptyPage();
            m_browser.Cookies.Clear();
            // While authentication runs, cancelling calls CancelLogOn on the directory service,
            // which is passed in as callback state. The registration ends when this block exits.
            using (var cancelRegistration = m_cancellationTokenSource.Token.Register(service =>
            {
                ((IDirectoryService)service).CancelLogOn();
            }, m_directoryService))
            {
                try
                {
                    // Server info set to null also releases the wait: there is no server to sign in to.
                    if (PassiveAuthClient is null)
                    {
                        OnPassiveAuthError(null, m_cancellationTokenSource.Token);
                        return;
                    }

                    // The client is bound to this browser and to the directory endpoints. The
                    // result button is visible only while authentication is in progress and is
                    // hidden on every exit path.
                    PassiveAuthClient.Browser = m_browser;
                    PassiveAuthClient.ConfigureForDirectory(DirectoryHostName, DirectoryPort, DirectoryHttpsPort, m_directoryCert);
                    PassiveAuthClient.ConfigureTestEnvironment();
                    m_resultButton.Visibility = System.Windows.Visibility.Visible;
                    var authResult = await PassiveAuthClient.AuthenticateAsync(m_cancellationTokenSource.Token);
                    // A failed result is logged with its caught exception, reported through
                    // OnPassiveAuthError, and ends the run.
                    if (authResult.Result != AuthResult.Success)
                    {
                        m_logger.Error?.Trace($"Unable to correctly authenticate using web authentication. Result: {authResult.Result}", authResult.CaughtException);
                        OnPassiveAuthError(authResult, m_cancellationTokenSource.Token);
                        m_resultButton.Visibility = System.Windows.Visibility.Hidden;
                        return;
                    }

                    // Connection covers the directory logon in AuthSucceededHandler, after which
                    // ComputePostAuthState sets the final state.
                    CurrentState = State.Connection;

                    var logonResult = await AuthSucceededHandler(authResult, m_cancellationTokenSource.Token);

                    ComputePostAuthState(logonResult);
                    if (m_isMainLogonDlg)
                    {
                        // Cannot delete, used to signal the dialog to skip an unnecessary "directory validating" step on the main app
                        IOptionsExtension parameter = Workspace.Options["Login"];
                        if (parameter != null)
                        {
                            // Stores whether this logon succeeded, and nothing is stored when the
                            // Login options are missing.
                            parameter["SupportsPassiveAuthentication"] = logonResult == LogonResult.AUTH_SUCCESS;
                        }
                    }
                    // The message comes from the logon result in every case, success included, and
                    // TargetDirectory is cleared afterwards.
                    ErrorMessage = logonResult.GetLocalizedString();
                    TargetDirectory = String.Empty;
                    m_resultButton.Visibility = System.Windows.Visibility.Hidden;
                    return;
                }
                catch (Exception ex)
                {
                    m_resultButton.Visibility = System.Windows.Visibility.Hidden;
                    // Cancellation, whether thrown directly or wrapped in an AggregateException,
                    // is reported as an error with no result and not rethrown. Any other exception
                    // is logged and rethrown, which faults m_authenticationTask.
                    if (ex is OperationCanceledException || (ex is AggregateException && ((AggregateException)ex).InnerExceptions.Any(e => e is OperationCanceledException)))
                    {
                        OnPassiveAuthError(null, m_cancellationTokenSource.Token);
                        return;
                    }
                    m_logger.Error?.Trace(ex, $"Unexpected exception when performing web authentication for directory {DirectoryHostName} {PassiveAuthClient}");
                    throw;
                }
            }
        }
    }
}
