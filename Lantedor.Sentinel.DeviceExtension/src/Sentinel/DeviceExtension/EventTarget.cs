/*
 * Defines the stages of the extension's outgoing event chain; each stage implements
 * IOutPortOfExtensionEvents and forwards to the next. BufferMessages holds events in a list until
 * FlushAndSwitchToPassThrough forwards them in arrival order and drops the list, after which
 * events pass straight through. InjectSerial writes the current unit serial into each event before
 * handing it on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.DeviceExtension
{
    internal abstract class EventTarget : IOutPortOfExtensionEvents
    {
        public class BufferMessages : EventTarget, IOutPortOfExtensionEvents,
            IDisposable
        {
            private IOutPortOfExtensionEvents m_next;
            private readonly object m_backendChangeLock = new object();

            private readonly DateTime
                m_creationTime = DateTime.UtcNow;

            /// <summary>
            /// A non-null list means buffering mode and null means pass-through; the list becomes
            /// null only in FlushAndSwitchToPassThrough.
            /// </summary>
            private List<ExtensionEvent> m_buffered =
                new List<ExtensionEvent>();

            public BufferMessages(IOutPortOfExtensionEvents next)
            {
                m_next = next;
            }

            public void Dispose()
            {
                // Empties the buffer but leaves it non-null, so events enqueued afterwards are
                // still held rather than forwarded.
                m_buffered?.Clear();
            }

            public override void Enqueue(ExtensionEvent m)
            {
                // The outer lock orders each enqueue against the flush, so no event is added to a
                // list that is being forwarded, and buffered events reach the next stage before
                // any later event.
                lock (m_backendChangeLock)
                {
                    if (m_buffered != null)
                    {
                        lock (m_buffered)
                        {
                            m_buffered.Add(m);
                        }
                    }
                    else
                    {
                        m_next.Enqueue(m);
                    }
                }
            }

            public override Task EnqueueAsync(ExtensionEvent m)
            {
                lock (m_backendChangeLock)
                {
                    if (m_buffered != null)
                    {
                        lock (m_buffered)
                        {
                            m_buffered.Add(m);
                        }
                        // A buffered event is reported as done at once, although it has not yet
                        // reached the next stage.
                        return Task.FromResult(true);
                    }
                    else
                    {
                        return m_next.EnqueueAsync(m);
                    }
                }
            }

            public void FlushAndSwitchToPassThrough()
            {
                lock (m_backendChangeLock)
                {
                    if (m_buffered != null)
                    {
                        // Flushed events go through the synchronous Enqueue even if they arrived
                        // through EnqueueAsync, and the lock blocks new enqueues throughout.
                        foreach (var e in m_buffered)
                        {
                            m_next.Enqueue(e);
                        }

                        m_buffered = null;
                    }
                }
            }
        }


        public class InjectSerial : EventTarget, IOutPortOfExtensionEvents
        {
            private readonly IOutPortOfExtensionEvents m_base;
            private Func<string> m_getSerial;

            private readonly DateTime
                m_creationTime = DateTime.UtcNow;

            public InjectSerial(Func<string> getSerial,
                IOutPortOfExtensionEvents @base)
            {
                m_base = @base;
                m_getSerial = getSerial;
            }

            public override void Enqueue(ExtensionEvent m)
            {
                // The event is changed in place before being forwarded, and the serial is read
                // fresh for each event.
                m.UnitSerial = m_getSerial();
                m_base.Enqueue(m);
            }

            public override Task EnqueueAsync(ExtensionEvent m)
            {
                m.UnitSerial = m_getSerial();
                return m_base.EnqueueAsync(m);
            }
        }

        protected EventTarget()
        {
        }

        public abstract void Enqueue(ExtensionEvent m);

        public abstract Task EnqueueAsync(ExtensionEvent m);
    }
}
