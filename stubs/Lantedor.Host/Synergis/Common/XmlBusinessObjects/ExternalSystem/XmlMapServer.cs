// Stand-in for the host's configuration of one map server of a map provider (an Esri server: its address, id and credentials).
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapServer
    {
        public Guid UniqueId { get; set; }

        public string Name { get; set; }

        public string ServerUrl { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool UseTokenAuthentication { get; set; }
    }
}
