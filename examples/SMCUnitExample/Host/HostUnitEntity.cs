// The enrolled unit as the example host's directory holds it: an access-control unit of the SMC extension type with
// no doors, areas, zones or interface modules yet, in the time zone of this machine.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Security;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace SMCUnitExample.Host
{
    public sealed class HostUnitEntity : IBOAccessControlUnit
    {
        public HostUnitEntity(string name, byte extensionType, string username, IPAddress address)
        {
            Name = name;
            ExtensionType = extensionType;
            Username = username;
            IPAddress = address;
        }

        public Guid EntityGuid { get; } = Guid.NewGuid();
        public string Name { get; set; }
        public EntityType Type => EntityType.AccessControlUnit;
        public bool Running => RunningState == RunningState.Running;
        public RunningState RunningState { get; set; } = RunningState.Running;
        public List<Guid> Children { get; } = new List<Guid>();
        public string Description { get; set; } = string.Empty;
        public Guid CustomIcon { get; set; }
        public int? LogicalID { get; set; }
        public bool IsFederated => false;
        public int? OriginalVersion => null;
        public string OriginalDirectory => null;
        public EntityOwners Owners => null;
        public IList<Guid> HierarchicalParents { get; } = new List<Guid>();
        public bool Synchronised => false;
        public bool Shared => false;
        public bool IsOwnedByPlugin => false;
        public bool NewlyCreated => false;
        public IList<Guid> Partitions { get; } = new List<Guid>();
        public IList<Guid> HierarchicalChildren { get; } = new List<Guid>();

        public IEnumerable<Guid> Devices => new Guid[0];
        public IList<Guid> Doors { get; } = new List<Guid>();
        public IList<Guid> Elevators { get; } = new List<Guid>();
        public IList<Guid> Areas { get; } = new List<Guid>();
        public IList<Guid> Zones { get; } = new List<Guid>();
        public byte ExtensionType { get; }
        public AccessControlUnitType AccessControlUnitType => AccessControlUnitType.Unknown;
        public OfflineSynchronizationMode OfflineSyncMode => OfflineSynchronizationMode.Automatic;
        public string SpecificExtensionXml { get; set; }
        public string Username { get; }
        public SecureString Password => new SecureString();
        public TimeZoneInfo TimeZone => TimeZoneInfo.Local;
        public IEnumerable<Guid> InterfaceModules => new Guid[0];
        public IPAddress IPAddress { get; }
        public IList<IZoneLinkingMapping> ZoneLinkingMappings { get; private set; } = new List<IZoneLinkingMapping>();

        public IEnumerable<Guid> GetUnitAccessPoints() => new Guid[0];
        public void SetZoneLinkingMappings(IList<IZoneLinkingMapping> mappings) => ZoneLinkingMappings = mappings;
        public bool GetEvent2Action(bool includeInherited, out Collection<IActionEventInfo> infos)
        {
            infos = new Collection<IActionEventInfo>();
            return false;
        }
        public bool HasState(States state) => false;
        public bool AddChild(Guid child)
        {
            if (Children.Contains(child))
                return false;
            Children.Add(child);
            return true;
        }
        public bool RemoveChild(Guid child) => Children.Remove(child);
        public void AddHierarchicalChildren(Guid child) => HierarchicalChildren.Add(child);
        public void RemoveHierarchicalChildren(Guid child) => HierarchicalChildren.Remove(child);
        public bool GetAllParents(ref List<Guid> parents, bool recursive)
        {
            parents.AddRange(HierarchicalParents);
            return HierarchicalParents.Count > 0;
        }
    }
}
