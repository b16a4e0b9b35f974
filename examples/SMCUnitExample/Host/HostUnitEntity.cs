// The enrolled unit as the example host's directory holds it: an access-control unit of the SMC extension type with
// no doors, areas, zones or interface modules yet, in the time zone of this machine.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Security;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Notifications;

namespace SMCUnitExample.Host
{
    public sealed class HostUnitEntity : HostEntity, IBOAccessControlUnit
    {
        /// <summary>
        /// Each unit gets a fresh Guid from Guid.NewGuid, so two units built with the same name are
        /// still distinct entities. The extension type, username and address are stored exactly as
        /// given, with no checks.
        /// </summary>
        public HostUnitEntity(string name, byte extensionType, string username, IPAddress address)
            : base(EntityType.AccessControlUnit, name, Guid.NewGuid())
        {
            ExtensionType = extensionType;
            Username = username;
            IPAddress = address;
        }

        /// <summary>The unit's devices the directory holds (none until the host adds them).</summary>
        public List<Guid> DeviceList { get; } = new List<Guid>();
        /// <summary>
        /// Devices returns DeviceList itself rather than a copy, so a Guid added to DeviceList
        /// shows up here at once.
        /// </summary>
        public IEnumerable<Guid> Devices => DeviceList;
        /// <summary>
        /// Doors, Elevators, Areas and Zones start empty and have no setters; callers fill these
        /// same list instances.
        /// </summary>
        public IList<Guid> Doors { get; } = new List<Guid>();
        public IList<Guid> Elevators { get; } = new List<Guid>();
        public IList<Guid> Areas { get; } = new List<Guid>();
        public IList<Guid> Zones { get; } = new List<Guid>();
        public byte ExtensionType { get; }
        /// <summary>
        /// The unit type is fixed at Unknown and the offline sync mode at Automatic, whatever the
        /// constructor was given.
        /// </summary>
        public AccessControlUnitType AccessControlUnitType => AccessControlUnitType.Unknown;
        public OfflineSynchronizationMode OfflineSyncMode => OfflineSynchronizationMode.Automatic;
        public string SpecificExtensionXml { get; set; }
        public string Username { get; }
        /// <summary>
        /// Every read returns a new, empty SecureString; no password is stored, and the constructor
        /// takes none.
        /// </summary>
        public SecureString Password => new SecureString();
        /// <summary>
        /// TimeZone is read from TimeZoneInfo.Local each time the property is read, so it follows
        /// this machine's setting.
        /// </summary>
        public TimeZoneInfo TimeZone => TimeZoneInfo.Local;
        public bool ZoneIOLinkInProgress { get; set; }
        /// <summary>
        /// InterfaceModules is a new empty array on every read.
        /// </summary>
        public IEnumerable<Guid> InterfaceModules => new Guid[0];
        public IPAddress IPAddress { get; }
        /// <summary>
        /// ZoneLinkingMappings starts as an empty read-only collection, and only
        /// SetZoneLinkingMappings replaces it.
        /// </summary>
        public ReadOnlyCollection<IZoneLinkingMapping> ZoneLinkingMappings { get; private set; } = new ReadOnlyCollection<IZoneLinkingMapping>(new List<IZoneLinkingMapping>());

        /// <summary>The latest value of each statistic the extension recorded.</summary>
        public IDictionary<UnitStatisticsType, UnitStatisticsEntry> Statistics { get; } = new Dictionary<UnitStatisticsType, UnitStatisticsEntry>();

        public IEnumerable<Guid> GetUnitAccessPoints() => new Guid[0];
        /// <summary>
        /// The mappings are copied into a new List before they are wrapped, so later changes to the
        /// caller's list do not show here. A null argument throws ArgumentNullException from the
        /// List constructor.
        /// </summary>
        public void SetZoneLinkingMappings(IList<IZoneLinkingMapping> mappings) => ZoneLinkingMappings = new ReadOnlyCollection<IZoneLinkingMapping>(new List<IZoneLinkingMapping>(mappings));
        /// <summary>
        /// The indexer assignment adds a new entry or overwrites an existing one. Two calls with
        /// the same type therefore keep only the second entry.
        /// </summary>
        public void UpdateStats(UnitStatisticsType type, UnitStatisticsEntry entry) => Statistics[type] = entry;
        /// <summary>
        /// These explicit IBOAccessControlUnit members throw NotSupportedException when reached
        /// through the interface.
        /// </summary>
        string Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessControlUnit.FirmwareVersion => throw new System.NotSupportedException();
        string Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessControlUnit.Manufacturer => throw new System.NotSupportedException();
        string Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessControlUnit.Model => throw new System.NotSupportedException();
        string Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessControlUnit.PlatformVersion => throw new System.NotSupportedException();
    }
}
