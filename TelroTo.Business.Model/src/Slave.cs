using System;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Model that represents a slave GUS
    /// </summary>
    public class Slave : Gus, IIdentifiable<string, Slave>
    {
        /// <summary>
        /// GUS constructor
        /// </summary>
        public Slave()
        {
            // Every Slave is created with the slave type, so code can tell it apart from other Gus
            // kinds by Type alone.
            Type = GusType.SlaveGus;
        }

        /// <summary>
        /// Service Connection state
        /// </summary>
        public ConnectionState ConnectionState { get; set; } = ConnectionState.Disconnected;

        /// <summary>
        /// Gets or sets the slave enrollment state.
        /// </summary>
        public SlaveEnrollmentState EnrollmentState { get; set; }

        /// <summary>
        /// Gets or sets the connection status.
        /// </summary>
        public ConnectionStatus ConnectionStatus { get; set; }

        public string GetId()
        {
            return Id;
        }

        public bool IdEquals(string id)
        {
            return string.Equals(Id, id, StringComparison.OrdinalIgnoreCase);
        }

        public bool IdEquals(Slave other)
        {
            return other != null && IdEquals(other.Id);
        }
    }
}
