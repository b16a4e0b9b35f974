/*
 * Idle state of a logged-in Telnet session, holding the socket between commands and reporting
 * itself as connected. On entry it takes one pending command from the owner's queue. A disconnect
 * command ends the session, and any other command moves the socket to the Command state. Send,
 * Disconnect and Dispose all obtain the socket through GetSafeSocket, which reads and clears the
 * field under a lock. Because of this, only one of them ever gets the socket, and the state that
 * receives it becomes its owner.
 */
namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Telnet connection state Ready.
    /// </summary>
    /// <seealso cref="TelnetState" />
    internal class TelnetStateReady : TelnetState
    {
        private static string s_prevKeepAliveCommand = "hostname";
        /// <summary>
        /// Guards m_disconnectRequested, separately from the lock that guards the socket field.
        /// </summary>
        private readonly object m_disconnectSync = new object();
        private readonly object m_keepAliveSync = new object();
        private bool m_disconnectRequested = false;
        /// <summary>
        /// Becomes null once the socket is handed to another state or taken by Dispose. It is only
        /// taken through GetSafeSocket.
        /// </summary>
        private System.Net.Sockets.Socket m_socket = null;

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
                try
                {
                    // Returns the endpoint while the socket is still held; after the hand-off the
                    // base value is used.
                    if (m_socket != null)
                    {
                        return m_socket.LocalEndPoint as System.Net.IPEndPoint;
                    }
                    else
                    {
                        return base.LocalEndPoint;
                    }
                }
                catch (System.NullReferenceException) { } // Race condition with this.Dispose()?
                return base.LocalEndPoint;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a connection has been established.
        /// </summary>
        /// <value>
        /// true if connected; otherwise, false.
        /// </value>
        public override bool Connected
        {
            get
            {
                // Always true in this state. The other states in these files keep the base
                // implementation.
                return true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetStateReady"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="TelnetStateMachine"/> that owns this state.</param>
        /// <param name="socket">The <see cref="System.Net.Sockets.Socket"/> being used to communicate.</param>
        public TelnetStateReady(TelnetStateMachine owner, System.Net.Sockets.Socket socket)
            : base(owner, "Ready")
        {
            m_socket = socket;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // If our socket is still open, close it
                System.Net.Sockets.Socket socket = GetSafeSocket();
                // GetSafeSocket returns null if the socket was already handed on, and in that case
                // nothing is closed here.
                if (socket != null)
                {
                    try
                    {
                        socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                    }
                    catch { } // Socket.Shutdown() can fail if the Socket is no more usable because of a connection failure
                    socket.Close();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Enters the state.
        /// </summary>
        public override void EnterState()
        {
            base.EnterState();

            // Switch to Command state if commands are pending
            TelnetCommand command = m_owner.Dequeue();
            // Only one queued command is taken each time this state is entered.
            if (command != null)
            {
                // There is commands pending in the queue, so go to Command state
                Trace("Command queue is not empty");
                // A queued disconnect is handled locally instead of being sent to the device, and
                // Disconnect also empties the rest of the queue.
                if (command is TelnetCommandDisconnect)
                {
                    // Process the disconnect request
                    Disconnect();
                }
                else
                {
                    // The socket is removed from m_socket first, so from here on Dispose of this
                    // state no longer closes it.
                    System.Net.Sockets.Socket socket = GetSafeSocket();
                    try
                    {
                        m_owner.GotoStateCommand(socket, command);
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                        // If this command was rebooting the device, a possible connection evention
                        // will arise during the processing of the reboot command request. This is why no re-throw the
                        // exception if the source command is reboot command.
                        if (!(command is TelnetCommandReboot)) throw;
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the state.
        /// </summary>
        public override void LeaveState()
        {
            base.LeaveState();
        }

        /// <summary>
        /// Sends the <see cref="TelnetCommand"/> specified.
        /// </summary>
        public override void Send(TelnetCommand command)
        {
            // Reads command.Command for the trace, so a null command throws before the socket is
            // taken.
            Trace(string.Format("Sending command '{0}'", command.Command));

            // Consume socket and go to Command State
            System.Net.Sockets.Socket socket = GetSafeSocket();
            // If an earlier Send or Disconnect already took the socket, GetSafeSocket returns null
            // and that null is what the Command state receives.
            m_owner.GotoStateCommand(socket, command);
        }

        /// <summary>
        /// Disconnects the current Telnet connection.
        /// </summary>
        public override void Disconnect()
        {
            lock (m_disconnectSync)
            {
                m_disconnectRequested = true;
            }
            // Pending commands are discarded, so none of them runs after the disconnect.
            m_owner.ClearQueue();

            // Consume socket and go to Disconnecting state
            System.Net.Sockets.Socket socket = GetSafeSocket();
            // Ownership of the socket passes to the Disconnecting state.
            m_owner.GotoStateDisconnecting(socket);
        }

        private System.Net.Sockets.Socket GetSafeSocket()
        {
            // Reading and clearing the field under one lock means that when two callers race, for
            // example Send and Dispose, exactly one gets the socket and the other gets null.
            lock (m_keepAliveSync)
            {
                System.Net.Sockets.Socket socket = m_socket;
                m_socket = null;
                return socket;
            }
        }

        private void OnTimerTick(object sender)
        {
            if (m_disposed) return;

            lock (m_disconnectSync)
            {
                if (m_disconnectRequested)
                {
                    return; // Disconnect command pending
                }
            }

            // Send "keep-alive" command
            string command = string.CompareOrdinal(s_prevKeepAliveCommand, "date") == 0 ? "hostname" : "date";
            Send(new TelnetCommand(command));
            s_prevKeepAliveCommand = command;
        }
    }
}
