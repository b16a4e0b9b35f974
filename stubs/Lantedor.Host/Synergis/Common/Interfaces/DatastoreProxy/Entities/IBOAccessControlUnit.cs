// Stand-in for the host platform's access control unit business object.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAccessControlUnit
    {
        Guid EntityGuid { get; }
        IEnumerable<Guid> Devices { get; }
    }
}
