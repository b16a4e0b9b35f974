/*
 * Runs a browser-based sign-in to a directory server inside a WPF control and reports the outcome
 * through the CurrentState, ErrorMessage and progress-text dependency properties. Initialize
 * supplies the workspace and directory service. SetDirectoryInfoAsync and
 * SetAuthenticationServerInfo each signal an async event, and an authentication attempt waits for
 * both before it builds the Chrome browser and hands it to the login environment. Becoming visible
 * starts an attempt and becoming hidden cancels it. Cancellation replaces the shared token source
 * and awaits the running task, so only one attempt drives the browser at a time. Browser request
 * events update the progress text, fill in a default username through injected script, and turn
 * untrusted certificates into the Error state.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Concurrency;
using Lantedor.Concurrency.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Network;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Security.Authentication;
using Lantedor.Platform.Security.Authentication.Passive;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using static Lantedor.Synergis.Common.Config.Define;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Threading;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls.WebBrowsers;
using Lantedor.Windows.Controls.WebBrowsers.Chrome;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.Logon;

public partial class PassiveAuthLogonControl: UserControl, IDisposable
{
    /// <summary>
    /// Called from OnPassiveAuthError with the failed sign-in result and the token of the attempt
    /// that failed.
    /// </summary>
    public delegate Task AuthFailedDelegate(PassiveAuthSignInResult resultDetails, CancellationToken ct);

    /// <summary>
    /// Called after a successful browser sign-in; the LogonResult it returns picks the post-auth
    /// state, and a Cancelled result makes the attempt loop run again while the control is visible.
    /// </summary>
    public delegate Task<LogonResult> AuthSucceededDelegate(PassiveAuthSignInResult resultDetails, CancellationToken ct);

    /// <summary>
    /// PerformPassiveAuthenticationImpl sets Loading while the browser is prepared and Connection
    /// while the success handler runs. Error is set on failures, and Unknown after a cancellation
    /// or a Success result.
    /// </summary>
    public enum State
    {
        Loading,
        Browser,
        Connection,
        Error,
        SuccessfulTest,
        Authenticated,
        PostAuthError,
        Unknown
    }

    #region Dependency properties
    /// <summary>
    /// Defaults to Unknown, the same value PerformCancellationAsync restores.
    /// </summary>
    public static readonly DependencyProperty CurrentStateProperty = DependencyProperty.Register(
        "CurrentState", typeof(State), typeof(PassiveAuthLogonControl), new UIPropertyMetadata(State.Unknown));

    /// <summary>
    /// Keeps "localhost" until SetDirectoryInfoAsync parses a non-null endpoint.
    /// </summary>
    public static readonly DependencyProperty DirectoryHostNameProperty = DependencyProperty.Register(
        "DirectoryHostName", typeof(string), typeof(PassiveAuthLogonControl), new UIPropertyMetadata("localhost"));

    public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register(
        "ErrorMessage", typeof(string), typeof(PassiveAuthLogonControl), new PropertyMetadata());

    public static readonly DependencyProperty TargetDirectoryProperty = DependencyProperty.Register(
        "TargetDirectory", typeof(string), typeof(PassiveAuthLogonControl), new PropertyMetadata());

    public static readonly DependencyProperty ShowOtherLogonMethodButtonProperty = DependencyProperty.Register(
        "ShowOtherLogonMethodButton", typeof(bool), typeof(PassiveAuthLogonControl), new PropertyMetadata(true));

    public static readonly DependencyProperty ShowCancelButtonProperty = DependencyProperty.Register(
        "ShowCancelButton", typeof(bool), typeof(PassiveAuthLogonControl), new PropertyMetadata(true));

    public static readonly DependencyProperty CurrentProgressTextProperty = DependencyProperty.Register(
        "CurrentProgressText", typeof(string), typeof(PassiveAuthLogonControl), new PropertyMetadata(""));

    public static readonly DependencyProperty ConnectingToTextProperty = DependencyProperty.Register(
        "ConnectingToText", typeof(string), typeof(PassiveAuthLogonControl), new PropertyMetadata(""));

    public static readonly DependencyProperty ShowTargetAuthorityProperty = DependencyProperty.Register(
        "ShowTargetAuthority", typeof(bool), typeof(PassiveAuthLogonControl), new PropertyMetadata(true));

    public static readonly DependencyProperty CurrentTestSSOAuthStepProperty = DependencyProperty.Register(
        "CurrentTestSSOAuthStep", typeof(TestSSOAuthStep), typeof(PassiveAuthLogonControl), new PropertyMetadata(TestSSOAuthStep.SeamlessAuthentication));

    #endregion

    // a litte protection against flooding the synchronous queue doing updates on the URL while the
    // logon browser tries to load with bad connectivity / certificates etc.
    public const int MaximumRequestFinishedSpamLimit = 1000;
    protected ChromeWebBrowser m_browser;
    protected Task m_authenticationTask;
    protected string m_directoryEndpoint;
    protected X509Certificate2 m_directoryCert;
    protected bool m_isMainLogonDlg;
    /// <summary>
    /// Set once a directory endpoint is known and never reset in this class, so every later wait on
    /// it completes at once.
    /// </summary>
    protected readonly AsyncManualResetEvent m_directoryChanged = new AsyncManualResetEvent(false);
    /// <summary>
    /// Set on every SetAuthenticationServerInfo call, including a null one, so a waiting attempt
    /// can go on and report the missing client as an error.
    /// </summary>
    protected readonly AsyncManualResetEvent m_domainChanged = new AsyncManualResetEvent(false);
    protected IWorkspace Workspace;
    protected IDirectoryService m_directoryService;
    protected readonly ILogger m_logger;
    /// <summary>
    /// Counts finished requests that did not lead to a username fill; compared against
    /// MaximumRequestFinishedSpamLimit in OnRequestFinished.
    /// </summary>
    private int m_requestFinishedAttempts;

    /// <summary>
    /// PerformCancellationAsync replaces this source, so code reads its Token at the moment it
    /// needs one instead of caching the source.
    /// </summary>
    protected CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();

    /// <summary>
    /// Already completed until SetDirectoryInfoAsync starts engine initialization;
    /// InitializeBrowser awaits it before creating a browser.
    /// </summary>
    protected Task m_browserEngineInitialization = Task.CompletedTask;

    /// <summary>
    /// Returns LogonResult.Unknown, which ComputePostAuthState maps to the Error state.
    /// </summary>
    public AuthSucceededDelegate AuthSucceededHandler { get; set; } = (a, _) => Task.FromResult(LogonResult.Unknown);

    public AuthFailedDelegate AuthFailedHandler { get; set; } = (_, _) => Task.CompletedTask;

    public State CurrentState
    {
        get => (State)GetValue(CurrentStateProperty);
        set => SetValue(CurrentStateProperty, value);
    }

    public string DirectoryHostName
    {
        get => (string)GetValue(DirectoryHostNameProperty);
        private set => SetValue(DirectoryHostNameProperty, value);
    }

    /// <summary>
    /// Falls back to 5500 when the endpoint carries no port.
    /// </summary>
    protected int DirectoryPort { get; set; }

    protected int DirectoryHttpsPort { get; set; }

    public string TargetDirectory
    {
        get => (string)GetValue(TargetDirectoryProperty);
        protected set => SetValue(TargetDirectoryProperty, value);
    }

    public string ConnectingToText
    {
        get => (string)GetValue(ConnectingToTextProperty);
        protected set => SetValue(ConnectingToTextProperty, value);
    }

    public string CurrentProgressText
    {
        get => (string)GetValue(CurrentProgressTextProperty);
        protected set => SetValue(CurrentProgressTextProperty, value);
    }

    public ILoginEnvironment PassiveAuthClient { get; protected set; }

    public string ErrorMessage
    {
        get => (string)GetValue(ErrorMessageProperty);
        set => SetValue(ErrorMessageProperty, value);
    }

    public bool ShowOtherLogonMethodButton
    {
        get => (bool)GetValue(ShowOtherLogonMethodButtonProperty);
        set => SetValue(ShowOtherLogonMethodButtonProperty, value);
    }

    public bool ShowCancelButton
    {
        get => (bool)GetValue(ShowCancelButtonProperty);
        set => SetValue(ShowCancelButtonProperty, value);
    }

    public TestSSOAuthStep CurrentTestSSOAuthStep
    {
        get => (TestSSOAuthStep)GetValue(CurrentTestSSOAuthStepProperty);
        set => SetValue(CurrentTestSSOAuthStepProperty, value);
    }

    public bool ShowTargetAuthority
    {
        get => (bool)GetValue(ShowTargetAuthorityProperty);
        set => SetValue(ShowTargetAuthorityProperty, value);
    }

    /// <summary>
    /// When not blank, OnRequestFinished writes it into the sign-in page's username field.
    /// </summary>
    public string DefaultUsername { get; set; }
    public event EventHandler<EventArgs> Canceled;

    public PassiveAuthLogonControl()
    {
        InitializeComponent();
        m_logger = GlobalLogManager.CreateInstanceLogger(this);
    }

    /// <summary>
    /// Browser handlers are detached before the browser is disposed so that its later events do not
    /// reach this control.
    /// </summary>
    public virtual void Dispose()
    {
        PassiveAuthClient?.Dispose();
        m_logger.Dispose();
        m_cancellationTokenSource?.Dispose();
        if (m_browser != null)
        {
            m_browser.RequestStarted       -= OnRequestStarted;
            m_browser.UntrustedCertificate -= OnUntrustedCertificate;
            m_browser.RequestFinished      -= OnRequestFinished;

            m_browser.Dispose();
        }

        GC.SuppressFinalize(this);
    }

    private async void OnButtonBackClick(object sender, RoutedEventArgs e)
    {
        // Okay, the user can click on the Back button because they wish to cancel authentication.
        // Or  they pressed Enter and the default button is the back button 
        await PerformCancellationAsync();
    }

    protected virtual void OnTestLoginResultClick(object sender, RoutedEventArgs e)
    {
    }

    protected virtual void OnSeeDetailedLog(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Showing the control starts an attempt, which does nothing while an earlier task is still
    /// tracked; hiding cancels the attempt and clears that task.
    /// </summary>
    protected virtual async void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (IsVisible)
        {
            PerformPassiveAuthentication();
        }
        else
        {
            await PerformCancellationAsync();
        }
    }

    /// <summary>
    /// The browser raises this for pages loaded before sign-in too, so the state moves to Browser
    /// only when the loaded URI text matches the login environment's text, compared without regard
    /// to case.
    /// </summary>
    private async void OnPageLoaded(object sender, EventArgs<Uri> e)
    {
        await TaskEx.SwitchToThread(Dispatcher);

        //we get this before we even login so make sure its the one we want before showing it the user
        if (String.Equals(e.Data?.ToString(), PassiveAuthClient?.ToString(), StringComparison.OrdinalIgnoreCase))
        {
            CurrentState = State.Browser;
        }
    }

    /// <summary>
    /// Cancels through the directory service rather than the token source, so the control's token
    /// stays live; if this surfaces as a cancellation exception, the attempt loop starts again
    /// while the control is visible.
    /// </summary>
    private void OnRetrySignInClick(object sender, RoutedEventArgs e)
    {
        m_directoryService.CancelLogOn();
    }

    /// <summary>
    /// Must run before an attempt starts, because PerformPassiveAuthenticationImpl throws when no
    /// directory service is set.
    /// </summary>
    public void Initialize(IWorkspace workspace, bool isMainLogonDialog)
    {
        Workspace = workspace;
        m_directoryService = Workspace.Services.Get<IDirectoryService>();
        CurrentProgressText = PassiveAuthClient?.ToString() ?? string.Empty;
        m_isMainLogonDlg = isMainLogonDialog;
    }

    public Task SetDirectoryInfoAsync(DirectoryCapabilities caps)
    {
        // Reads caps.DirectoryCertificate.Certificate directly, so caps must carry a directory
        // certificate.
        return SetDirectoryInfoAsync(caps.DirectoryEndpoint, caps.DirectoryCertificate.Certificate, caps.SupportsImplicitAuthentication, caps.Status);
    }

    /// <summary>
    /// Normalizes the endpoint with 5500 as the default port and then splits it into host and port
    /// for the login environment. Starting the browser engine and cancelling any running attempt
    /// also happen here.
    /// </summary>
    public async Task SetDirectoryInfoAsync(string directoryEndpoint,
                                            X509Certificate2 directoryCert,
                                            bool supportsPassive,
                                            DirectoryConnectionStatus status = DirectoryConnectionStatus.Unknown,
                                            int directoryHttpsPort = 443)
    {
        //right now the directory only supports IPV4 on the gateway, so for now we can't support IPV6 until they support it
        m_directoryEndpoint = GlobalDefinitions.NormalizeDirectoryEndpoint(directoryEndpoint, 5500, true);
        m_directoryCert = directoryCert;
        DirectoryHttpsPort = directoryHttpsPort;

        if (m_directoryEndpoint != null)
        {
            // An endpoint split with no port yields 0, which is replaced by 5500; for example
            // "host" becomes DirectoryHostName "host" and DirectoryPort 5500.
            EndPointHelper.SplitAddress(m_directoryEndpoint, out var host, out var port);
            if (port == 0)
            {
                port = 5500;
            }

            // Localized "connecting to" text, formatted with the host only.
            ConnectingToText = string.Format(TLanguage.GetString(14444), host);
            DirectoryHostName = host;
            DirectoryPort = port;
            m_directoryChanged.Set();
        }

        // The engine is started only once, with incognito settings, and only when the directory
        // supports passive sign-in; otherwise the earlier task is kept.
        if (supportsPassive && !WebBrowserEngine.IsInitialized)
        {
            m_browserEngineInitialization = WebBrowserEngine.InitializeAsync(WebBrowserEngineSettings.GetIncognitoModeSettings(Product.LocalApplicationData));
        }

        // Any status other than Validating cancels the running attempt and resets the state to
        // Unknown; while validating, the current attempt keeps running.
        if (status != DirectoryConnectionStatus.Validating)
        {
            await PerformCancellationAsync();
        }
    }

    /// <summary>
    /// Disposes the previous login environment before replacing it. A non-null argument reads
    /// m_directoryService, so Initialize has to come first.
    /// </summary>
    public virtual void SetAuthenticationServerInfo(PassiveAuthInfo uri)
    {
        PassiveAuthClient?.Dispose();
        if (uri is null)
        {
            PassiveAuthClient = null;
        }
        else
        {
            PassiveAuthClient = PassiveAuthEnvironmentFactory.CreateEnvironment(uri, InteractiveLoginType.PassiveAuth);
            PassiveAuthClient.SetApplicationType(m_directoryService.Proxy.ApplicationType);
        }

        m_domainChanged.Set();
    }

    /// <summary>
    /// Creates the browser once and reuses it for later attempts; a second call only moves focus to
    /// it.
    /// </summary>
    protected virtual async Task InitializeBrowser()
    {
        if (m_browser is not null)
        {
            //already initialized, just focus on the browser
            m_browser.Focus();
            return;
        }

        //wait for the engine to be deemed ready
        await m_browserEngineInitialization;

        var chromeBrowser = new ChromeWebBrowser
        {
            DisableContextMenu = true //we don't want to be able to view the source or inspect the element nor print or save
        };

        // A new browser starts with a fresh count of finished requests.
        m_requestFinishedAttempts = 0;
        chromeBrowser.Focusable = true;
        m_browserContentControl.Content = chromeBrowser;
        m_browser = chromeBrowser;

        m_browser.RequestStarted += OnRequestStarted;
        m_browser.UntrustedCertificate += OnUntrustedCertificate;
        m_browser.RequestFinished += OnRequestFinished;

        // The browser must finish initializing before the login environment is handed it.
        await m_browser.WaitForInitializationAsync();

        //give the logon control the focus
        m_browser.Focus();
    }

    /// <summary>
    /// Raised for every resource the page loads (scripts, styles, images), not only for the page
    /// itself, which is why the counter and the fill-only-empty logic exist.
    /// </summary>
    protected virtual async void OnRequestFinished(object sender, RequestFinishedEventArgs args)
    {
        var page = args?.Request?.RequestUri?.ToString();
        if (page == null)
        {
            return;
        }

        // Once the count reaches the limit, events return here before any dispatcher work is
        // queued.
        if (m_requestFinishedAttempts >= MaximumRequestFinishedSpamLimit)
        {
            return;
        }

        // The remaining steps read and write WPF properties, so they must run on the dispatcher
        // thread.
        await TaskEx.SwitchToThread(Dispatcher);

        //if we are caught when the back button has focus or the caller button wants to cancel authentication
        if (BackButton.IsPressed || BackButton.IsFocused || BackButton.IsKeyboardFocused)
        {
            OnButtonBackClick(sender, null);
        }

        //some js pages fire the loading end (aka request finished) multiple times (for example some jquery plugin that downloads more of the page to avoid having large pages)
        //if we enter the username again, it would overwrite the user input which might have changed since last time causing us to input their original email in the textbox last time... ugly
        //(this is not a problem with MVC/webform pages which only fire it once)
        await DispatcherExtensions.SafeInvokeAsync(Dispatcher, async () =>
        {
            //the browser might be going to the wrong spot since we first command it to go into the login page
            //but this event is sent out with other urls (styles, script, images, etc)
            Keyboard.Focus(m_browser);
            UpdateProgressText(null);

            // Requests that are not OK, or arrive with no default username, count toward the limit
            // and change nothing on the page.
            if(string.IsNullOrWhiteSpace(DefaultUsername) || args.ResponseStatus != HttpStatusCode.OK)
            {
                m_requestFinishedAttempts++;
                return;
            }

            //reset the request count since we had an actual page load
            m_requestFinishedAttempts = 0;

            // With no configured selector the page is not touched, so the username is never
            // filled.
            if (string.IsNullOrWhiteSpace(PassiveAuthLogonControlConfigSection.InitialValues.UsernameQuerySelector))
            {
                return;
            }

            // Both values are JavaScript-string-encoded before being placed inside single-quoted
            // strings in the script.
            var encodedUserName = HttpUtility.JavaScriptStringEncode(DefaultUsername);
            var encodedUsernameSelector = HttpUtility.JavaScriptStringEncode(PassiveAuthLogonControlConfigSection.InitialValues.UsernameQuerySelector);

            // After 500 ms the script puts the username into the first email input if that input
            // is empty; when there is no email input or it already has text, every element
            // matching the configured selector gets the username. An already-filled email field is
            // therefore kept and not overwritten.
            string script = $"setTimeout(function() {{    \n" +
                $"                    let emailInput = document.querySelector('input[type=\\'email\\']');    \n" +
                $"                    if (emailInput && emailInput.value == '') {{        \n" +
                $"                        emailInput.value = '{encodedUserName}';    \n" +
                $"                    }}   \n" +
                $"                    else {{        \n" +
                $"                    let inputsFromIds = document.querySelectorAll('{encodedUsernameSelector}');        \n" +
                $"                    inputsFromIds.forEach(x => x.value = '{encodedUserName}');    }}}}, 500);";

            // The script runs inside the dispatcher callback, so focus is given back to the
            // browser only after it has been executed.
            await m_browser.ExecuteScriptAsync(script);

            Keyboard.Focus(m_browser);
        });
    }

    /// <summary>
    /// Shows each requested URL as progress text; null URIs are dropped before the thread switch.
    /// </summary>
    protected virtual async void OnRequestStarted(object sender, RequestEventArgs args)
    {
        var uri = args?.Request?.RequestUri?.ToString();
        if (uri == null)
        {
            return; //i don't know why there is a request with a null request uri value but that's clearly bad and can cause nulls in urls below
        }

        await TaskEx.SwitchToThread(Dispatcher);
        UpdateProgressText(uri);
    }

    /// <summary>
    /// Shows the certificate's host in the error, or localized text 708 when the URL is missing or
    /// not absolute.
    /// </summary>
    protected void OnUntrustedCertificate(object sender, UntrustedCertificateEventArgs args)
    {
        var url = TLanguage.GetString(708);

        if (!string.IsNullOrWhiteSpace(args.Url) && Uri.TryCreate(args.Url, UriKind.Absolute, out var uri))
        {
            url = uri.Host;
        }

        TransitionToError(string.Format(TLanguage.GetString(14468), url));
    }

    /// <summary>
    /// A URL is shown only when the ShowDownloadedUrls setting is on; a null URI or a disabled
    /// setting clears the text.
    /// </summary>
    protected void UpdateProgressText(string uri)
    {
        if (uri != null && PassiveAuthLogonControlConfigSection.InitialValues.ShowDownloadedUrls)
        {
            CurrentProgressText = string.Format(TLanguage.GetString(7529), uri);
        }
        else
        {
            CurrentProgressText = "";
        }
    }

    /// <summary>
    /// Posted to the dispatcher so it can be called from any thread. The first error wins: later
    /// calls are ignored until the state leaves Error.
    /// </summary>
    protected void TransitionToError(string err)
    {
        Dispatcher.BeginInvoke(new Action(() =>
        {
            if (CurrentState == State.Error)
            {
                return;
            }

            ErrorMessage = err;
            TargetDirectory = "";
            CurrentState = State.Error;
            m_logger.Error?.Trace(err);
            UpdateProgressText(null);
        }));
    }

    /// <summary>
    /// The old source is cancelled before it is disposed so that its registrations run, such as the
    /// directory CancelLogOn and the wait flag. A new source then serves the next attempt. Awaiting
    /// the tracked task is the only place it is cleared, so a new attempt can start only after a
    /// cancellation. Exceptions from the task are logged here instead of propagating.
    /// </summary>
    protected async Task PerformCancellationAsync()
    {
        try
        {
            //cancel any passive authentication that might be running
            m_cancellationTokenSource.Cancel();
            var token = m_cancellationTokenSource;
            m_cancellationTokenSource = new CancellationTokenSource();
            token.Dispose();

            Canceled?.Invoke(this, EventArgs.Empty);
            CurrentState = State.Unknown;

            var auth = m_authenticationTask;
            if (auth != null)
            {
                await auth;

                m_authenticationTask = null;
            }
        }
        catch (Exception e)
        {
            m_logger.Error?.Trace("Unknown exception when performing cancellation", e);
            m_authenticationTask = null;
        }
    }

    /// <summary>
    /// A task that is still tracked blocks a new attempt, so two attempts never share the browser.
    /// </summary>
    protected virtual void PerformPassiveAuthentication()
    {
        // if there is already a running authentication task, that means we simply cancelled the task. We can't 
        // start a new task until the first one is done. We will ends up with two tasks trying to use the browser at the sametime
        if (m_authenticationTask != null)
        {
            return;
        }

        m_authenticationTask = PerformPassiveAuthenticationImpl();
    }

    /// <summary>
    /// First waits until both the directory and the authentication server have been supplied. The
    /// registration flag lets a cancelled wait return before any browser is built.
    /// </summary>
    private async Task PerformPassiveAuthenticationImpl()
    {
        if (m_directoryService is null)
        {
            throw new InvalidOperationException("The control should be initialized");
        }

        bool isCanceled = false;
        using (m_cancellationTokenSource.Token.Register(() => isCanceled = true))
        {
            await Task.WhenAll(m_directoryChanged.WaitAsync(m_cancellationTokenSource.Token), m_domainChanged.WaitAsync(m_cancellationTokenSource.Token));
            if (isCanceled)
            {
                return;
            }
        }

        var logonResult = LogonResult.Unknown;
        // Repeats only while the result is Cancelled and the control is still visible, which
        // covers a retry after CancelLogOn.
        do
        {
            CurrentState = State.Loading;
            await InitializeBrowser();
            // A blank page and cleared cookies keep one attempt's session from carrying into the
            // next.
            m_browser.DisplayEmptyPage();
            m_browser.Cookies.Clear();

            // While this attempt runs, cancelling the token also cancels the logon on the
            // directory service.
            using (m_cancellationTokenSource.Token.Register(service => ((IDirectoryService)service).CancelLogOn(), m_directoryService))
            {
                try
                {
                    // A missing login environment becomes an error shown with text 196, and the
                    // loop ends.
                    if (PassiveAuthClient is null)
                    {
                        TransitionToError(TLanguage.GetString(196));
                        break;
                    }

                    PassiveAuthClient.Browser = m_browser;
                    PassiveAuthClient.ConfigureForDirectory(DirectoryHostName, DirectoryPort, DirectoryHttpsPort, m_directoryCert);
                    var signInResult = await PassiveAuthClient.AuthenticateAsync(m_cancellationTokenSource.Token);
                    // Any result other than Success is logged with its caught exception and passed
                    // to the failure handler; the loop then ends.
                    if (signInResult.Result != AuthResult.Success)
                    {
                        m_logger.Error?.Trace($"Unable to correctly authenticate using web authentication. Result: {signInResult.Result}", signInResult.CaughtException);
                        OnPassiveAuthError(signInResult, m_cancellationTokenSource.Token);
                        break;
                    }

                    CurrentState = State.Connection;
                    // The state stays Connection while the caller completes the directory logon
                    // with the sign-in result.
                    logonResult = await AuthSucceededHandler.Invoke(signInResult, m_cancellationTokenSource.Token);
                    ComputePostAuthState(logonResult);

                    // Only the main logon dialog records in the Login options whether passive
                    // authentication worked.
                    if (m_isMainLogonDlg)
                    {
                        var loginOptions = Workspace.Options["Login"];
                        if (loginOptions != null)
                        {
                            loginOptions["SupportsPassiveAuthentication"] = logonResult == LogonResult.Success;
                        }
                    }

                    // Set for every result, Success included, to the localized text of the logon
                    // result.
                    ErrorMessage = logonResult.GetLocalizedString();
                    TargetDirectory = "";
                }
                catch (Exception ex) when (ex is OperationCanceledException || ex is AggregateException aggregate && aggregate.InnerExceptions.Any(inner => inner is OperationCanceledException))
                {
                    logonResult = LogonResult.Cancelled;
                }
                catch (Exception ex)
                {
                    m_logger.Error?.Trace(ex, $"Unexpected exception when performing web authentication for directory {DirectoryHostName} {PassiveAuthClient}");
                    throw;
                }
            }
        } while (logonResult == LogonResult.Cancelled && IsVisible);
    }

    //allows derived classes to provide more post auth state (like pressing forward)
    protected virtual void ComputePostAuthState(LogonResult logonResult)
    {
        // Success and Cancelled both return the control to Unknown; every other result shows
        // Error.
        switch (logonResult)
        {
            case LogonResult.Success:
            case LogonResult.Cancelled:
                CurrentState = State.Unknown;
                break;

            default:
                CurrentState = State.Error;
                break;
        }
    }

    /// <summary>
    /// Shows the generic error text 196 and clears the target directory before notifying the
    /// caller.
    /// </summary>
    protected void OnPassiveAuthError(PassiveAuthSignInResult result, CancellationToken ct)
    {
        ErrorMessage = TLanguage.GetString(196);
        TargetDirectory = "";
        CurrentState = State.Error;

        // The handler's task is started but not awaited, so this method returns before the handler
        // finishes.
        AuthFailedHandler?.Invoke(result, ct);
    }
}
