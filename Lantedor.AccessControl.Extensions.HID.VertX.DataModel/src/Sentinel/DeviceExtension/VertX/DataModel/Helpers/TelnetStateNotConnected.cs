/*
 * Starting state of a Telnet connection. A connect request is traced and handed straight to the
 * owning state machine, which moves to the ping state with the endpoint, credentials and
 * completion callback. A command sent while nothing is connected is never transmitted; it is
 * traced and disposed at once.
 */
namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Telnet connection state NotConnected.
    /// </summary>
    /// <seealso cref="TelnetState" />
    internal class TelnetStateNotConnected : TelnetState
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetStateNotConnected"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="TelnetStateMachine"/> that owns this state.</param>
        public TelnetStateNotConnected(TelnetStateMachine owner)
            : base(owner, "NotConnected")
        {
        }

        #endregion Constructors

        #region TelnetState Methods

        /// <summary>
        /// Connects to the specified endpoint.
        /// </summary>
        /// <param name="ipEndPoint">The IP endpoint.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="completionCallback">The completion callback called when the operation is completed.</param>
        public override void Connect(System.Net.IPEndPoint ipEndPoint, string username, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            // Reads ipEndPoint.Address for the trace, so a null endpoint throws here before any
            // state change happens.
            Trace(string.Format("Connect to {0}", ipEndPoint.Address.ToString()));
            m_owner.GotoStatePing(ipEndPoint, username, password, completionCallback);
        }

        /// <summary>
        /// Sends the <see cref="TelnetCommand"/> specified.
        /// </summary>
        public override void Send(TelnetCommand command)
        {
            Trace(string.Format("Command '{0}' discarded", command.Command));
            // The discarded command is disposed here, so the caller must not send or use it
            // afterwards.
            command.Dispose();
        }

        #endregion TelnetState Methods
    }
}
