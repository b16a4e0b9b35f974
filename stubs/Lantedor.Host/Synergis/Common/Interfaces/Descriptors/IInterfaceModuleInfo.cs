// Stand-in for the host platform's description of an interface module of a unit.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Descriptors
{
    public interface IInterfaceModuleInfo
    {
        string UniqueId { get; }
    }
}
