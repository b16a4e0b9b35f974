using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// An extension whose unit runs emergency doors (request-to-exit granted by the operator, delayed unlock).
    /// </summary>
    public interface ISupportsEmergencyDoor
    {
        Task EmergencyDoorGrantRexAsync(Guid doorGuid);

        /// <summary>Tells the unit the host still watches the door; sent periodically, not awaited.</summary>
        void EmergencyDoorKeepAlive(Guid doorGuid);

        Task EmergencyDoorUnlockPostponeAsync(Guid doorGuid);

        Task EmergencyDoorResetAsync(Guid doorGuid);
    }
}
