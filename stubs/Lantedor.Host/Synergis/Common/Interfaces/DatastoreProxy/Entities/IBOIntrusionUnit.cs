// Stand-in for the host's intrusion unit entity.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOIntrusionUnit : IBOEntity
    {
        IList<Guid> IntrusionAreas { get; }
        IList<Guid> Devices { get; }
        /// <summary>The intrusion extension that drives the panel.</summary>
        Guid ExtensionId { get; }
    }
}
