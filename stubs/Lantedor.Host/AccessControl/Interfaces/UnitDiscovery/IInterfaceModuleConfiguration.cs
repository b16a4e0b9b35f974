// Stand-in for the host platform's interface module configuration contract.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule;

namespace Lantedor.AccessControl.Interfaces.UnitDiscovery
{
    public interface IInterfaceModuleConfiguration
    {
        IList<IInterfaceModuleConfiguration> ChildInterfaceModules { get; }
        AccessControlInterfaceType InterfaceType { get; set; }
        IInterfaceModuleConfiguration ParentInterfaceModule { get; set; }
        InterfaceModuleSpecificXmlBase SpecificXml { get; set; }

        /// <summary>The interface module entity this configuration is for (Guid.Empty when not created yet).</summary>
        Guid EntityGuid { get; }
    }
}
