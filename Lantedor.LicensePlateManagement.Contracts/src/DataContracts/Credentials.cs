using System.Runtime.Serialization;
using System.Security;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Represents Credentials to access a service.
    /// </summary>
    [DataContract]
    public class Credentials
    {
        /// <summary>
        /// The Connection password.
        /// </summary>
        [DataMember]
        public SecureString Password { get; set; }

        /// <summary>
        /// The Connection username.
        /// </summary>
        [DataMember]
        public string Username { get; set; }
    }
}
