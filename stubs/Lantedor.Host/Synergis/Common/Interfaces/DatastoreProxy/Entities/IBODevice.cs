// Stand-in for the host platform's device business object.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBODevice : IBOEntity
    {
        string UniqueId { get; }
        string XmlData { get; }
        DeviceType DeviceType { get; }
        Guid PhysicalParent { get; }
        List<Guid> AccessPoint { get; }
        DeviceReaderMode ReaderMode { get; }
        Guid CardKeypadCoverage { get; }

        bool IsInput { get; }
        bool IsOutput { get; }
        InputState InputState { get; }
        OutputState OutputState { get; }

        /// <summary>The device's name preceded by those of its parents.</summary>
        string GetDeviceFullName(IDatastoreProxy proxy);

        /// <summary>The entities associated with the device (cameras...).</summary>
        IList<Guid> DeviceAssociations { get; }

        Guid InterfaceModule { get; }

        /// <summary>Triggers the output with that output behavior.</summary>
        void TriggerOutput(Guid outputBehaviorId);

        /// <summary>How long a card-and-keypad reader waits for the PIN, in milliseconds.</summary>
        int CardKeypadTimeout { get; }
        Lantedor.Sentinel.Common.Config.Enumerations.DeviceReaderType ReaderType { get; }
    }
}
