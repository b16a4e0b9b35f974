using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.SignalR
{
    /// <summary>
    /// Connection Context representing the context of a connection made on a Master SignalR hub.
    /// </summary>
    public class MasterHubConnectionContext : GusHubConnectionContext
    {
        /// <summary>
        /// Gets or sets the GUS Id of the connection.
        /// </summary>
        public string GusId { get; set; }

        /// <summary>
        /// Gets or sets the client certificate provided by the connection.
        /// </summary>
        public X509Certificate2 ClientCertificate { get; set; }
    }
}
