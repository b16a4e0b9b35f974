// A reader of the enrolled unit as the example host's directory holds it: a card-only reader device whose XML is the
// reader's descriptor, with its physical parent (the unit) and the access point (door side) it reads for.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class HostDeviceEntity : HostEntity, IBODevice
    {
        /// <summary>
        /// physicalParent is the Guid of the unit the reader belongs to. AccessPoint starts empty,
        /// so the host must add the door side's Guid itself.
        /// </summary>
        public HostDeviceEntity(string name, string uniqueId, string xmlData, Guid physicalParent) : base(EntityType.Device, name, Guid.NewGuid())
        {
            UniqueId = uniqueId;
            XmlData = xmlData;
            PhysicalParent = physicalParent;
        }

        public string UniqueId { get; }
        public string XmlData { get; }
        /// <summary>
        /// These values are fixed for every device: a card-only reader with no keypad coverage
        /// (Guid.Empty) that is neither an input nor an output.
        /// </summary>
        public DeviceType DeviceType => DeviceType.Reader;
        public Guid PhysicalParent { get; }
        /// <summary>
        /// This list and HostAccessPointEntity.Device describe the same link from opposite ends.
        /// Neither class updates the other, so the caller has to set both sides.
        /// </summary>
        public List<Guid> AccessPoint { get; } = new List<Guid>();
        public DeviceReaderMode ReaderMode => DeviceReaderMode.CardOnly;
        public Guid CardKeypadCoverage => Guid.Empty;
        public bool IsInput => false;
        public bool IsOutput => false;
        /// <summary>
        /// These explicit IBODevice members throw NotSupportedException when reached through the
        /// interface.
        /// </summary>
        InputState Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice.InputState => throw new NotSupportedException();
        OutputState Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice.OutputState => throw new NotSupportedException();
        string Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice.GetDeviceFullName(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy) => throw new NotSupportedException();
        IList<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice.DeviceAssociations => throw new NotSupportedException();
        Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice.InterfaceModule => throw new NotSupportedException();
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice.TriggerOutput(Guid outputBehaviorId) => throw new NotSupportedException();
        int Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice.CardKeypadTimeout => throw new NotSupportedException();
        Lantedor.Sentinel.Common.Config.Enumerations.DeviceReaderType Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice.ReaderType => throw new NotSupportedException();
    }
}
