using System.Collections.Generic;

using Lantedor.AccessControl.Interfaces.UnitDiscovery;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule;

namespace Lantedor.AccessControl.Extensions
{
    /// <summary>
    /// Default interface module configuration used by implementations of the extended unit discovery.
    /// </summary>
    public class InterfaceModuleConfiguration : IInterfaceModuleConfiguration
    {
        /// <summary>
        /// Gets a boolean indicating if the InterfaceModule should be deleted from Directory
        /// </summary>
        public bool ToBeDeleted { get; set; }

        /// <summary>
        /// Gets a refercence to the child interface modules of the interface module
        /// </summary>
        public IList<IInterfaceModuleConfiguration> ChildInterfaceModules
        {
            // The list is created once and never replaced. Callers add and remove children through
            // this reference; no setter exists. ParentInterfaceModule is not kept in step with
            // this list here.
            get { return m_childInterfaceModules; }
        }

        /// <summary>
        /// Gets or sets the entity GUID of the Interface Module.
        /// </summary>
        public System.Guid EntityGuid { get; set; }

        /// <summary>
        /// Gets or sets the name of the interface controlling the devices.
        /// </summary>
        /// <value>The name of the interface controlling the devices.</value>
        public string InterfaceName { get; set; }

        /// <summary>
        /// Gets or sets the type of the interface.
        /// </summary>
        /// <value>The type of the interface.</value>
        public AccessControlInterfaceType InterfaceType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the parent interface module of the current interface module
        /// </summary>
        public IInterfaceModuleConfiguration ParentInterfaceModule { get; set; }

        /// <summary>
        /// Gets or sets the extension specific configuration.
        /// </summary>
        /// <value>The extension specific configuration.</value>
        public InterfaceModuleSpecificXmlBase SpecificXml { get; set; }

        /// <summary>
        /// A list of child interface module configurations
        /// </summary>
        private readonly List<IInterfaceModuleConfiguration> m_childInterfaceModules = new List<IInterfaceModuleConfiguration>();
    }
}
