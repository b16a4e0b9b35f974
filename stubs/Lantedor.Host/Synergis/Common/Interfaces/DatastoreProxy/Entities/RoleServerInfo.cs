// Stand-in for the host platform's entry of a role's server list: the server's place in the failover order.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class RoleServerInfo
    {
        public RoleServerInfo(int order) { Order = order; }

        /// <summary>0 for the primary server, then 1, 2… for the standbys.</summary>
        public int Order { get; }

        /// <summary>MAC address of the network card the role binds to on that server (empty: any).</summary>
        public string NetworkBinding { get; set; } = string.Empty;
    }
}
