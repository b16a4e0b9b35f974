// Stand-in for the host platform's interface-module descriptor (how the Config Tool shows and configures one kind of interface module).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Interfaces.UnitDiscovery
{
    public interface IInterfaceModuleDescriptor
    {
        ImageSource Icon { get; }
        Guid Id { get; }
        IList<AccessControlInterfaceType> InterfaceTypes { get; }
        string Name { get; }
        IInterfaceModuleConfiguration GetInterfaceConfiguration(UIElement control);
        UIElement GetManualAddUnitCtl(IWorkspace workspace, IBOAccessControlUnit unit, IBOInterfaceModule interfaceModule);
        bool Validate(UIElement control);
    }
}
