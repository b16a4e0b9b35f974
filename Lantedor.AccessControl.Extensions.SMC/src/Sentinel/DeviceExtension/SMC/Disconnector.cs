using System;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using static Lantedor.Sentinel.DeviceExtension.DeviceExtensionBase;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// Reports a unit disconnection as an extension event.
    /// </summary>
    internal class Disconnector : IDisconnector
    {
        private IOutPortOfExtensionEvents EventTarget { get; }

        public Disconnector(IOutPortOfExtensionEvents EventTarget)
        {
            this.EventTarget = EventTarget;
        }

        /// <summary>
        /// This method never throws. Enqueue failures are swallowed so that the caller's cleanup
        /// can still finish. As a result, a failed enqueue means the disconnection event is lost.
        /// </summary>
        public async Task RaiseDisconnectedAsync(string details)
        {
            try
            {
                await EventTarget.EnqueueAsync(
                    new ExtensionEvent.UnitDisconnected
                    {
                        DisconnectionMessage = details,
                        TimestampUtc = DateTime.UtcNow
                    });
            }
            catch
            {
                //We don't care. this is an out port. It won't be enough to cause a lifetime issue
                //And ignoring it will ensure the rest of the cleanup will still go through
            }
        }
    }
}
