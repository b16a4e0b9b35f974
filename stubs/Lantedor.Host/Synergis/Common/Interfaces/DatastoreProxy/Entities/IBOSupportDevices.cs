// Stand-in for the host platform's contract of an entity that has devices.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSupportDevices : IBOEntity
    {
        IList<Guid> Devices { get; }

        /// <summary>Whether the entity reports the states of its output devices.</summary>
        bool SupportOutputDeviceStates { get; }
    }
}
