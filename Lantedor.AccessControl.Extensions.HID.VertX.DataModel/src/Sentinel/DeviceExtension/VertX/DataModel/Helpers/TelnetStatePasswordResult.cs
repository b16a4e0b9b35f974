/*
 * Reads the device's answer to the credentials sent in the earlier states and decides the logon
 * outcome. A refusal message ends the attempt with InvalidCredential. A prompt passes the socket
 * and completion callback on to the MAC-address state. Anything else triggers another read into
 * the same 1024-byte buffer, and all accumulated bytes are checked again after every read. The
 * socket field is cleared before each transition, so Dispose only closes a socket this state still
 * owns. A lost connection or a Disconnect call reports Failed.
 */
namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Telnet connection state PasswordResult.
    /// </summary>
    /// <seealso cref="TelnetState" />
    internal class TelnetStatePasswordResult : TelnetState
    {
        private Lantedor.VoidDelegate<ConnectResult> m_completionCallback = null;
        private readonly byte[] m_dataBuffer = new byte[1024];
        private System.Net.Sockets.Socket m_socket = null;
        /// <summary>
        /// Starts at 0 because this state is always created with an empty buffer; there is no
        /// constructor parameter for earlier data.
        /// </summary>
        private int m_dataReceptionCursor = 0;

        /// <summary>
        /// Gets the local IP endpoint.
        /// </summary>
        /// <value>
        /// The local IP endpoint.
        /// </value>
        public override System.Net.IPEndPoint LocalEndPoint
        {
            get
            {
                if (m_socket != null)
                {
                    // Returns the socket's endpoint only while it is still held here; after the
                    // hand-off the base value applies.
                    return m_socket.LocalEndPoint as System.Net.IPEndPoint;
                }
                else
                {
                    return base.LocalEndPoint;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetStatePasswordResult"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="TelnetStateMachine"/> that owns this state.</param>
        /// <param name="socket">The <see cref="System.Net.Sockets.Socket"/> being used to communicate.</param>
        /// <param name="completionCallback">The completion callback called when the operation is completed.</param>
        public TelnetStatePasswordResult(TelnetStateMachine owner, System.Net.Sockets.Socket socket, Lantedor.VoidDelegate<ConnectResult> completionCallback)
            : base(owner, "PasswordResult")
        {
            m_socket = socket;
            m_completionCallback = completionCallback;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_socket != null)
                {
                    // Shutdown may throw on a broken connection; the error is ignored so that
                    // Close always follows.
                    try
                    {
                        m_socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                    }
                    catch
                    {
                    }
                    m_socket.Close();
                    m_socket = null;
                }
                m_completionCallback = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enters the state.
        /// </summary>
        public override void EnterState()
        {
            base.EnterState();

            // Wait for the result of logon attempt
            try
            {
                // Receives into the free part of the buffer. With the empty starting buffer, that
                // means offset 0 and up to 1024 bytes.
                m_socket.BeginReceive(m_dataBuffer, m_dataReceptionCursor, m_dataBuffer.Length - m_dataReceptionCursor, System.Net.Sockets.SocketFlags.None, new System.AsyncCallback(OnDataReceived), null);
            }
            catch (System.Exception)
            {
                // Failing to start the read is reported like a lost connection.
                FireDisconnected();
                return;
            }
        }

        /// <summary>
        /// Disconnects the current Telnet connection.
        /// </summary>
        public override void Disconnect()
        {
            FireDisconnected();
        }

        private void OnDataReceived(System.IAsyncResult ar)
        {
            try
            {
                int bytesReceived = m_socket.EndReceive(ar);
                // A zero-byte result means the peer closed the connection.
                if (bytesReceived > 0)
                {
                    m_dataReceptionCursor += bytesReceived;
                    ProcessReceivedData();
                }
                else
                {
                    FireDisconnected();
                }
            }
            catch
            {
                try
                {
                    // An exception from FireDisconnected itself is swallowed so it does not leave
                    // this socket callback.
                    FireDisconnected();
                }
                catch { }
            }
        }

        private void ProcessReceivedData()
        {
            // The refusal is checked before the prompt, so a reply in which both are present ends
            // as InvalidCredential rather than a successful logon.
            if (HasLogonRefusedBeenReceived())
            {
                FireLogonRefused();
            }
            else if (HasPromptBeenReceived(m_dataBuffer, m_dataReceptionCursor))
            {
                Trace("Logon accepted");
                // The socket is taken out of the field before the transition, so disposing this
                // state leaves it open for the MAC-address state.
                var socket = m_socket;
                m_socket = null;
                m_owner.GotoStateMacAddress(socket, m_completionCallback);
            }
            else
            {
                // Neither text has been seen yet, so another read is queued at the cursor, asking
                // for 1024 minus the bytes already held.
                m_socket.BeginReceive(m_dataBuffer, m_dataReceptionCursor, m_dataBuffer.Length - m_dataReceptionCursor, System.Net.Sockets.SocketFlags.None, new System.AsyncCallback(OnDataReceived), null);
            }
        }

        private bool HasLogonRefusedBeenReceived()
        {
            if (m_dataReceptionCursor > 0)
            {
                string receivedMessage = System.Text.Encoding.ASCII.GetString(m_dataBuffer, 0, m_dataReceptionCursor);
                // A case-sensitive literal search over every byte received in this state.
                return System.Text.RegularExpressions.Regex.IsMatch(receivedMessage, "Login incorrect", System.Text.RegularExpressions.RegexOptions.Singleline);
            }
            return false;
        }

        private void FireDisconnected()
        {
            Trace("Disconnected");
            var completionCallback = m_completionCallback;
            var socket = m_socket;
            m_socket = null;
            m_owner.GotoStateDisconnecting(socket);
            if (completionCallback != null)
            {
                completionCallback(ConnectResult.Failed);
            }
        }

        private void FireLogonRefused()
        {
            Trace("Logon refused");
            // Follows the same steps as FireDisconnected but reports InvalidCredential, so the
            // caller can tell wrong credentials apart from a network failure.
            var completionCallback = m_completionCallback;
            var socket = m_socket;
            m_socket = null;
            m_owner.GotoStateDisconnecting(socket);
            if (completionCallback != null)
            {
                completionCallback(ConnectResult.InvalidCredential);
            }
        }
    }
}
