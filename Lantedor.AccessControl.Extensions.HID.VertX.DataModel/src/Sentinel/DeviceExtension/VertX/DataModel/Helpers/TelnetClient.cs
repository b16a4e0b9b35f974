using System.Net;
using System.Net.Sockets;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Telnet client used to talk with VertX units
    /// </summary>
    public sealed class TelnetClient : AbstractCommClient, ICommunicationClient
    {
        #region Events
        /// <summary>
        /// Event raised when a connection has an error.
        /// </summary>
        public event VoidDelegate<bool> ConnectionError;

        /// <summary>
        /// An event signalling that we lost our connection to the unit.
        /// </summary>
        public event VoidDelegate ConnectionLost;
        #endregion

        #region Public Contructors/Destructors
        /// <summary>
        /// Constructor of <see cref="TelnetClient"/>
        /// </summary>
        public TelnetClient()
        {
            // The state machine is given this client so it can raise its connection events.
            m_stateMachine = new TelnetStateMachine(this);
            m_stateMachine.Trace += OnTrace;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Whether the <see cref="TelnetClient"/> is connected.
        /// </summary>
        public bool IsConnected { get { return m_stateMachine != null && m_stateMachine.IsConnected; } }

        /// <summary>
        /// The local endpoint also know as the server is the endpoint where the unit connected to.
        /// </summary>
        public IPEndPoint LocalEndPoint
        {
            get { return m_stateMachine != null ? m_stateMachine.LocalEndPoint : new IPEndPoint(IPAddress.None,0); }
        }
        #endregion

        //------------------------------------------
        #region Public Methods
        /// <summary>
        /// Reboot the unit that we are talking with.
        /// </summary>
        /// <returns></returns>
        public bool RebootUnit()
        {
            // A reconnect is tried first, but its result is ignored and the command is sent either
            // way.
            if (!IsConnected)
                Reconnect();
            
            TelnetCommandReboot command = new TelnetCommandReboot();

            OnTrace("TelnetClient sending the reboot command.");
            SendCommand(command);

            return command.WaitForResponse(VertXConfiguration.Config.RebootUnitSleep);
        }

        /// <summary>
        /// Reconnect to the known endpoint that we are communicating with.
        /// </summary>
        /// <returns>The <see cref="ConnectResult"/> of the connection.</returns>
        public ConnectResult Reconnect()
        {
            if (IsConnected)
                Disconnect();

            // This reuses the last stored endpoint and credentials; if none were ever set, they
            // are null.
            return UpdateConnectionInfo(m_ipEndPoint, m_username, m_password);
        }

        /// <summary>
        /// Update the connection info, in most scenario this is used to update the end point we are communicating with.
        /// </summary>
        /// <param name="ipEndPoint"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public ConnectResult UpdateConnectionInfo(IPEndPoint ipEndPoint, string username, string password)
        {
            if (m_fDisposed)
            {
                OnTrace("TelnetClient object is disposed");
                return ConnectResult.Failed;
            }

            m_ipEndPoint = ipEndPoint;
            m_username = username;
            m_password = password;

            this.RemoteEndPoint = ipEndPoint;

            // The stored endpoint is updated before connecting, so a later Reconnect targets it
            // even if this connect fails.
            return m_stateMachine.Connect(ipEndPoint, username, password);
        }

        /// <summary>
        /// Send a command on the existing telenet channel that we have with the unit.
        /// </summary>
        /// <param name="command"></param>
        public override void SendCommand(TelnetCommand command)
        {
            // After Dispose the state machine is null, so this throws NullReferenceException.
            m_stateMachine.Send(command);
        }

        /// <summary>
        /// Get the open connection between the unit and the peripheral.
        /// </summary>
        public void TraceExistingConnections()
        {
            // This uses the protected send, which waits only for the send-command sleep time.
            SendCommand("netstat -na | grep 4050");
        }

        /// <summary>
        /// try to disconnect from socket.
        /// </summary>
        public void Disconnect()
        {
            m_stateMachine.Disconnect();
        }

        /// <summary>
        /// Creates the event and sends it to the subscribers.
        /// </summary>
        /// <param name="fWasExpected"></param>
        internal void OnConnectionError(bool fWasExpected)
        {
            ConnectionError?.Invoke(fWasExpected);
        }

        /// <summary>
        /// Creates the event and sends it to our subscribers.
        /// </summary>
        public void OnConnectionLost()
        {
            ConnectionLost?.Invoke();
        }

        /// <summary>
        /// Clean up all the resources we are using.
        /// </summary>
        public override void Dispose(bool fWasExpected)
        {
            if(!m_fDisposed)
            {
                m_fDisposed = true;

                // The flag is set first so a second call is a no-op even if teardown throws.
                base.Dispose(fWasExpected);

                try
                {
                    if (m_stateMachine != null)
                    {
                        m_stateMachine.Trace -= OnTrace;
                        m_stateMachine.Dispose();
                        m_stateMachine = null;
                    }
                }
                catch
                {
                    // A failed teardown is reported as a connection error with the caller's flag;
                    // the base events are already cleared by then.
                    OnConnectionError(fWasExpected);
                }
            }
        }
        #endregion
        
        #region Private Fields
        private bool m_fDisposed;
        private TelnetStateMachine m_stateMachine;
        private IPEndPoint m_ipEndPoint;
        private string m_username;
        private string m_password;
        #endregion
    }
}
