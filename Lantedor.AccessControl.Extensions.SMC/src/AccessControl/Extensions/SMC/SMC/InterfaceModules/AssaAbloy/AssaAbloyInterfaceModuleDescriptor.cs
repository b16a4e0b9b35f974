/*
 * Describes the Assa Abloy IP interface module to the unit discovery layer. It has a fixed
 * identifier, a display name and an icon that is loaded once when the object is built. It covers
 * six Assa Abloy interface types, and each read of InterfaceTypes builds a new list. It has no
 * configuration or manual-add control, so callers that ask for either get null. Its validation
 * accepts any control.
 */
namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.AssaAbloy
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
    /// The Assa Abloy interface module.
    /// </summary>
    public sealed class AssaAbloyInterfaceModuleDescriptor : IInterfaceModuleDescriptor
    {
        /// <inheritdoc/>
        public ImageSource Icon { get; private set; }

        /// <inheritdoc/>
#pragma warning disable SA1623 // Property summary documentation should match accessors
        public Guid Id { get; } = new Guid("{F9E17901-2BC0-460E-97C4-A1809DA9C58C}");
#pragma warning restore SA1623 // Property summary documentation should match accessors

        /// <inheritdoc/>
        public IList<AccessControlInterfaceType> InterfaceTypes => new List<AccessControlInterfaceType>
        {
            AccessControlInterfaceType.AssaAbloyLockLeader480,
            AccessControlInterfaceType.AssaAbloyLockLeader960,
            AccessControlInterfaceType.AssaAbloyMulticlass,
            AccessControlInterfaceType.AssaAbloyIpp,
            AccessControlInterfaceType.AssaAbloyCencon,
            AccessControlInterfaceType.AssaAbloyMulticond
        };

        /// <inheritdoc/>
        public string Name { get; } = "Assa Abloy IP";

        /// <summary>
        /// Initializes a new instance of the <see cref="AssaAbloyInterfaceModuleDescriptor"/> class.
        /// </summary>
        public AssaAbloyInterfaceModuleDescriptor()
        {
            // The icon is resolved once here and stored in a property whose setter is private, so
            // later reads reuse the same image source.
            Icon = ImageProvider.GetImageSource(SmallImage.AssaAbloyIPModule);
        }

        /// <inheritdoc />
        public IInterfaceModuleConfiguration GetInterfaceConfiguration(UIElement control)
        {
            // No configuration object exists for this module, so the caller receives null whatever
            // control is passed in.
            return null;
        }

        /// <inheritdoc />
        public UIElement GetManualAddUnitCtl(IWorkspace workspace, IBOAccessControlUnit unit, IBOInterfaceModule interfaceModule)
        {
            // No control is built for manually adding a unit, and none of the three arguments is
            // read.
            return null;
        }

        /// <inheritdoc />
        public bool Validate(UIElement control)
        {
            // Any control passes, null included, because this module has no fields to check.
            return true;
        }
    }
}
