using System;
using System.Collections.Generic;

using Lantedor;

namespace Lantedor.Archiver.Common.HealthMonitoring
{
    public interface ICameraGuidFinder
    {
        /// <summary>
        /// Raised with the identifiers of entities that were removed.
        /// </summary>
        event EventHandler<EventArgs<IEnumerable<Guid>>> EntitiesRemoved;

        Guid GetCameraGuid(Guid source);
        Guid GetFusionStreamGuid(Guid source);

        /// <summary>
        /// The server an agent (archiver source) runs on.
        /// </summary>
        Guid GetServerGuid(Guid source);
    }
}
