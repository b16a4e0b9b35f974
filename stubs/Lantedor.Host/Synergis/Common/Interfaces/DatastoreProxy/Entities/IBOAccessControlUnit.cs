// Stand-in for the host platform's access control unit business object.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAccessControlUnit : IBOEntity, ISupportTimeZone
    {
        IEnumerable<Guid> Devices { get; }
        IList<Guid> Doors { get; }
        IList<Guid> Elevators { get; }
        IList<Guid> Areas { get; }
        IList<Guid> Zones { get; }
        byte ExtensionType { get; }
        AccessControlUnitType AccessControlUnitType { get; }
        OfflineSynchronizationMode OfflineSyncMode { get; }
        string SpecificExtensionXml { get; set; }

        /// <summary>The account the role logs on to the unit with.</summary>
        string Username { get; }
        System.Security.SecureString Password { get; }

        /// <summary>Whether the unit is online.</summary>
        bool Running { get; }
        IEnumerable<Guid> GetUnitAccessPoints();
        void SetZoneLinkingMappings(IList<IZoneLinkingMapping> mappings);

        /// <summary>The unit's zone links, as last set.</summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IZoneLinkingMapping> ZoneLinkingMappings { get; }

        /// <summary>Records the latest value of one of the unit's statistics.</summary>
        void UpdateStats(Lantedor.Synergis.Routables.Notifications.UnitStatisticsType type, Lantedor.Synergis.Routables.Notifications.UnitStatisticsEntry entry);

        /// <summary>The unit's interface modules.</summary>
        IEnumerable<Guid> InterfaceModules { get; }

        System.Net.IPAddress IPAddress { get; }

        string Manufacturer { get; }

        string Model { get; }

        string FirmwareVersion { get; }

        string PlatformVersion { get; }

        /// <summary>The unit's zone I/O linking is being sent to it.</summary>
        bool ZoneIOLinkInProgress { get; set; }
    }
}
