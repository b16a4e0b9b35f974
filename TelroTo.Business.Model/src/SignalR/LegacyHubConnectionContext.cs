namespace TelroTo.Business.Model.SignalR
{
    /// <summary>
    /// Connection Context representing the context of a connection made on a legacy SignalR hub.
    /// </summary>
    public class LegacyHubConnectionContext : GusHubConnectionContext
    {
        /// <summary>
        /// Gets or sets the connection type of the connection.
        /// </summary>
        public SignalRConnectionType ConnectionType { get; set; }

        /// <summary>
        /// Gets or sets the API version of the connection.
        /// </summary>
        public int ApiVersion { get; set; }
    }
}
