using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// An extension that can read the current state of its unit's inputs and outputs on demand.
    /// </summary>
    public interface IQueryDevicesState
    {
        Task<DevicesState> GetDevicesState(IEnumerable<string> inputUniqueIds, IEnumerable<string> outputUniqueIds);
    }
}
