using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

using Lantedor;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class handles reading the MAC address of the connected Edge.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetState" />
    internal class TelnetStateMacAddress : TelnetState
    {
        #region Member Variables
        /// <summary>
        /// All ifconfig output up to the prompt must fit in 2 KB. Past that, the receive asks for
        /// zero bytes.
        /// </summary>
        private readonly byte[] m_dataBuffer = new byte[2048];
        private VoidDelegate<ConnectResult> m_completionCallback;
        private Socket m_socket;
        private int m_dataReceptionCursor = 0;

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
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetStateMacAddress"/> class. 
        /// </summary>
        /// <param name="owner">The owner of this state.</param>
        /// <param name="socket">The socket to use.</param>
        /// <param name="completionCallback">Called when the connection process is complete.</param>
        public TelnetStateMacAddress(TelnetStateMachine owner, Socket socket, VoidDelegate<ConnectResult> completionCallback)
            : base(owner, "MacAddress")
        {
            m_socket = socket;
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
                Trace("Reading the MAC address");
                SendLine(m_socket, "ifconfig");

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
            FireDisconnected();
        }
        #endregion

        #region Member Methods
        private void OnDataReceived(IAsyncResult ar)
        {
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
            // Parsing waits for the prompt so that the full ifconfig output is matched, not a
            // partial chunk.
            if (HasPromptBeenReceived(m_dataBuffer, m_dataReceptionCursor))
            {
                // The first six hex pairs after HWaddr on the eth0 entry form the address. Either
                // ":" or "-" separators are accepted, and the result is always written with ":",
                // for example "00-11-22-33-44-55" becomes "00:11:22:33:44:55".
                Match match = Regex.Match(Encoding.ASCII.GetString(m_dataBuffer, 0, m_dataReceptionCursor),
                    @"eth0\s.*HWaddr.*([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})[:-]([A-Fa-f0-9]{2})\s*");
                if (match.Success)
                {
                    string macAddress = string.Format("{0}:{1}:{2}:{3}:{4}:{5}", match.Groups[1].Value, match.Groups[2].Value, match.Groups[3].Value, match.Groups[4].Value, match.Groups[5].Value, match.Groups[6].Value);
                    Trace(string.Format("MAC address is {0}", macAddress));
                    m_owner.SetMacAddress(macAddress);
                    FireConnected();

                    return;
                }

                Trace("No eth0 MAC address found");
                FireDisconnected();
                return;
            }

            // Until the prompt has arrived, the code keeps receiving, and waits until the
            // connection drops or the buffer fills.
            m_socket.BeginReceive(m_dataBuffer, m_dataReceptionCursor, m_dataBuffer.Length - m_dataReceptionCursor,
                SocketFlags.None, OnDataReceived, null);
        }

        private void FireDisconnected()
        {
            Trace("Disconnected");

            VoidDelegate<ConnectResult> completionCallback = m_completionCallback;
            Socket socket = m_socket;

            m_socket = null;

            m_owner.GotoStateDisconnecting(socket);
            if (completionCallback != null)
            {
                completionCallback(ConnectResult.Failed);
            }
        }

        private void FireConnected()
        {
            Trace("Connected");

            VoidDelegate<ConnectResult> completionCallback = m_completionCallback;
            // The socket passes to the Ready state before success is reported, so the caller can
            // send commands straight away.
            Socket socket = m_socket;

            m_socket = null;

            m_owner.GotoStateReady(socket);
            if (completionCallback != null)
            {
                completionCallback(ConnectResult.Success);
            }
        }
        #endregion
    }
}
