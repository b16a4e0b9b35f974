// Stand-in for the host platform's incident of the workflows (an incident reported on a timeline).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows
{
    public interface IIncident
    {
        Guid Guid { get; }

        DateTime Timestamp { get; }

        string Title { get; set; }

        string Notes { get; set; }
    }
}
