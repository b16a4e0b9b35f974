using System;
using System.Net;
using System.Net.Sockets;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class handles the sending and receiving of commands.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetState" />
    internal class TelnetStateCommand : TelnetState
    {
        #region Member Variables
        private Socket m_socket;
        private TelnetCommand m_command;
        /// <summary>
        /// The whole response must fit in 16 KB. The cursor never wraps, and once the buffer is
        /// full the receive asks for zero bytes.
        /// </summary>
        private readonly byte[] m_dataBuffer = new byte[16 * 1024];
        private int m_dataReceptionCursor = 0;
        private readonly object m_disconnectSync = new object();
        private bool m_disconnectRequested;
        private bool m_disconnecting;

        #endregion

        #region Overrides of TelnetState

        /// <summary>
        /// Gets the local telnet end point.
        /// </summary>
        /// <returns>The local telnet end point.</returns>
        public override IPEndPoint LocalEndPoint
        {
            get { return (m_socket == null ? base.LocalEndPoint : m_socket.LocalEndPoint as IPEndPoint); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:VertxTelnetClient.TelnetState" /> is connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if connected; otherwise, <c>false</c>.
        /// </value>
        public override bool Connected
        {
            get
            {
                // Always reports connected while a command is in flight, whatever the socket
                // state.
                return true;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetStateCommand"/> class. 
        /// </summary>
        /// <param name="socket">The socket</param>
        /// <param name="command">The <see cref="T:VertxTelnetClient.TelnetCommand" /> command packet to send on the connection.</param>
        public TelnetStateCommand(TelnetStateMachine owner, Socket socket, TelnetCommand command)
            : base(owner, "Command")
        {
            m_socket = socket;
            m_command = command;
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
                // This is set before teardown so that a FireDisconnected raised by the socket
                // closing is treated as requested and not reported as a failure.
                m_disconnectRequested = true;

                CloseSocket();

                if (m_command != null)
                {
                    m_command.Dispose();
                    m_command = null;
                }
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
                Trace(string.Format("Sending command '{0}'", m_command.Command));
                SendLine(m_socket, m_command.Command);

                // Data gathers from offset 0 onward, so the command parser always sees the full
                // reply so far.
                m_socket.BeginReceive(m_dataBuffer, m_dataReceptionCursor, m_dataBuffer.Length - m_dataReceptionCursor,
                    SocketFlags.None, OnDataReceived, null);
            }
            catch
            {
                FireDisconnected();
            }
        }
        
        /// <summary>
        /// Proceeds to the disconnection of the connection.
        /// </summary>
        public override void Disconnect()
        {
            m_disconnectRequested = true;
            FireDisconnected();
        }
        #endregion

        #region Member Methods
        private void OnDataReceived(IAsyncResult ar)
        {
            // Once disconnecting starts, late callbacks from the closed socket are dropped. Only
            // the flag is read under the lock.
            lock (m_disconnectSync)
            {
                if (m_disconnecting)
                {
                    return;
                }
            }

            try
            {
                int length = m_socket.EndReceive(ar);

                if (length > 0)
                {
                    m_dataReceptionCursor += length;
                    ProcessReceivedData();
                }
                else
                {
                    // A zero-byte read means the device closed the connection.
                    FireDisconnected();
                }
            }
            catch
            {
                try
                {
                    FireDisconnected();
                }
                catch { }
            }
        }

        private void ProcessReceivedData()
        {
            lock (m_disconnectSync)
            {
                if (m_disconnecting)
                {
                    return;
                }
            }

            string traceData;
            if (m_command.ProcessReceivedData(m_dataBuffer, m_dataReceptionCursor, out traceData))
            {
                Trace(string.Format("Received response:\r\n {0}", traceData));

                // Ownership of the socket passes to the Ready state. Clearing the field first
                // stops Dispose of this state from closing it.
                Socket socket = m_socket;
                m_socket = null;
                m_owner.GotoStateReady(socket);
            }
            else
            {
                m_socket.BeginReceive(m_dataBuffer, m_dataReceptionCursor, m_dataBuffer.Length - m_dataReceptionCursor,
                    SocketFlags.None, OnDataReceived, null);
            }
        }


        private void CloseSocket()
        {
            if (m_socket != null)
            {
                try { m_socket.Shutdown(SocketShutdown.Both); }
                catch { }

                try { m_socket.Close(); }
                catch { }

                m_socket = null;
            }
        }

        private void FireDisconnected()
        {
            lock (m_disconnectSync)
            {
                // This is set before the disposed check, so any receive callbacks still pending
                // stop processing even after disposal.
                m_disconnecting = true;
            }

            if(m_disposed)
            {
                return;
            }

            CloseSocket();
            
            // OnCommandFailure and FireConnectionLost run only for drops nobody asked for. The
            // disconnect command is always queued.
            if(!m_disconnectRequested)
            {
                m_command.OnCommandFailure();
            }
            m_owner.Enqueue(new TelnetCommandDisconnect());
            if (!m_disconnectRequested)
            {
                m_owner.FireConnectionLost();
            }
        }
        #endregion
    }
}
