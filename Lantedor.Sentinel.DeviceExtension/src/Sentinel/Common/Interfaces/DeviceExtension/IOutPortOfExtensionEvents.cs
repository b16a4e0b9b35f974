// The port through which a device extension hands its events to the host.
using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IOutPortOfExtensionEvents
    {
        /// <summary>Hands one event over; returns when it is queued.</summary>
        void Enqueue(ExtensionEvent m);

        /// <summary>Hands one event over; the task ends when the event is taken.</summary>
        Task EnqueueAsync(ExtensionEvent m);
    }
}
