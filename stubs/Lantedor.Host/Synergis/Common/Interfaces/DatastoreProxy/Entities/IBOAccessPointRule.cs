// Stand-in for the host platform's access rule business object.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAccessPointRule : IBOEntity
    {
        Guid Schedule { get; }
        bool Positive { get; }
        IList<Guid> GetRelatedAccessPoints();

        /// <summary>When a temporary rule starts and ends applying (UTC).</summary>
        DateTime StartTime { get; }
        DateTime EndTime { get; }
    }
}
