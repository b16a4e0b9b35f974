namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// All state that a SignalR connection can be.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// No particular state or not yet known.
        /// </summary>
        None,

        /// <summary>
        /// The connection is not active.
        /// </summary>
        Disconnected,

        /// <summary>
        /// The connection is active.
        /// </summary>
        Connected,
        Online = Connected
    }
}
