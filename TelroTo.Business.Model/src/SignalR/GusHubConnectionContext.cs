namespace TelroTo.Business.Model.SignalR
{
    /// <summary>
    /// Connection Context representing the context of a connection made on a SignalR hub.
    /// </summary>
    public class GusHubConnectionContext
    {
        /// <summary>
        /// Gets or sets the Connection Id of the connection.
        /// </summary>
        public string ConnectionId { get; set; }
    }
}
