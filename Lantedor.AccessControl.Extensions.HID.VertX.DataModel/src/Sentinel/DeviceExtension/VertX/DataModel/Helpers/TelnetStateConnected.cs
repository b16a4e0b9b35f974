/*
 * Runs the Telnet option negotiation that follows a TCP connect, before any login text is
 * exchanged. EnterState starts an asynchronous receive into a fixed buffer. OnDataReceived appends
 * each read and passes the buffer to ProcessOptions, which answers every complete IAC sequence in
 * order and asks for more data when a sequence is cut off. When the first non-IAC byte appears,
 * the socket, the credentials, the completion callback and any bytes left after the options go to
 * the owner's username state. Any failure goes through FireDisconnected, which moves the owner to
 * the disconnecting state and reports ConnectResult.Failed to the callback.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

using Lantedor;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class handles the connected state of the telnet command.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetState" />
    internal class TelnetStateConnected : TelnetState
    {
        #region Member Variables 
        private const byte IAC = 0xff;
        private const byte SB = 0xfa;
        private const byte SE = 0xf0;
        private const byte IS = 0x30;
        private const byte SEND = 0x31;
        private const byte VERB_DO = 0xfd;
        private const byte VERB_DONT = 0xfe;
        private const byte VERB_WILL = 0xfb;
        private const byte VERB_WONT = 0xfc;
        private const byte OPTION_ECHO = 0x1;
        private const byte OPTION_SUPPRESS_GO_AHEAD = 0x3;
        /// <summary>
        /// Checked by RespondToOption for both DO and WILL requests; any option not in this array
        /// is refused.
        /// </summary>
        private byte[] s_supportedOptions = new byte[] { OPTION_ECHO, OPTION_SUPPRESS_GO_AHEAD };
        /// <summary>
        /// Negotiation and any data after it must fit in these 1024 bytes, because the cursors only
        /// ever grow while this state is active.
        /// </summary>
        private readonly byte[] m_dataBuffer = new byte[1024];
        private string m_username;
        private string m_password;
        private VoidDelegate<ConnectResult> m_completionCallback;
        private Socket m_socket;
        /// <summary>
        /// Offset of the next unprocessed option byte; it always stays at or below
        /// m_dataReceptionCursor.
        /// </summary>
        private int m_optionsProcessingCursor = 0;
        private int m_dataReceptionCursor = 0;

        #endregion

        #region Overrides of TelnetState

        /// <summary>
        /// Gets the local telnet end point.
        /// </summary>
        /// <returns>The local telnet end point.</returns>
        public override IPEndPoint LocalEndPoint
        {
            // Once the socket has been handed to the next state, m_socket is null and the base end
            // point is returned instead.
            get { return (m_socket == null ? base.LocalEndPoint : m_socket.LocalEndPoint as IPEndPoint); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetStateConnected"/> class. 
        /// </summary>
        /// <param name="socket">The socket</param>
        /// <param name="username">The account to authenticate with.</param>
        /// <param name="password">The password to provide to the <paramref name="username" />.</param>
        /// <param name="completionCallback">Called when the connection process is complete.</param>
        public TelnetStateConnected(TelnetStateMachine owner, Socket socket, string username, string password, VoidDelegate<ConnectResult> completionCallback)
            : base(owner, "Connected")
        {
            m_socket = socket;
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

                // Clearing the callback means a later FireDisconnected call reports nothing to the
                // caller.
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
                Trace("Starting Telnet options negotiation");

                // Both cursors are reset so negotiation always parses from the start of the
                // buffer.
                m_optionsProcessingCursor = 0;
                m_dataReceptionCursor = 0;
                m_socket.BeginReceive(m_dataBuffer, m_dataReceptionCursor, m_dataBuffer.Length - m_dataReceptionCursor,
                    SocketFlags.None, OnDataReceived, null);
            }
            catch
            {
                // A failure to start receiving, such as a closed socket, ends the connection
                // attempt as Failed.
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
                // EndReceive returns 0 when the peer closes the connection, and that case is
                // handled by the else branch.
                int length = m_socket.EndReceive(ar);

                if (length > 0)
                {
                    m_dataReceptionCursor += length;

                    // A false result means the buffer ends inside or right after option sequences,
                    // so the code keeps reading from the current reception cursor.
                    if (!ProcessOptions(m_dataBuffer, ref m_dataReceptionCursor, ref m_optionsProcessingCursor))
                    {
                        m_socket.BeginReceive(m_dataBuffer, m_dataReceptionCursor, m_dataBuffer.Length - m_dataReceptionCursor,
                            SocketFlags.None, OnDataReceived, null);
                    }
                    else
                    {
                        Trace("Telnet options successfully negotiated");

                        byte[] data = null;
                        int dataLength = 0;
                        // Bytes after the last option are already data for the next state. For
                        // example, after 10 bytes received with 6 used by options, 4 bytes are
                        // copied from offset 6; with none left, data stays null and dataLength is
                        // 0.
                        if (m_optionsProcessingCursor < m_dataReceptionCursor)
                        {
                            dataLength = m_dataReceptionCursor - m_optionsProcessingCursor;
                            data = new byte[dataLength];
                            Array.Copy(m_dataBuffer, m_optionsProcessingCursor, data, 0, dataLength);
                        }

                        // m_socket is cleared before the handoff so this state's Dispose does not
                        // shut down a socket the username state now owns.
                        Socket socket = m_socket;
                        m_socket = null;
                        m_owner.GotoStateUsername(socket, m_username, m_password, data, dataLength, m_completionCallback);
                    }
                }
                else
                {
                    FireDisconnected();
                }
            }
            catch
            {
                // Exceptions thrown by RespondToOption or RespondToSubOption end up here, and any
                // error from FireDisconnected itself is swallowed so nothing escapes the
                // asynchronous callback.
                try
                {
                    FireDisconnected();
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns true only when a non-IAC byte is reached at the cursor, which marks the end of
        /// negotiation. Returns false when a sequence is incomplete, or when every received byte
        /// was an option, so the caller waits for more data. The length argument is never changed
        /// here.
        /// </summary>
        private bool ProcessOptions(byte[] dataBuffer, ref int length, ref int cursor)
        {
            while (cursor < length)
            {
                if (dataBuffer[cursor] == IAC)
                {
                    // Every option sequence is at least 3 bytes (IAC, verb, option); fewer means
                    // the rest has not arrived yet.
                    if (length - cursor >= 3)
                    {
                        // It is a command or an option
                        if (dataBuffer[cursor + 1] == SB)
                        {
                            int optionLength = FindSubOptionsLength(dataBuffer, cursor, length);
                            if (optionLength > 0)
                            {
                                byte[] subOptions = new byte[optionLength];
                                Array.Copy(dataBuffer, cursor, subOptions, 0, optionLength);

                                // The cursor moves past the IAC SE terminator as well. For IAC SB
                                // a b IAC SE at offset 0, the length is 4 and the cursor becomes
                                // 6.
                                cursor += optionLength + 2;

                                // RespondToSubOption always throws, so any subnegotiation leads to
                                // a disconnect through OnDataReceived's catch.
                                RespondToSubOption(subOptions);
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            byte[] options = new byte[3];
                            Array.Copy(dataBuffer, cursor, options, 0, 3);
                            cursor += 3;

                            RespondToOption(options);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        private int FindSubOptionsLength(byte[] dataBuffer, int cursor, int length)
        {
            // The loop stops at length - 2 so that i + 1 stays inside the received data.
            for (int i = cursor + 1; i < length - 1 ; ++i)
            {
                if (dataBuffer[i] == IAC && dataBuffer[i + 1] == SE)
                {
                    // The result counts the bytes from the starting IAC up to but not including
                    // the closing IAC, and it excludes the two terminator bytes.
                    return i - cursor;
                }
            }

            return -1; // No sub options termination found
        }

        private void RespondToOption(byte[] optionRequest)
        {
            byte verb = optionRequest[1];
            byte option = optionRequest[2];
            byte response = 0;

            // Supported options are accepted in both directions (DO gives WILL, WILL gives DO);
            // unsupported options are refused. DONT and WONT are always confirmed with WONT and
            // DONT.
            switch (verb)
            {
                case VERB_DO:
                    if (s_supportedOptions.Contains(option))
                    {
                        response = VERB_WILL;
                    }
                    else
                    {
                        response = VERB_WONT;
                    }
                    break;
                case VERB_DONT:
                    response = VERB_WONT;
                    break;
                case VERB_WILL:
                    if (s_supportedOptions.Contains(option))
                    {
                        response = VERB_DO;
                    }
                    else
                    {
                        response = VERB_DONT;
                    }
                    break;
                case VERB_WONT:
                    response = VERB_DONT;
                    break;
                default:
                    Trace(string.Format("Unexpected Telnet verb during options negotiations: {0}", verb));
                    throw new Exception("Unexpected Telnet verb during options negotiations");
            }

            // For example, receiving IAC DO with OPTION_ECHO sends back the three bytes IAC WILL
            // OPTION_ECHO.
            byte[] command = new byte[] { IAC, response, option };
            // The reply is sent synchronously, and a short send is treated as a negotiation
            // failure.
            if (m_socket.Send(command) != command.Length)
            {
                throw new Exception("Telnet options negotiations failed on send options response");
            }
        }

        private void RespondToSubOption(byte[] optionRequest)
        {
            Trace("Telnet options subnegotiation not supported");
            throw new NotSupportedException("Telnet options subnegotiation not supported");
        }

        private void FireDisconnected()
        {
            Trace("Disconnected");

            // The callback and socket are copied to locals and m_socket is cleared before the
            // transition. The disconnecting state then owns and closes the socket, and the caller
            // hears of the failure only after that state change.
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
