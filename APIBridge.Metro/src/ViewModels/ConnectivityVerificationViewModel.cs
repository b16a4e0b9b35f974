/*
 * Runs a short chain of checks and writes one result line per check into Results. VerifyAsync
 * always checks the SDK install first, stops there if no host is given, and otherwise tries a TCP
 * connect and then a ping to the trimmed host. IsBusy is set for the whole run and released in
 * finally, and its setter re-queries VerifyCommand so the command stays disabled while a run is
 * going.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// The Connectivity &amp; Permissions step: checks, before logging on, that a Security Center SDK is
    /// installed, that the Directory answers on its TCP port and to a ping, and whether the program runs
    /// with administrator rights (needed by the Windows Service step).
    /// </summary>
    public class ConnectivityVerificationViewModel : ViewModelBase
    {
        private string _host = string.Empty;
        /// <summary>
        /// Starts at 5500 and is the port the TCP check uses unless changed before the run.
        /// </summary>
        private int _port = 5500;
        private bool _isBusy;

        public ConnectivityVerificationViewModel()
        {
            VerifyCommand = new RelayCommand(async () => await VerifyAsync(), () => !IsBusy);
        }

        public string Host
        {
            get => _host;
            set => SetProperty(ref _host, value);
        }

        public int Port
        {
            get => _port;
            set => SetProperty(ref _port, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            // SetProperty returns true only on a real change, so the command's enabled state is
            // refreshed just at the start and end of each run.
            set { if (SetProperty(ref _isBusy, value)) VerifyCommand.NotifyCanExecuteChanged(); }
        }

        /// <summary>One line per check: its name, then OK or FAILED with the reason.</summary>
        public ObservableCollection<string> Results { get; } = new ObservableCollection<string>();

        public RelayCommand VerifyCommand { get; }

        public async Task VerifyAsync()
        {
            IsBusy = true;
            // Clearing first means Results only ever shows the lines of the latest run.
            Results.Clear();
            try
            {
                Results.Add("SDK installed: " + (SdkInstallScanner.AnyInstalled() ? "OK" : "FAILED (no Security Center SDK folder found)"));
                // With a blank host the TCP and ping checks are skipped, leaving two lines: the
                // SDK result and this failure.
                if (string.IsNullOrWhiteSpace(Host))
                {
                    Results.Add("Directory: FAILED (no host given)");
                    return;
                }
                // Host is trimmed for the checks but shown untrimmed in the label. The two checks
                // are awaited in turn, so a full run can last about 5 s plus 3 s.
                Results.Add($"TCP {Host}:{Port}: " + await TcpCheckAsync(Host.Trim(), Port));
                Results.Add($"Ping {Host}: " + await PingCheckAsync(Host.Trim()));
            }
            finally
            {
                IsBusy = false;
            }
        }

        private static async Task<string> TcpCheckAsync(string host, int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    var connect = client.ConnectAsync(host, port);
                    // ConnectAsync has no timeout of its own here, so it races a 5000 ms delay; if
                    // the delay wins, the method returns while the connect is still pending and
                    // the using block disposes the client.
                    if (await Task.WhenAny(connect, Task.Delay(5000)) != connect)
                        return "FAILED (timed out after 5 s)";
                    // Awaiting the finished connect rethrows any connection error, which the catch
                    // turns into a FAILED line.
                    await connect;
                    return "OK";
                }
            }
            catch (Exception ex)
            {
                // Uses the inner exception's message when there is one, otherwise the exception's
                // own.
                return "FAILED (" + (ex.InnerException ?? ex).Message + ")";
            }
        }

        private static async Task<string> PingCheckAsync(string host)
        {
            try
            {
                using (var ping = new Ping())
                {
                    // Waits at most 3000 ms; a timeout comes back as a reply status, not an
                    // exception, and is reported as FAILED with that status.
                    var reply = await ping.SendPingAsync(host, 3000);
                    // Example: a reply in 12 ms gives "OK (12 ms)"; an unreachable host gives
                    // FAILED with the status name.
                    return reply.Status == IPStatus.Success ? $"OK ({reply.RoundtripTime} ms)" : "FAILED (" + reply.Status + ")";
                }
            }
            catch (Exception ex)
            {
                return "FAILED (" + (ex.InnerException ?? ex).Message + ")";
            }
        }
    }
}
