// Stand-in for the host platform's notice that the entities monitored by a map changed (Lantedor.Platform.Interfaces.Maps.RefreshEntityFilterEventArgs).
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class RefreshEntityFilterEventArgs : EventArgs
    {
        /// <summary>Whether the map made new views (it was refreshed).</summary>
        public bool HasNewViews { get; set; }

        public List<Guid> RemovedEntities { get; set; }
    }
}
