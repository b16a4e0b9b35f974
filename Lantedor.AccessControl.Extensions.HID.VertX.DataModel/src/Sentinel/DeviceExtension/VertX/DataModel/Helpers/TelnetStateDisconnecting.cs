using System;
using System.Net;
using System.Net.Sockets;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class handles the disconnected state.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetState" />
    internal class TelnetStateDisconnecting : TelnetState
    {
        #region Member Variables
        private Socket m_socket;
        #endregion

        #region Overrides of TelnetState

        /// <summary>
        /// Gets the local telnet end point.
        /// </summary>
        /// <returns>The local telnet end point.</returns>
        public override IPEndPoint LocalEndPoint
        {
            // The local endpoint comes from the socket until it is closed, and from the base value
            // after that.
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
                return false;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetStateDisconnecting"/> class. 
        /// </summary>
        /// <param name="owner">The owner of this state.</param>
        /// <param name="socket">The socket to disconnect.</param>
        public TelnetStateDisconnecting(TelnetStateMachine owner, Socket socket)
            : base(owner, "Disconnecting")
        {
            m_socket = socket;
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
                CloseSocket();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when entering the state.
        /// </summary>
        public override void EnterState()
        {
            // Closing and moving on to NotConnected both happen on entry, so this state is only a
            // short pass-through.
            try
            {
                base.EnterState();

                if (m_socket != null)
                {
                    // Closing here nulls the field, so a later Dispose has nothing left to close.
                    CloseSocket();
                }

                m_owner.GotoStateNotConnected();
            }
            catch (Exception)
            {
                // This will be reached if the state, and hence our owner, gets disposed
                // sometime between the line above and the next. This mainly happens when
                // the VertexEdge class gets disposed while one or more telnet command is
                // in progress.
            }
        }
        #endregion

        #region Member Methods
        /// <summary>
        /// Shutdown and Close are each attempted whatever the other does. Errors are ignored, since
        /// the socket may already be dead.
        /// </summary>
        private void CloseSocket()
        {
            if (m_socket == null)
            {
                return;
            }

            try
            {
                m_socket.Shutdown(SocketShutdown.Both);
            }
            catch
            {
            }

            try
            {
                m_socket.Close();
            }
            catch
            {
            }

            m_socket = null;
        }
        #endregion
    }
}
