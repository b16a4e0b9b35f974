/*
 * Runs shell commands on a unit over SSH through a single SshClient guarded by m_lock.
 * UpdateConnectionInfo stores the endpoint and credentials and connects. Reconnect later reuses
 * those stored values, so it depends on an earlier UpdateConnectionInfo. A successful connect also
 * records the local endpoint and reads the unit's MAC address. SendCommand and RebootUnit
 * reconnect on demand when no client is connected, and connection failures are raised through
 * ConnectionError with false.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers;

using Renci.SshNet;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.SSH
{
    public class SshClientWrapper : AbstractCommClient, ICommunicationClient
    {
        public event VoidDelegate ConnectionLost;

        public event VoidDelegate<bool> ConnectionError;

        /// <summary>
        /// Taken by Reconnect, RebootUnit and UpdateConnectionInfo; Monitor locks are reentrant, so
        /// RebootUnit can call Reconnect while already holding it.
        /// </summary>
        private readonly object m_lock = new object();

        private SshClient m_sshClient;

        private IPEndPoint m_localEndPoint;

        /// <summary>
        /// Gets the local IP end point of the SSH socket connection.
        /// </summary>
        /// <value>The local IP end point from the linux unit stand point.</value>
        public IPEndPoint LocalEndPoint { get { return m_localEndPoint; } }

        /// <summary>
        /// Last endpoint and credentials handed to LockedUpdateConnectionInfo; Reconnect reads them
        /// back to connect again with the same settings.
        /// </summary>
        private IPEndPoint m_ipEndPoint;
        private string m_username;
        private string m_password;
        private ILogger m_logger;

        /// <summary>
        /// True only when a client exists and reports itself connected; CloseShell nulls the
        /// client, so this turns false after Disconnect or a failed connect.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return m_sshClient != null && m_sshClient.IsConnected;
            }
        }

        public SshClientWrapper()
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        private bool m_isDisposed;

        /// <summary>
        /// Runs the base disposal first; the m_isDisposed flag makes a second call do nothing, and
        /// once set, Reconnect returns Disposed instead of connecting.
        /// </summary>
        public override void Dispose(bool disposed)
        {
            base.Dispose(disposed);

            if (disposed && !m_isDisposed)
            {
                m_isDisposed = true;
                // Dropping the subscribers means no handler is called while the client is torn
                // down below.
                ConnectionLost = null;
                ConnectionError = null;

                CloseShell();
                m_logger.Dispose();
                // The disposed logger is replaced with the null logger so any later trace call
                // still has something to write to.
                m_logger = GlobalLogManager.NullLogger;
            }
        }

        /// <summary>
        /// Returns false only when no connection can be made; once the reboot command has been
        /// handed to SendCommand it returns true whatever the unit does next.
        /// </summary>
        public bool RebootUnit()
        {
            lock (m_lock)
            {
                if (!IsConnected)
                {
                    if (Reconnect() != ConnectResult.Success)
                    {
                        m_logger.TraceDebug("SendCommand: Unable to connect to unit. Cannot send reboot.");
                        return false;
                    }
                }

                var reboot = new TelnetCommandReboot();

                m_logger.TraceDebug("SshClientWrapper sending the reboot command.");
                SendCommand(reboot);
            }

            // Returns true once the reboot command has been sent.
            return true;
        }

        /// <summary>
        /// Any live client is dropped first, so a call always builds a fresh connection from the
        /// stored endpoint and credentials.
        /// </summary>
        public ConnectResult Reconnect()
        {
            lock (m_lock)
            {
                if (m_isDisposed)
                {
                    return ConnectResult.Disposed;
                }

                if (IsConnected)
                {
                    Disconnect();
                }

                return LockedUpdateConnectionInfo(m_ipEndPoint, m_username, m_password);
            }
        }

        /// <summary>
        /// Caller must hold m_lock. The values are stored before connecting, so a later Reconnect
        /// retries them even when this attempt fails.
        /// </summary>
        private ConnectResult LockedUpdateConnectionInfo(IPEndPoint remoteEndPoint, string userName, string password)
        {
            m_ipEndPoint = remoteEndPoint;
            m_username = userName;
            m_password = password;
            CloseShell();

            int retries = 0;
            // With MAX_RETRIES at 1 the loop makes a single connection attempt.
            const int MAX_RETRIES = 1;

            while (retries < MAX_RETRIES)
            {
                m_logger.TraceDebug("UpdateConnectionInfo [Try #{0} from Thread {1}]: instantiating SshExec.", retries + 1, Thread.CurrentThread.ManagedThreadId);
                // Each attempt gets a new ConnectionInfo on port 22 with ASCII encoding and the
                // configured connection timeout.
                var connectionInfo = new ConnectionInfo(remoteEndPoint.Address.ToString(), 22, userName, new PasswordAuthenticationMethod(userName, password));
                connectionInfo.Timeout = DataModel.Device_Configuration.VertXConfiguration.Config.TelnetConnectionTimeout;
                connectionInfo.Encoding = System.Text.Encoding.ASCII;
                m_sshClient = new SshClient(connectionInfo);

                if (retries > 0)
                {
                    // Wait a second before retrying.
                    Thread.Sleep(TimeSpan.FromMilliseconds(1000));
                }

                try
                {
                    // Connect throws on failure and lands in the catch; on success the remote
                    // endpoint is published and the local endpoint and MAC address are gathered
                    // before Success is returned.
                    m_sshClient.Connect();
                    RemoteEndPoint = remoteEndPoint;
                    SetLocalEndpoint(remoteEndPoint);
                    GetMacAddress();
                    m_logger.TraceDebug("UpdateConnectionInfo [Try #{0} from Thread {1}]: successfully instanciated SshExec.", retries + 1, Thread.CurrentThread.ManagedThreadId);
                    return ConnectResult.Success;
                }
                catch (Exception e)
                {
                    // The failed client is closed and nulled so IsConnected stays false, and
                    // ConnectionError reports the failure as unexpected.
                    m_logger.TraceInformation(string.Format("Warning: UpdateConnectionInfo: {0}", e.Message));
                    CloseShell();
                    OnConnectionError(false);
                }
                retries++;
            }

            OnConnectionError(false);
            return ConnectResult.Failed;
        }

        public ConnectResult UpdateConnectionInfo(IPEndPoint remoteEndPoint, string userName, string password)
        {
            lock (m_lock)
            {
                // Whatever port the caller's endpoint carries is replaced with 22, the SSH port
                // used by the connection below.
                var endpoint = new IPEndPoint(remoteEndPoint.Address, 22);
                return LockedUpdateConnectionInfo(endpoint, userName, password);
            }
        }

        /// <summary>
        /// Takes no lock; it only closes and nulls the client.
        /// </summary>
        public void Disconnect()
        {
            CloseShell();
        }

        private void GetMacAddress()
        {
            if (!IsConnected)
            {
                if (Reconnect() != ConnectResult.Success)
                {
                    m_logger.TraceDebug("GetMacAddress: Unable to connect to unit. Cannot get MAC address.");
                    return;
                }
            }

            // The command runs on its own exec channel, and Execute returns the command's full
            // output as one string.
            var ifConfigCommand = m_sshClient.CreateCommand("/sbin/ifconfig");
            var allStuff = ifConfigCommand.Execute();

            // Because the dot does not match a newline, the eth0 name, HWaddr and six hex pairs
            // must share one line; pairs separated by ':' or '-' both match, so
            // "00-1A-2B-3C-4D-5E" yields "00:1A:2B:3C:4D:5E".
            var matching = Regex.Match(allStuff, @"eth0\s.*HWaddr.*([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})\s*");

            if (matching.Success)
            {
                var macAddr = string.Format("{0}:{1}:{2}:{3}:{4}:{5}",
                        matching.Groups[1].Value, matching.Groups[2].Value,
                        matching.Groups[3].Value, matching.Groups[4].Value,
                        matching.Groups[5].Value, matching.Groups[6].Value);
                OnTrace(String.Format("MAC address is {0}", macAddr));
                // When nothing matches, no address is reported and no error is raised.
                OnStateMachineMacAddressReceived(macAddr);
            }
        }

        /// <summary>
        /// Opens a throwaway TCP connection to the same endpoint so the operating system picks the
        /// local address and port that reach the unit, then keeps that endpoint; any failure leaves
        /// it null.
        /// </summary>
        private void SetLocalEndpoint(IPEndPoint remoteEndPoint)
        {
            try
            {
                var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Connect(remoteEndPoint);
                m_localEndPoint = socket.LocalEndPoint as IPEndPoint;
                socket.Disconnect(false);
                socket.Dispose();
            }
            catch (Exception)
            {
                m_logger.TraceDebug("SetLocalEndpoint: An exception has been caught...");
                m_localEndPoint = null;
            }
        }

        /// <summary>
        /// Appends CR LF to the text, sends it as ASCII, and throws if the socket reports fewer
        /// bytes sent than the buffer holds.
        /// </summary>
        protected void SendLine(Socket socket, string data)
        {
            var localBuff = Encoding.ASCII.GetBytes(string.Format("{0}\r\n", data));

            if (socket.Send(localBuff) != localBuff.Length)
            {
                throw new Exception("Error while sending data");
            }
        }

        /// <summary>
        /// Takes no lock itself; a missing connection triggers Reconnect, and if that fails the
        /// command is dropped with only a debug trace.
        /// </summary>
        public override void SendCommand(TelnetCommand command)
        {
            if (!IsConnected)
            {
                if (Reconnect() != ConnectResult.Success)
                {
                    m_logger.TraceDebug("SendCommand: Unable to connect to unit. Cannot send command.");
                    return;
                }
            }

            var commandResult = m_sshClient.CreateCommand(command.Command);
            var response = commandResult.Execute();
            string resultDigest;

            // The command parses the whole output in one pass, since exec channels return no
            // prompt to wait for, and any non-empty digest it produces is traced.
            command.ProcessReceivedDataNoPrompt(response, out resultDigest);

            if (!String.IsNullOrEmpty(resultDigest))
            {
                OnTrace(resultDigest);
            }
        }

        /// <summary>
        /// Disconnect and Dispose each sit in their own try, so a failing Disconnect still lets
        /// Dispose run and the field is always cleared.
        /// </summary>
        private void CloseShell()
        {
            if (m_sshClient != null)
            {
                try
                {
                    m_sshClient.Disconnect();
                }
                catch
                {
                }

                try
                {
                    m_sshClient.Dispose();
                }
                catch
                {
                }

                m_sshClient = null;
                m_logger.TraceDebug("CloseShell: nulling SshExec.");
            }
        }

        public void OnConnectionLost()
        {
            m_logger.TraceDebug("OnConnectionLost");
            if (this.ConnectionLost != null)
            {
                this.ConnectionLost();
            }
        }

        /// <summary>
        /// Connection paths pass false here, marking the failure as unexpected to subscribers.
        /// </summary>
        internal void OnConnectionError(bool fWasExpected)
        {
            m_logger.TraceDebug("OnConnectionError: was expected: {0}", fWasExpected);
            if (this.ConnectionError != null)
            {
                this.ConnectionError(fWasExpected);
            }
        }
    }
}
