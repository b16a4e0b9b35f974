/*
 * Implements IInterfaceModuleDescriptor for Salto Sallis with fixed values: a display name, one
 * interface type, a general access-control icon and a constant Guid. It offers no manual-add
 * control and no configuration object, since both return null, and its Validate accepts every
 * control.
 */
using Lantedor.AccessControl.Interfaces.UnitDiscovery;
using Lantedor.AccessControl.Resources;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.SaltoSallis
{
    /// <summary>
    /// This class describes the SaltoSallis unit interface module. 
    /// </summary>
    public sealed class SaltoSallisInterfaceModuleDescriptor : IInterfaceModuleDescriptor
    {
        public SaltoSallisInterfaceModuleDescriptor()
        {
            // The icon is looked up once here and kept for the object's lifetime.
            Icon = ImageProvider.GetImageSource(Lantedor.AccessControl.Resources.Images.SmallImage.AccessControlGeneral);
        }

        #region IInterfaceModuleDescriptor members

        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        public string Name
        {
            get { return "Salto Sallis"; }
        }

        /// <summary>
        /// Gets the unit type.
        /// </summary>
        public IList<AccessControlInterfaceType> InterfaceTypes
        {
            get
            {
                // A new list is built on each call, so a caller that changes the returned list
                // does not affect later calls.
                return (new List<AccessControlInterfaceType> { AccessControlInterfaceType.SaltoSallis });
            }
        }

        /// <summary>
        /// Gets the unit icon.
        /// </summary>
        public ImageSource Icon { get; private set; }

        /// <summary>
        /// Gets the unit guid.
        /// </summary>
        public Guid Id
        {
            // Parsed from the same constant on each call, so every instance reports an identical
            // Id.
            get { return new Guid("{06A0AE7B-FD7E-4743-8224-D954DB0F4971}"); }
        }

        /// <summary>
        /// Always null: callers get no control for adding a unit by hand.
        /// </summary>
        public UIElement GetManualAddUnitCtl(IWorkspace workspace, IBOAccessControlUnit unit, IBOInterfaceModule interfaceModule)
        {
            return null;
        }

        public IInterfaceModuleConfiguration GetInterfaceConfiguration(UIElement control)
        {
            return null;
        }

        /// <summary>
        /// Accepts any control, including null, without inspecting it.
        /// </summary>
        public bool Validate(UIElement control)
        {
            return true;
        }

        #endregion IInterfaceModuleDescriptor members
    }
}
