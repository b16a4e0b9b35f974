// Stand-in for the host's licence-plate reader unit entity.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOLprUnit : IBOEntity
    {
        IList<Guid> Devices { get; }

        Lantedor.Synergis.Common.Enumerations.LprUnitType LprUnitType { get; }

        /// <summary>How the unit is reached (null when it has no connection settings).</summary>
        Lantedor.LicensePlateManagement.Common.Net.Connectivity.ConnectionInfo ConnectionInfo { get; }

        string PhysicalAddress { get; }

        string FirmwareVersion { get; }

        string Manufacturer { get; }

        string Model { get; }
    }
}
