/*
 * Describes one endpoint by its port number and endpoint type.
 */
using System;

namespace TelroTo.Business.Model
{
    public class ServerAdminEndpoint
    {
        public int Port { get; set; }

        public ServerAdminEndpointType Type { get; set; }
    }
}
