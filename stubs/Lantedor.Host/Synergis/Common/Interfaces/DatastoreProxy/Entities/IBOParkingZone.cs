// Stand-in for the host's parking zone entity.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOParkingZone : IBOEntity
    {
        void AddCamera(Guid camera);
        void RemoveCamera(Guid camera);

        /// <summary>The LPR units (cameras) that read the plates entering and leaving the zone.</summary>
        System.Collections.Generic.IList<Guid> ParkingLprUnits { get; }
    }
}
