// Stand-in for the host platform's incident manager of the datastore proxy.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IIncidentManager
    {
        /// <summary>The incident of that id (null when there is none).</summary>
        IIncident GetIncident(Guid incident);
    }
}
