// Stand-in for the host platform's state of the update service connection kept by the system configuration.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class UpdaterServiceData
    {
        public DateTime LastConnectionTime { get; set; }

        public string ConnectionError { get; set; }
    }
}
