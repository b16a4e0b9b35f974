// Stand-in for the host platform's incident manager of the datastore proxy.
using System;
using Lantedor.Geometry;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IIncidentManager
    {
        /// <summary>The incident of that id (null when there is none).</summary>
        IIncident GetIncident(Guid incident);

        /// <summary>Reports a new incident (at a map location, when one is given) and returns it.</summary>
        IIncident CreateIncident(string title, string notes, Coordinate? location);

        /// <summary>Saves the changed title and notes of an incident.</summary>
        void UpdateIncident(IIncident incident);
    }
}
