using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;

namespace TelroTo.Business.Model.SignalR
{
    /// <summary>
    /// Represents a connection session that was opened with Master GUS's SignalR hub.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Overrides the default Session constructor to set ConnectionId and GusId.
        /// </summary>
        /// <param name="connectionId">ConnectionId of the session.</param>
        /// <param name="gusId">GusId of the Slave GUS associated to the session.</param>
        public Session(string connectionId, string gusId)
        {
            // ConnectionId and GusId are fixed for the life of the session; authentication state,
            // certificate and status change through their setters.
            ConnectionId = connectionId;
            GusId = gusId;
        }

        /// <summary>
        /// Gets the Connection Id associated to this session.
        /// </summary>
        public string ConnectionId { get; }

        /// <summary>
        /// Gets the GUS Id of the Slave GUS associated to this session.
        /// </summary>
        public string GusId { get; }

        /// <summary>
        /// Gets or sets the client certificate used to authenticate to with the connection.
        /// </summary>
        public X509Certificate2 ClientCertificate { get; set; }

        /// <summary>
        /// Gets or sets a boolean indicating if this session has been authenticated.
        /// </summary>
        public bool IsAuthenticated { get; set; }

        /// <summary>
        /// Gets or sets the connection status of this session.
        /// </summary>
        public ConnectionStatus ConnectionStatus { get; set; }
    }
}
