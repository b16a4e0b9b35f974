// Stand-in for the host's parking zone entity.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOParkingZone : IBOEntity
    {
        void AddCamera(Guid camera);
        void RemoveCamera(Guid camera);
    }
}
