// Stand-in for the host platform's intrusion area entity.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOIntrusionArea : IBOEntity
    {
        /// <summary>The intrusion unit (panel) the area belongs to.</summary>
        Guid IntrusionUnit { get; }
    }
}
