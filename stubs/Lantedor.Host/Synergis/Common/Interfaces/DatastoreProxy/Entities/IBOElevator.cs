// Stand-in for the host platform's elevator business object.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOElevator : IBOEntity
    {
        IList<Guid> Devices { get; }
        int ElevatorRelayTimeout { get; }
        bool IsFreeAccessOnNormalOutput { get; }
        List<Guid> UnlockingCoverages { get; }
        List<Guid> UnlockingExceptionsCoverages { get; }

        /// <summary>The access point of the reader in the cabin (null when there is none).</summary>
        IBOAccessPoint FetchCabinReader();
    }
}
