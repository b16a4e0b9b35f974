/*
 * Makes the final ping attempt before the Telnet connection, with a 1000 ms timeout, reached after
 * the earlier attempts at 100 ms and 500 ms have timed out. A successful reply passes the
 * endpoint, credentials and completion callback on to the Connecting state. A timeout, any other
 * status, an error or a missing reply ends the attempt: the state machine moves to Disconnecting
 * with no socket and the callback receives Failed. The Ping object belongs to this state; it is
 * subscribed in the constructor and unsubscribed and disposed in Dispose.
 */
namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Telnet connection state PingLastRetry.
    /// </summary>
    /// <seealso cref="TelnetState" />
    internal class TelnetStatePingLastRetry : TelnetState
    {
        private System.Net.IPEndPoint m_ipEndPoint = null;
        private string m_username = null;
        private string m_password = null;
        private Lantedor.VoidDelegate<ConnectResult> m_completionCallback = null;
        private System.Net.NetworkInformation.Ping m_pingSender = new System.Net.NetworkInformation.Ping();

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetStatePingLastRetry"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="TelnetStateMachine"/> that owns this state.</param>
        /// <param name="ipEndPoint">The IP endpoint.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="completionCallback">The completion callback called when the operation is completed.</param>
        public TelnetStatePingLastRetry(TelnetStateMachine owner, System.Net.IPEndPoint ipEndPoint, string username, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
            : base(owner, "PingLastRetry")
        {
            m_pingSender.PingCompleted += OnPingCompleted;
            m_ipEndPoint = ipEndPoint;
            m_username = username;
            m_password = password;
            m_completionCallback = completionCallback;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Uses the base-class m_disposed flag so the ping cleanup runs at most once.
            if (!m_disposed)
            {
                if (disposing)
                {
                    if (m_pingSender != null)
                    {
                        // The handler is detached before disposal so that a late completion no
                        // longer calls into this state.
                        m_pingSender.PingCompleted -= OnPingCompleted;
                        m_pingSender.Dispose();
                        m_pingSender = null;
                    }
                    m_completionCallback = null;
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

            // Ping device
            try
            {
                Trace(string.Format("Ping with {0} ms timeout", 1000));
                // This attempt always pings. If the ping cannot be started, the connection fails
                // immediately.
                m_pingSender.SendAsync(m_ipEndPoint.Address, 1000, null);
            }
            catch
            {
                FireConnectionFailed();
                return;
            }
        }

        /// <summary>
        /// Disconnects the current Telnet connection.
        /// </summary>
        public override void Disconnect()
        {
            // A disconnect request while waiting for the reply is reported to the caller as
            // Failed.
            FireConnectionFailed();
        }

        private void OnPingCompleted(object sender, System.Net.NetworkInformation.PingCompletedEventArgs e)
        {
            // An error or a missing reply fails the connection before Reply.Status is read.
            if (e.Error != null || e.Reply == null)
            {
                Trace("Ping error");
                FireConnectionFailed();
                return;
            }

            switch (e.Reply.Status)
            {
                case System.Net.NetworkInformation.IPStatus.Success:
                    Trace("Ping reply received");
                    m_owner.GotoStateConnecting(m_ipEndPoint, m_username, m_password, m_completionCallback);
                    break;

                // Unlike the earlier attempts, a timeout here is final and fails the connection.
                case System.Net.NetworkInformation.IPStatus.TimedOut:
                    Trace("Ping timed-out");
                    FireConnectionFailed();
                    break;

                default:
                    Trace(string.Format("Ping error: {0}", e.Reply.Status));
                    FireConnectionFailed();
                    break;
            }
        }

        private void FireConnectionFailed()
        {
            Trace("Connection failed");
            // The callback is copied before the transition because Dispose clears the field; null
            // is passed as the socket since none has been opened.
            var completionCallback = m_completionCallback;
            m_owner.GotoStateDisconnecting(null);
            if (completionCallback != null)
            {
                completionCallback(ConnectResult.Failed);
            }
        }
    }
}
