// Stand-in for the host's intrusion area entity.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOIntrusionArea : IBOEntity
    {
        IList<Guid> Cameras { get; set; }
    }
}
