// Stand-in for the host platform's contract of an entity that has devices.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSupportDevices
    {
        IList<Guid> Devices { get; }
    }
}
