// Stand-in for the host platform's business object that can be linked to a map.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSupportMaps : IBOEntity
    {
        /// <summary>The map linked to the entity.</summary>
        Guid Map { get; }
    }
}
