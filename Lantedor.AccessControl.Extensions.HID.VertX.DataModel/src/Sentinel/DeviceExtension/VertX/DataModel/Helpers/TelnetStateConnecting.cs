using System;
using System.Net;
using System.Net.Sockets;

using Lantedor;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class handles the connecting state of the telnet command.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetState" />
    internal class TelnetStateConnecting : TelnetState
    {
        #region Member Variables
        private IPEndPoint m_ipEndPoint;
        private string m_username;
        private string m_password;
        private VoidDelegate<ConnectResult> m_completionCallback;
        private Socket m_socket;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetStateConnecting"/> class. 
        /// </summary>
        /// <param name="ipEndPoint">Network coordinates of the VertxEdge.</param>
        /// <param name="username">The account to authenticate with.</param>
        /// <param name="password">The password to provide to the <paramref name="username" />.</param>
        /// <param name="completionCallback">Called when the connection process is complete.</param>
        public TelnetStateConnecting(TelnetStateMachine owner, IPEndPoint ipEndPoint, string username, string password, VoidDelegate<ConnectResult> completionCallback)
            : base(owner, "Connecting")
        {
            m_ipEndPoint = ipEndPoint;
            m_username = username;
            m_password = password;
            m_completionCallback = completionCallback;
        }
        #endregion

        #region Overrides of TelnetState

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:Lantedor.Sentinel.DeviceExtension.VertX.Driver.Helpers.TelnetState" />
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_socket != null)
                {
                    try { m_socket.Shutdown(SocketShutdown.Both); }
                    catch { }

                    m_socket.Close();
                    m_socket = null;
                }

                m_completionCallback = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when entering the state.
        /// </summary>
        public override void EnterState()
        {
            base.EnterState();

            try
            {
                Trace(string.Format("Begin connect to {0}", m_ipEndPoint.ToString()));

                // Only IPv4 is used, so an IPv6 endpoint fails here and leads to
                // FireConnectionFailed.
                m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_socket.BeginConnect(m_ipEndPoint, this.OnConnected, null);
            }
            catch
            {
                FireConnectionFailed();
            }
        }

        /// <summary>
        /// Proceeds to the disconnection of the connection.
        /// </summary>
        public override void Disconnect()
        {
            FireConnectionFailed();
        }
        #endregion

        #region Member Methods
        private void OnConnected(IAsyncResult ar)
        {
            try
            {
                Socket socket = m_socket;

                // A null socket means the attempt was already abandoned through Disconnect, so the
                // late completion is ignored.
                if (socket != null)
                {
                    // The field is cleared before EndConnect, so if it throws,
                    // FireConnectionFailed passes a null socket on and this socket is not closed
                    // here.
                    m_socket = null;

                    socket.EndConnect(ar);

                    Trace("Connection established");

                    // The socket and the callback move on to the Connected state, so this state
                    // must not close or call them again.
                    m_owner.GotoStateConnected(socket, m_username, m_password, m_completionCallback);
                }
            }
            catch (SocketException ex)
            {
                Trace(string.Format("Socket error: {0}", ex.SocketErrorCode));
                FireConnectionFailed();
            }
            catch (Exception ex)
            {
                Trace(ex.Message);
                FireConnectionFailed();
            }
        }

        private void FireConnectionFailed()
        {
            Trace("Connection failed");

            // The callback is captured before the transition because changing state can dispose
            // this object, which nulls the field.
            VoidDelegate<ConnectResult> completionCallback = m_completionCallback;
            Socket socket = m_socket;

            m_socket = null;

            m_owner.GotoStateDisconnecting(socket);
            if (completionCallback != null)
            {
                completionCallback(ConnectResult.Failed);
            }
        }

        #endregion
    }
}
