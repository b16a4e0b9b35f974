// Stand-in for the host platform's intrusion unit (panel) entity.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOIntrusionUnit : IBOEntity
    {
        /// <summary>The intrusion extension that drives the panel.</summary>
        Guid ExtensionId { get; }
    }
}
