// Stand-in for the host platform's notice that an unlock began or ended on some doors (Lantedor.AccessControl.Interfaces.Services.UnlockInProgressServiceEventArgs).
using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Interfaces.Services
{
    public class UnlockInProgressServiceEventArgs : EventArgs
    {
        public UnlockInProgressServiceEventArgs(IEnumerable<Guid> doors, bool isDoorUnlockInProgress)
        {
            Doors = doors;
            IsDoorUnlockInProgress = isDoorUnlockInProgress;
        }

        public IEnumerable<Guid> Doors { get; }

        public bool IsDoorUnlockInProgress { get; }
    }
}
