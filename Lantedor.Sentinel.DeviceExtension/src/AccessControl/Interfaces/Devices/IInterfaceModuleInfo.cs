// An interface module (expansion board) of a unit, as a device extension reports it.
using System;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Interfaces.Devices
{
    public interface IInterfaceModuleInfo
    {
        string InterfaceUniqueId { get; }
        string ParentInterfaceUniqueId { get; }
        Guid? InterfaceEntityGuid { get; }
        AccessControlInterfaceType InterfaceType { get; set; }
        string InterfaceName { get; }
    }
}
