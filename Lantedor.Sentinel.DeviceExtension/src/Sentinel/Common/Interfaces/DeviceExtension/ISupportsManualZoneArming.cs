using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// An extension whose unit arms and disarms its zones on the operator's command.
    /// </summary>
    public interface ISupportsManualZoneArming
    {
        Task ArmAsync(Guid zoneGuid);

        Task DisarmAsync(Guid zoneGuid);
    }
}
