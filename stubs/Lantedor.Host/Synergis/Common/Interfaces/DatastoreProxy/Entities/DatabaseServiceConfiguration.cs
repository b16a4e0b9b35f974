// Stand-in for the host platform's database settings of a role (server instance, database, login, certificate rule).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class DatabaseServiceConfiguration
    {
        public string DatabaseInstance { get; set; }

        public string DatabaseName { get; set; }

        /// <summary>The SQL login; empty for Windows authentication.</summary>
        public string DatabaseUser { get; set; }

        public bool EnforceServerCertificate { get; set; }

        /// <summary>True when the role signs in with the identity the virtual machine is assigned.</summary>
        public bool UseVmAssignedIdentity { get; set; }

        public bool IsVmAssignedAuth() => UseVmAssignedIdentity;
    }
}
