// Stand-in for the host platform's map search result naming an entity (Lantedor.Platform.Interfaces.Maps.EntityMapSearcherResult).
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class EntityMapSearcherResult : MapSearcherResult
    {
        public Guid EntityId { get; set; }

        /// <summary>The street address of the entity, or null.</summary>
        public string Address { get; set; }
    }
}
