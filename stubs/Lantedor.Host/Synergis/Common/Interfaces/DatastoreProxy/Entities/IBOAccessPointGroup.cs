// Stand-in for the host's access point group entity.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAccessPointGroup : IBOEntity
    {
        void AddCamera(Guid camera);
        void RemoveCamera(Guid camera);
    }
}
