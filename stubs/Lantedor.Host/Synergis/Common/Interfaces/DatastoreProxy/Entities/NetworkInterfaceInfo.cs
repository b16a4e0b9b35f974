// Stand-in for the host platform's description of one network card of a server.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class NetworkInterfaceInfo
    {
        public string MacAddress { get; set; }

        public string IPv4 { get; set; }
    }
}
