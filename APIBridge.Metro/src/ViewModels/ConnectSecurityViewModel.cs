/*
 * Backs the connection screen for the Lantedor Security Center. It holds host, user and password
 * fields, loads and saves them through UsersFileService, and exposes connect, disconnect, test,
 * cancel and save commands. Property setters call On...Changed hooks, which refresh the commands'
 * CanExecute state and the derived IsNotConnected, HasStatusMessage and ConnectedInfo values.
 * Connecting goes through LantedorService with a CancellationTokenSource made for each attempt,
 * and CancelConnection signals that source. Testing probes TCP port 5500 and then pings the host
 * without using the service, and every outcome is reported through StatusMessage, StatusColor and
 * the shared LoggingService.
 */
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Lantedor.Sdk;
using System.Collections.Generic;
using APIBridge.Metro.Models;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    public class ConnectSecurityViewModel : ViewModelBase
    {
        private string _username = string.Empty;
        private string _password = string.Empty;
        private string _hostname = string.Empty;
        /// <summary>
        /// The initial text is non-blank, so HasStatusMessage is already true before any command
        /// runs.
        /// </summary>
        private string _statusMessage = "Ready to connect";
        private string _connectedInfo = string.Empty;
        private string _credentialsSourcePath = string.Empty;
        private Brush _statusColor = Brushes.Black;
        private LantedorService _lantedorService;
        private LoggingService _logger;
        private bool _isConnected;
        private bool _isConnecting;
        private bool _isTesting;
        private bool _useDemoLicense;
        private bool _useDemoCertificate;
        /// <summary>
        /// Non-null only while ConnectAsync is running. It is created at the start of the attempt
        /// and disposed and cleared in its finally block, so CancelConnection does nothing at any
        /// other time.
        /// </summary>
        private CancellationTokenSource _connectionCancellationTokenSource;
        private bool _canCancelConnection;

        /// <summary>
        /// The service is resolved on first use, not in the constructor, so App.LantedorService only
        /// has to be set by the time a command runs.
        /// </summary>
        private LantedorService LantedorService => _lantedorService ??= App.LantedorService;
        /// <summary>
        /// Caches the shared LoggingService instance on first access, in the same lazy way as
        /// LantedorService.
        /// </summary>
        private LoggingService Logger => _logger ??= LoggingService.Instance;

        public string Username
        {
            get => _username;
            set
            {
                // The change hook runs even when SetProperty finds the value unchanged, because
                // its result is not checked. The command refreshes therefore fire on every
                // assignment.
                SetProperty(ref _username, value);
                OnUsernameChanged(value);
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                OnPasswordChanged(value);
            }
        }

        public string Hostname
        {
            get => _hostname;
            set
            {
                SetProperty(ref _hostname, value);
                OnHostnameChanged(value);
            }
        }

        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                SetProperty(ref _isConnected, value);
                OnIsConnectedChanged(value);
            }
        }

        public bool IsConnecting
        {
            get => _isConnecting;
            set => SetProperty(ref _isConnecting, value);
        }

        public string StatusMessage
        {
            get => _statusMessage;
            set
            {
                SetProperty(ref _statusMessage, value);
                OnStatusMessageChanged(value);
            }
        }

        public string ConnectedInfo
        {
            get => _connectedInfo;
            set => SetProperty(ref _connectedInfo, value);
        }

        public bool IsTesting
        {
            get => _isTesting;
            set => SetProperty(ref _isTesting, value);
        }

        public bool UseDemoLicense
        {
            get => _useDemoLicense;
            set => SetProperty(ref _useDemoLicense, value);
        }

        public bool UseDemoCertificate
        {
            get => _useDemoCertificate;
            set => SetProperty(ref _useDemoCertificate, value);
        }

        /// <summary>Whether the Cancel Connection button should be shown</summary>
        public bool CanCancelConnection
        {
            get => _canCancelConnection;
            set => SetProperty(ref _canCancelConnection, value);
        }

        /// <summary>Whether the Demo License option should be shown</summary>
        public bool ShowDemoLicense
        {
            get
            {
                // Always false, so the demo-license option stays hidden and UseDemoLicense is
                // never set from this class.
                return false;
            }
        }

        public RelayCommand ConnectCommand { get; }
        public RelayCommand DisconnectCommand { get; }
        public RelayCommand TestConnectionCommand { get; }
        public RelayCommand CancelConnectionCommand { get; }
        public RelayCommand SaveCredentialsCommand { get; }

        public string CredentialsSourcePath
        {
            get => _credentialsSourcePath;
            set => SetProperty(ref _credentialsSourcePath, value);
        }

        public ConnectSecurityViewModel()
        {
            // Each async method is wrapped in a lambda, so the command fires the task without
            // awaiting it. Any exception must therefore be caught inside the method itself, which
            // each of these methods does with its own try/catch.
            ConnectCommand = new RelayCommand(async () => await ConnectAsync(), CanConnect);
            DisconnectCommand = new RelayCommand(async () => await DisconnectAsync(), CanDisconnect);
            TestConnectionCommand = new RelayCommand(async () => await TestConnectionAsync(), CanTestConnection);
            CancelConnectionCommand = new RelayCommand(CancelConnection, () => CanCancelConnection);
            SaveCredentialsCommand = new RelayCommand(SaveCredentials, CanSaveCredentials);
            // Runs after all commands are assigned, so the setters called during loading reach
            // real commands when they call NotifyCanExecuteChanged.
            LoadCredentialsFromFile();
        }

        private void LoadCredentialsFromFile()
        {
            try
            {
                UserCredentials creds = UsersFileService.Load(out string source);
                // An empty or null source means no saved file was found, and the loaded creds are
                // then ignored.
                if (!string.IsNullOrEmpty(source))
                {
                    Username = creds.Username;
                    Password = creds.Password;
                    Hostname = creds.Host;
                    UseDemoCertificate = creds.UseDemoCertificate;
                    CredentialsSourcePath = source;
                    Logger.Log(LogLevel.Info, $"Loaded saved credentials from {source}");
                }
                else
                {
                    // Shows where a later save will write, so the user knows where the file is
                    // expected.
                    CredentialsSourcePath = $"(none — save to {UsersFileService.PerUserPath})";
                }
            }
            catch (Exception ex)
            {
                // A failing load is only logged. The fields keep their empty defaults, and the
                // constructor still completes.
                Logger.Log(LogLevel.Warning, $"Could not load users.json: {ex.Message}");
            }
        }

        /// <summary>
        /// A password is not required to save, so a host and user pair can be stored with a blank
        /// password.
        /// </summary>
        private bool CanSaveCredentials() =>
            !string.IsNullOrWhiteSpace(Hostname) && !string.IsNullOrWhiteSpace(Username);

        private void SaveCredentials()
        {
            // Host and Username are trimmed before saving, but Password is kept exactly as typed,
            // because spaces may be part of it.
            var creds = new UserCredentials
            {
                Host = Hostname?.Trim() ?? string.Empty,
                Username = Username?.Trim() ?? string.Empty,
                Password = Password ?? string.Empty,
                UseDemoCertificate = UseDemoCertificate
            };
            string path = UsersFileService.Save(creds);
            // Save returns null on failure. On success the returned path becomes the shown source,
            // so later loads and saves show where the data lives.
            if (path != null)
            {
                CredentialsSourcePath = path;
                StatusMessage = $"Credentials saved to {path}";
                Logger.Log(LogLevel.Success, $"Saved credentials to {path}");
            }
            else
            {
                StatusMessage = "Failed to save credentials (see log).";
                Logger.Log(LogLevel.Error, $"Failed to write {UsersFileService.PerUserPath}");
            }
        }

        /// <summary>
        /// Derived values have no backing field. OnIsConnectedChanged and OnStatusMessageChanged
        /// raise their change notifications by hand.
        /// </summary>
        public bool IsNotConnected => !IsConnected;

        public bool HasStatusMessage => !string.IsNullOrWhiteSpace(StatusMessage);

        private void OnIsConnectedChanged(bool value)
        {
            // Connection state decides which of connect, disconnect and test are enabled, so all
            // three are re-evaluated here.
            OnPropertyChanged(nameof(IsNotConnected));
            ConnectCommand?.NotifyCanExecuteChanged();
            DisconnectCommand?.NotifyCanExecuteChanged();
            TestConnectionCommand?.NotifyCanExecuteChanged();
            
            if (value)
            {
                // Takes Hostname and Username at the moment IsConnected turns true. Editing either
                // field later does not change this text.
                ConnectedInfo = $"Connected to {Hostname} as {Username}";
            }
            else
            {
                ConnectedInfo = string.Empty;
            }
        }

        private void OnUsernameChanged(string value)
        {
            ConnectCommand?.NotifyCanExecuteChanged();
            SaveCredentialsCommand?.NotifyCanExecuteChanged();
        }

        private void OnPasswordChanged(string value)
        {
            ConnectCommand?.NotifyCanExecuteChanged();
        }

        private void OnHostnameChanged(string value)
        {
            ConnectCommand?.NotifyCanExecuteChanged();
            TestConnectionCommand?.NotifyCanExecuteChanged();
            SaveCredentialsCommand?.NotifyCanExecuteChanged();
        }

        private void OnStatusMessageChanged(string value)
        {
            OnPropertyChanged(nameof(HasStatusMessage));
        }

        /// <summary>
        /// Gets or sets the color of the status message.
        /// </summary>
        public Brush StatusColor
        {
            get => _statusColor;
            set => SetProperty(ref _statusColor, value);
        }

        /// <summary>
        /// Updates the status message and its color.
        /// </summary>
        /// <param name="message">The message to display.</param>
        /// <param name="isError">Indicates if the message is an error (default is false).</param>
        private void UpdateStatusMessage(string message, bool isError = false)
        {
            StatusMessage = message;
            // The checks are case-sensitive substrings. "Connected successfully..." gives green
            // and "Connecting to..." gives blue. "Disconnected" has a lowercase c, so it does not
            // match "Connected". "Testing connection..." and "Connection test successful..." match
            // neither word and stay black. An error always gives red, whatever the text says.
            StatusColor = isError ? Brushes.Red :
                          message.Contains("Connected") ? Brushes.Green :
                          message.Contains("Connecting") ? Brushes.Blue : Brushes.Black;
        }

        /// <summary>
        /// Connects to the Lantedor Security Center.
        /// </summary>
        /// <returns>Task representing the asynchronous operation.</returns>
        private async Task ConnectAsync()
        {
            try
            {
                IsConnecting = true;
                CanCancelConnection = true; // Allow cancellation while connecting
                // Made before the status update and the service call, so a cancel pressed as soon
                // as the button appears has a source to signal.
                _connectionCancellationTokenSource = new CancellationTokenSource();
                UpdateStatusMessage("Connecting to Lantedor Security Center...");
                
                // Log connection attempt details
                Logger.Log(LogLevel.Info, "Connection attempt started:");
                Logger.Log(LogLevel.Info, $"  Server: {Hostname}:5500");
                Logger.Log(LogLevel.Info, $"  Username: {Username}");
                Logger.Log(LogLevel.Info, $"  SDK Version: 5.9.3");
                Logger.Log(LogLevel.Info, $"  Timeout: 3 minutes");

                // The same token that CancelConnection signals is passed here. A cancelled attempt
                // comes back either as a failed result or as an exception, and both paths reach
                // the finally block.
                var result = await LantedorService.ConnectAsync(Username, Password, Hostname, UseDemoCertificate, _connectionCancellationTokenSource.Token);

                if (result.Success)
                {
                    IsConnected = true;
                    UpdateStatusMessage("Connected successfully to Lantedor Security Center");
                    Logger.Log(LogLevel.Success, "Successfully connected to Lantedor Security Center");
                    Logger.Log(LogLevel.Info, $"Connected as: {Username} to {Hostname}");
                    Logger.Log(LogLevel.Info, "Ready to retrieve camera and monitor data");
                }
                else
                {
                    UpdateStatusMessage($"Connection failed: {result.Message}", true);
                    Logger.Log(LogLevel.Error, $"Connection failed: {result.Message}");
                    
                    // Provide specific guidance based on error
                    if (result.Message.Contains("cancelled"))
                    {
                        Logger.Log(LogLevel.Info, "Connection cancelled by user");
                    }
                    else if (result.Message.Contains("timeout"))
                    {
                        Logger.Log(LogLevel.Warning, "Connection timed out after 3 minutes - server may be unreachable or very slow to respond");
                    }
                    else if (result.Message.Contains("certificate"))
                    {
                        Logger.Log(LogLevel.Warning, "Certificate issue detected - this is expected with SDK connections");
                    }
                    else if (result.Message.Contains("credentials"))
                    {
                        Logger.Log(LogLevel.Warning, "Check username and password");
                    }
                    else if (result.Message.Contains("network"))
                    {
                        Logger.Log(LogLevel.Warning, "Network issue - try using Test Connection first");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the service end up in the same red status as a failed result,
                // with the stack trace logged only at debug level.
                UpdateStatusMessage($"Error: {ex.Message}", true);
                Logger.Log(LogLevel.Error, $"Connection error: {ex.Message}");
                Logger.Log(LogLevel.Debug, $"Stack trace: {ex.StackTrace}");
            }
            finally
            {
                IsConnecting = false;
                CanCancelConnection = false;
                // Disposed and set to null together, so a later CancelConnection finds null and
                // skips Cancel instead of touching a disposed source.
                _connectionCancellationTokenSource?.Dispose();
                _connectionCancellationTokenSource = null;
                Logger.Log(LogLevel.Info, "Connection attempt completed");
            }
        }

        /// <summary>
        /// Cancels an ongoing connection attempt.
        /// </summary>
        private void CancelConnection()
        {
            try
            {
                Logger.Log(LogLevel.Info, "Cancelling connection attempt...");
                // Cancel only signals the token. ConnectAsync then reports the outcome and resets
                // the flags, and until then this status text stays in place.
                _connectionCancellationTokenSource?.Cancel();
                // Contains neither "Connected" nor "Connecting", so it is shown in black.
                UpdateStatusMessage("Cancelling connection...");
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Error, $"Error cancelling connection: {ex.Message}");
            }
        }

        /// <summary>
        /// Disconnects from the Lantedor Security Center.
        /// </summary>
        /// <returns>Task representing the asynchronous operation.</returns>
        private async Task DisconnectAsync()
        {
            try
            {
                Logger.Log(LogLevel.Info, "Disconnecting from Security Center...");
                
                // Unlike ConnectAsync, this sets StatusMessage directly and does not call
                // UpdateStatusMessage, so StatusColor keeps whatever colour the last message set.
                var result = await LantedorService.DisconnectAsync();

                if (result.Success)
                {
                    IsConnected = false;
                    // IsConnected is cleared only on success. On a failed disconnect the view
                    // still shows the connection as active, and Disconnect stays enabled.
                    StatusMessage = "Disconnected successfully";
                    Logger.Log(LogLevel.Info, "Disconnected successfully");
                }
                else
                {
                    StatusMessage = $"Disconnect failed: {result.Message}";
                    Logger.Log(LogLevel.Error, $"Disconnect failed: {result.Message}");
                }
            }
            catch (Exception ex)
            {
                StatusMessage = $"Error during disconnect: {ex.Message}";
                Logger.Log(LogLevel.Error, $"Disconnect error: {ex.Message}");
            }
        }

        /// <summary>
        /// Tests the connection to the Lantedor Security Center.
        /// </summary>
        /// <returns>Task representing the asynchronous operation.</returns>
        private async Task TestConnectionAsync()
        {
            try
            {
                IsTesting = true;
                UpdateStatusMessage("Testing connection...");
                Logger.Log(LogLevel.Info, $"Testing connection to {Hostname}:5500...");
                
                // Test TCP connection to the specific Lantedor port
                bool pingSuccess = false;
                bool tcpTestSuccess = false;
                
                // First test if we can reach the port
                try
                {
                    using var tcpClient = new TcpClient();
                    // Races the connect against a 5000 ms delay. If the delay finishes first, the
                    // attempt counts as failed and the using block disposes the client.
                    var connectTask = tcpClient.ConnectAsync(Hostname, 5500);
                    var timeoutTask = Task.Delay(5000);
                    
                    if (await Task.WhenAny(connectTask, timeoutTask) == connectTask)
                    {
                        // Reached only when the connect task finished first. A connect that throws
                        // is caught below, and a successful one leaves Connected set to true.
                        tcpTestSuccess = tcpClient.Connected;
                        Logger.Log(LogLevel.Info, $"TCP test to {Hostname}:5500 - {(tcpTestSuccess ? "Success" : "Failed")}");
                    }
                    else
                    {
                        Logger.Log(LogLevel.Warning, "TCP connection test timed out after 5 seconds");
                    }
                }
                catch (Exception tcpEx)
                {
                    Logger.Log(LogLevel.Warning, $"TCP test failed: {tcpEx.Message}");
                }

                // Also try ping test as additional info
                try
                {
                    using var ping = new Ping();
                    // Runs whatever the TCP result was, only to tell "host down" apart from "port
                    // closed". Exceptions such as an unresolvable host are logged, and pingSuccess
                    // stays false.
                    var reply = await ping.SendPingAsync(Hostname);
                    pingSuccess = reply.Status == IPStatus.Success;
                    Logger.Log(LogLevel.Info, $"Ping test to {Hostname} - Status: {reply.Status}, RTT: {reply.RoundtripTime}ms");
                }
                catch (Exception pingEx)
                {
                    Logger.Log(LogLevel.Warning, $"Ping test failed: {pingEx.Message}");
                }

                // Evaluate results
                if (tcpTestSuccess)
                {
                    // A TCP success wins even when the ping failed, because only the port matters
                    // for the service. A reply to ping without the port open is still shown as an
                    // error.
                    UpdateStatusMessage("Connection test successful - Lantedor server is reachable on port 5500");
                    Logger.Log(LogLevel.Success, "Connection test passed - Server is accepting connections on port 5500");
                }
                else if (pingSuccess)
                {
                    UpdateStatusMessage("Host is reachable but port 5500 may be blocked", true);
                    Logger.Log(LogLevel.Warning, "Host responds to ping but port 5500 is not accessible");
                }
                else
                {
                    UpdateStatusMessage("Connection test failed - server is not reachable", true);
                    Logger.Log(LogLevel.Error, "Connection test failed - unable to reach server");
                }
            }
            catch (Exception ex)
            {
                UpdateStatusMessage($"Test failed: {ex.Message}", true);
                Logger.Log(LogLevel.Error, $"Connection test error: {ex.Message}");
            }
            finally
            {
                IsTesting = false;
            }
        }

        private bool CanConnect()
        {
            // All three fields must be non-blank, and no connection, connect attempt or test may
            // be in progress.
            return !string.IsNullOrWhiteSpace(Username) && 
                   !string.IsNullOrWhiteSpace(Password) && 
                   !string.IsNullOrWhiteSpace(Hostname) && 
                   !IsConnected && 
                   !IsConnecting && 
                   !IsTesting;
        }

        private bool CanDisconnect()
        {
            // A connect attempt in progress blocks disconnect, even when IsConnected is already
            // true.
            return IsConnected && !IsConnecting;
        }

        private bool CanTestConnection()
        {
            // Needs only the host, because the test uses neither username nor password. It is
            // blocked while connected, while connecting and while another test runs.
            return !string.IsNullOrWhiteSpace(Hostname) && 
                   !IsConnected && 
                   !IsConnecting && 
                   !IsTesting;
        }
    }
}
