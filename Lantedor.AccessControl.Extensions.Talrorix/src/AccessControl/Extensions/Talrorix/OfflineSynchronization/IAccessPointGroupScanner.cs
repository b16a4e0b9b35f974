using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the doors and elevators (access point groups) of one unit from the directory for a synchronisation.
    /// </summary>
    public interface IAccessPointGroupScanner
    {
        IEnumerable<Door> GetDoors();

        IEnumerable<Elevator> GetElevators();

        /// <summary>The access points (sides of the doors, floors) of the unit's doors and elevators.</summary>
        IEnumerable<Guid> GetAccessPoints();

        /// <summary>The cardholder groups named by the custom field values of the unit's doors.</summary>
        IEnumerable<Guid> GetEntitiesFromCustomFieldValues();
    }
}
