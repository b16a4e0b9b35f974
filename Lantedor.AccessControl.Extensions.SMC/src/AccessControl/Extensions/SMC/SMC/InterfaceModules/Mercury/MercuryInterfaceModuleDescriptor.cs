/*
 * Describes the Mercury interface module to unit discovery and supplies its editing controls.
 * GetManualAddUnitCtl hands out one of two control kinds: MercuryInterfaceCtl for add mode and bus
 * types, or InterfaceConfigurationCtl for serial types. GetInterfaceConfiguration and Validate
 * later receive that same control and test for the same two kinds. A control of any other kind
 * therefore yields a null configuration and fails validation.
 */
namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.Mercury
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
    /// The Mercury interface module.
    /// </summary>
    public sealed class MercuryInterfaceModuleDescriptor : IInterfaceModuleDescriptor
    {
        /// <inheritdoc/>
        public ImageSource Icon { get; private set; }

        /// <inheritdoc/>
#pragma warning disable SA1623 // Property summary documentation should match accessors
        public Guid Id { get; } = new Guid("{3F738800-1E5B-4861-AD64-4EA8EE9D4B63}");
#pragma warning restore SA1623 // Property summary documentation should match accessors

        /// <inheritdoc />
        public IList<AccessControlInterfaceType> InterfaceTypes => AccessControlInterfaceTypeHelper.MercuryInterfaceTypes;

        /// <inheritdoc/>
        public string Name { get; } = "Mercury Security";

        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryInterfaceModuleDescriptor"/> class.
        /// </summary>
        public MercuryInterfaceModuleDescriptor()
        {
            Icon = ImageProvider.GetImageSource(SmallImage.EP4502);
        }

        /// <inheritdoc />
        public IInterfaceModuleConfiguration GetInterfaceConfiguration(UIElement control)
        {
            // The MercuryInterfaceCtl test comes first. Any other control, including null, falls
            // through to the InterfaceConfigurationCtl test and then to null.
            var ctl = control as MercuryInterfaceCtl;
            if (ctl != null)
            {
                return ctl.Configuration;
            }

            var config = control as InterfaceConfigurationCtl;
            if (config != null)
            {
                return config.Configuration;
            }

            return null;
        }

        /// <inheritdoc />
        public UIElement GetManualAddUnitCtl(IWorkspace workspace, IBOAccessControlUnit unit, IBOInterfaceModule interfaceModule)
        {
            // A null module means add mode. The unit is still dereferenced for its EntityGuid in
            // this branch and in the bus branch, so it must not be null there.
            if (interfaceModule == null)
            {
                // if interface module is not specified, then we are in add mode
                return new MercuryInterfaceCtl(workspace, null, unit.EntityGuid);
            }

            // Serial types are tested before bus types, so a type present in both helper lists
            // gets the serial editor.
            if (AccessControlInterfaceTypeHelper.MercurySerialInterfaceTypes.Contains(interfaceModule.InterfaceType))
            {
                return new InterfaceConfigurationCtl(workspace, interfaceModule, false);
            }

            if (AccessControlInterfaceTypeHelper.MercuryBusInterfaceTypes.Contains(interfaceModule.InterfaceType))
            {
                return new MercuryInterfaceCtl(workspace, interfaceModule, unit.EntityGuid);
            }

            // A type in neither list gets no control.
            return null;
        }

        /// <inheritdoc />
        public bool Validate(UIElement control)
        {
            var mercurtyCtl = control as MercuryInterfaceCtl;
            if (mercurtyCtl != null)
            {
                return mercurtyCtl.Validate();
            }

            var returnCtl = control as InterfaceConfigurationCtl;
            // A null control or a control of any other kind fails, whereas the Assa Abloy and Axis
            // descriptors accept every control.
            return returnCtl != null && returnCtl.Validate();
        }
    }
}
