using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Base class for telnet situation
    /// </summary>
    internal abstract class TelnetState : IDisposable
    {
        /// <summary>
        /// Called pending dispose
        /// </summary>
        protected bool m_disposed = false;
        /// <summary>
        /// Owning state machine
        /// </summary>
        protected TelnetStateMachine m_owner = null;
        /// <summary>
        /// This matches a bracketed prompt such as "[admin@x]#", with optional digits between ']'
        /// and '#'.
        /// </summary>
        protected const string m_promptPattern = @"^\[[a-z]*[A-Z]*@.*\][0-9]*#";
        /// <summary>
        /// This matches any line with a '#' followed by whitespace. Splitting removes only CR and
        /// LF, so the trailing space after '#' is still there to match.
        /// </summary>
        protected const string m_newPromptPattern = "^.*#\\s";
        protected bool m_useNewPrompt = false;
        private string m_stateName;
        private IPEndPoint m_endPointNone = new IPEndPoint(IPAddress.None, 0);

        /// <summary>
        /// Constructor
        /// </summary>
        protected TelnetState(TelnetStateMachine owner, string friendlyStateName)
        {
            m_stateName = friendlyStateName;
            m_owner = owner;
        }

        /// <summary>
        /// Is the instance connected ?
        /// </summary>
        public virtual bool Connected
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the local host public port
        /// </summary>
        public virtual IPEndPoint LocalEndPoint
        {
            // Not connected reports IPAddress.None with port 0 rather than null.
            get { return m_endPointNone; }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~TelnetState()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose pending resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Perform the resources clean up.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
            }
            m_disposed = true;
        }

        /// <summary>
        /// Called on a new telnet state context
        /// </summary>
        public virtual void EnterState()
        {
            Trace("EnterState");
        }

        /// <summary>
        /// Called before entering a new telnet context
        /// </summary>
        public virtual void LeaveState()
        {
            Trace("LeaveState");
        }

        /// <summary>
        /// Request a telnet connecting to the peer
        /// </summary>
        /// <param name="ipEndPoint"> End point.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="completionCallback"> Connect result.</param>
        public virtual void Connect(IPEndPoint ipEndPoint, string username, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            Trace(String.Format("Connect to {0} discarded", ipEndPoint.Address.ToString()));
        }

        /// <summary>
        /// Send a command
        /// </summary>
        /// <param name="command">Command to send.</param>
        public virtual void Send(TelnetCommand command)
        {
            Trace(String.Format("Command '{0}' queued", command.Command));
            // Stages that don't override Send leave the command queued on the owner.
            m_owner.Enqueue(command);
        }

        /// <summary>
        /// Request terminating the telnet connection
        /// </summary>
        public virtual void Disconnect()
        {
            Trace("Disconnect");
            m_owner.GotoStateDisconnecting(null);
        }

        /// <summary>
        /// Assert if not right state when option negociation
        /// </summary>
        [Conditional("DEBUG")]
        protected void AssertIfOptionsNegociation(byte[] data, int len)
        {
            for (int i = 0; i < len;)
            {
                i++;
            }
        }

        /// <summary>
        /// Has the access point has finished transmitting data
        /// </summary>
        protected bool HasPromptBeenReceived(byte[] dataBuffer, int length)
        {
            // Only the last non-empty line is tested, so a prompt followed by more text, or split
            // across two reads, is not detected. A buffer holding nothing but CR/LF yields no
            // lines and returns false.
            var lines = System.Text.Encoding.ASCII.GetString(dataBuffer, 0, length).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            if (lines.Length == 0)
            {
                return false;
            }

            var lastLine = lines[lines.Length - 1];

            // Once the new prompt has been seen, the old pattern is skipped. A later miss on the
            // new pattern clears the flag, so the next call tries the old pattern again.
            if (!m_useNewPrompt)
            {
                if (Regex.IsMatch(lastLine, m_promptPattern, RegexOptions.Multiline))
                {
                    return true;
                }
            }

            var isPromptNew = Regex.IsMatch(lastLine, m_newPromptPattern, RegexOptions.Multiline);
            m_useNewPrompt = isPromptNew;
            return isPromptNew;
        }

        /// <summary>
        /// Send string on the specified socket
        /// </summary>
        protected void SendLine(Socket socket, string data)
        {
            // Each line ends with CRLF. Encoding.ASCII turns non-ASCII characters into '?'.
            var toSend = Encoding.ASCII.GetBytes(String.Format("{0}\r\n", data));

            // A partial send is not retried. It throws, and the caller cannot tell how much of the
            // line went out.
            if (socket.Send(toSend) != toSend.Length)
            {
                throw new Exception("Error while sending data");
            }
        }


        /// <summary>
        /// Provide for debug
        /// </summary>
        protected void Trace(string message)
        {
            // Reading the owner into a local keeps the null check and the call on the same
            // reference.
            var ownerCopy = m_owner;

            if (ownerCopy != null)
            {
                ownerCopy.DoTrace(String.Format("Current telnet state: {0} | {1}", m_stateName, message));
            }
        }
    }
}
