// How the host reaches a unit (address, credentials...); each driver brings its own kind.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IUnitConnectionInfo
    {
        /// <summary>What identifies the unit among those of the role (its address, as a rule).</summary>
        string UniqueID { get; }
    }
}
