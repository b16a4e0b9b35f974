/*
 * Holds a unit's current SMCDescriptor, which both properties return as the same reference. It
 * replaces that descriptor only by compare-and-swap and publishes each accepted change as an
 * ExtensionDescriptorUpdated event.
 */
using Lantedor.AccessControl.Common.Tools;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    internal class DescriptorSource : IDescriptorProvider
    {
        private readonly object m_descriptorChangeLock = new object();

        private SMCDescriptor m_descriptor;

        public DescriptorSource(IOutPortOfExtensionEvents eventTarget, SMCDescriptor descriptor)
        {
            m_descriptor = descriptor;
            EventTarget = eventTarget;
        }

        private IOutPortOfExtensionEvents EventTarget { get; }

        public SMCDescriptor SMCDescriptor => m_descriptor;

        public IDeviceExtensionDescriptor DeviceExtensionDescriptor => m_descriptor;

        public void CompareExchange(
            SMCDescriptor oldDescriptor,
            SMCDescriptor newDescriptor)
        {
            // The lock makes the check, the swap and the enqueue one step. Events therefore reach
            // the port in swap order, and only one of two racing callers holding the same old
            // descriptor can win.
            lock (m_descriptorChangeLock)
            {
                if (ReferenceEquals(m_descriptor, oldDescriptor))
                {
                    m_descriptor = newDescriptor;

                    EventTarget.Enqueue(
                        new ExtensionEvent.ExtensionDescriptorUpdated(
                            DateTime.UtcNow,
                            newDescriptor.Clone() as IDeviceExtensionDescriptor));
                }
                else
                {
                    // The old reference no longer matches, so the update was built from a stale
                    // descriptor; it is refused with an exception rather than silently lost.
                    Developer.RaiseAttention("Missing an update!");

                    throw new InvalidOperationException("Optimistic concurrency failure: would have dropped descriptor update");
                }
            }
        }
    }
}
