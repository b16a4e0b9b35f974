// Stand-in for the host platform's service telling which doors are being unlocked (Lantedor.AccessControl.Interfaces.Services.IUnlockInProgressService).
using System;

namespace Lantedor.AccessControl.Interfaces.Services
{
    public interface IUnlockInProgressService
    {
        event EventHandler<UnlockInProgressServiceEventArgs> UpdateStatusOfDoorUnlockInProgressEvent;

        /// <summary>Whether an unlock of that door is in progress.</summary>
        bool DoorHasUnlockPending(Guid doorId);
    }
}
