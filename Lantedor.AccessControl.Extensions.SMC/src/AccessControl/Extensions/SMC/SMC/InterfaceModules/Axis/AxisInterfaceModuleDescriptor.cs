/*
 * Describes the Axis interface module to unit discovery, with a fixed identifier, a name and an
 * icon set in the constructor. It covers two Axis interface types, returned in a new list on every
 * read. It offers no configuration or manual-add control, and it accepts every control in
 * validation.
 */
namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.Axis
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using Lantedor.AccessControl.Interfaces.UnitDiscovery;
    using Lantedor.AccessControl.Resources.Images;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// The Axis interface module.
    /// </summary>
    public sealed class AxisInterfaceModuleDescriptor : IInterfaceModuleDescriptor
    {
        /// <inheritdoc/>
        public ImageSource Icon { get; private set; }

        /// <inheritdoc/>
#pragma warning disable SA1623 // Property summary documentation should match accessors
        public Guid Id { get; } = new Guid("{ED6940F7-8871-4303-A5A2-B1FFD3E3327D}");
#pragma warning restore SA1623 // Property summary documentation should match accessors

        /// <inheritdoc />
        public IList<AccessControlInterfaceType> InterfaceTypes => new List<AccessControlInterfaceType>
        {
            AccessControlInterfaceType.AxisFaceCamera,
            AccessControlInterfaceType.Axis3300
        };

        /// <inheritdoc/>
        public string Name { get; } = "Axis";

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisInterfaceModuleDescriptor"/> class.
        /// </summary>
        public AxisInterfaceModuleDescriptor()
        {
            // The icon is looked up once per instance and kept behind a private setter.
            Icon = ImageProvider.GetImageSource(SmallImage.AxisA1001);
        }

        /// <inheritdoc />
        public IInterfaceModuleConfiguration GetInterfaceConfiguration(UIElement control)
        {
            // The caller gets null for any control, because this module carries no configuration.
            return null;
        }

        /// <inheritdoc />
        public UIElement GetManualAddUnitCtl(IWorkspace workspace, IBOAccessControlUnit unit, IBOInterfaceModule interfaceModule)
        {
            // No manual-add control is produced, and workspace, unit and module are ignored.
            return null;
        }

        /// <inheritdoc />
        public bool Validate(UIElement control)
        {
            // Validation succeeds for every input, including a null control.
            return true;
        }
    }
}
