// Stand-in for the host platform's video unit entity (an encoder or IP camera unit and the cameras it serves).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOVideoUnit : IBOUnit
    {
        /// <summary>The ids of the unit's cameras.</summary>
        IList<Guid> Cameras { get; }

        /// <summary>The ids of the unit's devices (cameras, inputs, outputs...).</summary>
        IList<Guid> Devices { get; }
    }
}
