// Stand-in for the host platform's logging library: a named logger shared by the whole process, whose traces are
// handed to the listeners registered for their severity.
using System;
using System.Collections.Generic;

namespace Lantedor.Diagnostics.Logging.Core
{
    public sealed class StaticLogger
    {
        private readonly List<KeyValuePair<Delegate, LogSeverity>> m_listeners = new List<KeyValuePair<Delegate, LogSeverity>>();

        public StaticLogger(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>Registers a handler for the traces of that severity.</summary>
        public void AddListener<TEventArgs>(EventHandler<TEventArgs> handler, LogSeverity severity)
        {
            if (handler == null)
                return;
            lock (m_listeners)
                m_listeners.Add(new KeyValuePair<Delegate, LogSeverity>(handler, severity));
        }

        /// <summary>Unregisters a handler registered for that severity.</summary>
        public void RemoveListener<TEventArgs>(EventHandler<TEventArgs> handler, LogSeverity severity)
        {
            lock (m_listeners)
                m_listeners.Remove(new KeyValuePair<Delegate, LogSeverity>(handler, severity));
        }
    }
}
