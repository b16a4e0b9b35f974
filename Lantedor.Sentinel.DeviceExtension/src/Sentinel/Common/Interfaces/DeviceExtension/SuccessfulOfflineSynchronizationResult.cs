// The result of an offline synchronisation that succeeded.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public class SuccessfulOfflineSynchronizationResult
    {
        /// <summary>Until when the unit may work offline on what it received; default when not set.</summary>
        public DateTime ExpirationUtc { get; set; }
    }
}
