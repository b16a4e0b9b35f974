// Stand-in for the host platform's Lantedor.Utils.WeakMulticastDelegate: event handlers held through weak references, so a subscriber can be collected.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Utils
{
    public sealed class WeakMulticastDelegate
    {
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(WeakMulticastDelegate));

        private readonly List<Entry> m_entries;

        private WeakMulticastDelegate(List<Entry> entries)
        {
            m_entries = entries;
        }

        /// <summary>The chain with the handler added, unless it is there already.</summary>
        public static WeakMulticastDelegate CombineUnique(WeakMulticastDelegate chain, Delegate handler)
        {
            var entries = chain?.Live() ?? new List<Entry>();
            if (handler != null && !entries.Any(e => e.Matches(handler)))
            {
                entries.Add(new Entry(handler));
            }
            return entries.Count == 0 ? null : new WeakMulticastDelegate(entries);
        }

        /// <summary>The chain without the handler (and without handlers whose subscriber was collected); null when empty.</summary>
        public static WeakMulticastDelegate Remove(WeakMulticastDelegate chain, Delegate handler)
        {
            var entries = chain?.Live() ?? new List<Entry>();
            if (handler != null)
            {
                entries.RemoveAll(e => e.Matches(handler));
            }
            return entries.Count == 0 ? null : new WeakMulticastDelegate(entries);
        }

        /// <summary>Calls each live handler with a null sender and the arguments; a handler that throws is traced and the others still run.</summary>
        public void InvokeSafe(EventArgs args)
        {
            foreach (var entry in Live())
            {
                try
                {
                    entry.Method.Invoke(entry.Target?.Target, new object[] { null, args });
                }
                catch (TargetInvocationException e)
                {
                    s_logger.TraceError(e.InnerException ?? e, "An event handler failed");
                }
            }
        }

        /// <summary>Calls each live handler with that sender and the arguments; a handler that throws is traced and the others still run.</summary>
        public void InvokeSafe(object sender, EventArgs args)
        {
            foreach (var entry in Live())
            {
                try
                {
                    entry.Method.Invoke(entry.Target?.Target, new object[] { sender, args });
                }
                catch (TargetInvocationException e)
                {
                    s_logger.TraceError(e.InnerException ?? e, "An event handler failed");
                }
            }
        }

        private List<Entry> Live() => m_entries.Where(e => e.IsAlive).ToList();

        private sealed class Entry
        {
            public Entry(Delegate handler)
            {
                Target = handler.Target == null ? null : new WeakReference(handler.Target);
                Method = handler.Method;
            }

            /// <summary>The subscriber; null for a static handler.</summary>
            public WeakReference Target { get; }

            public MethodInfo Method { get; }

            public bool IsAlive => Target == null || Target.IsAlive;

            public bool Matches(Delegate handler) =>
                Method == handler.Method && (Target == null ? handler.Target == null : ReferenceEquals(Target.Target, handler.Target));
        }
    }
}
