// Stand-in for the host platform's contract of a device that sits on an interface module.
using System;

namespace Lantedor.AccessControl.Extensions.Interfaces
{
    public interface IDeviceUnderInterface
    {
        string InterfaceUniqueId { get; }
    }
}
