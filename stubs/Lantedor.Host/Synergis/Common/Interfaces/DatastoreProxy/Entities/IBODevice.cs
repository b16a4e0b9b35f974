// Stand-in for the host platform's device business object.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBODevice : IBOEntity
    {
        string UniqueId { get; }
        string XmlData { get; }
        DeviceType DeviceType { get; }
        Guid PhysicalParent { get; }
        IList<Guid> AccessPoint { get; }
        DeviceReaderMode ReaderMode { get; }
        Guid CardKeypadCoverage { get; }

        bool IsInput { get; }
        bool IsOutput { get; }
        InputState InputState { get; }
        OutputState OutputState { get; }
    }
}
