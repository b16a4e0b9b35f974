// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOInterfaceModule
// (an interface module under an access-control unit, as the directory holds it).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOInterfaceModule : IBOEntity
    {
        AccessControlInterfaceType InterfaceType { get; }

        /// <summary>The module type as a number (an AccessControlInterfaceType value).</summary>
        int SubType { get; }

        /// <summary>The access-control unit the module belongs to.</summary>
        Guid Unit { get; }

        /// <summary>The module this one is connected to; Guid.Empty when it sits on the unit.</summary>
        Guid ParentInterfaceModule { get; }

        IEnumerable<Guid> ChildInterfaceModules { get; }

        /// <summary>Whether the module is online.</summary>
        bool Running { get; }

        /// <summary>The module's configuration XML.</summary>
        string XmlInfo { get; }

        /// <summary>The module's model-specific configuration, deserialized from its XML.</summary>
        object SpecificXmlObject { get; }

        /// <summary>The id the unit gives the module (its pointer).</summary>
        string UniqueId { get; }

        /// <summary>The module's name on its bus (its physical name).</summary>
        string PhysicalName { get; }
    }
}
