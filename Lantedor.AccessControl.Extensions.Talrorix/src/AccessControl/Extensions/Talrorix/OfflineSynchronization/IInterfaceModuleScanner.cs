using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the interface modules the host owns under the unit.
    /// </summary>
    public interface IInterfaceModuleScanner
    {
        IReadOnlyCollection<InterfaceModule> GetInterfaceModules();
    }
}
