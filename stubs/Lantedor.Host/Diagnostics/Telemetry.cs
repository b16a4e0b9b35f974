// Stand-in for the host platform's telemetry (Lantedor.Diagnostics.Telemetry): no exporter exists here;
// a session holds the service name and its attributes until it is disposed.
using System;
using System.Collections.Generic;

namespace Lantedor.Diagnostics
{
    public sealed class Telemetry : IDisposable
    {
        private Telemetry(string serviceName, IDictionary<string, object> attributes)
        {
            ServiceName = serviceName;
            Attributes = new Dictionary<string, object>(attributes ?? new Dictionary<string, object>());
        }

        public static Telemetry Current { get; private set; }

        public string ServiceName { get; }

        public IReadOnlyDictionary<string, object> Attributes { get; }

        public static Telemetry Initialize(string serviceName, IDictionary<string, object> attributes)
        {
            return Current = new Telemetry(serviceName, attributes);
        }

        public void Dispose()
        {
            if (Current == this)
                Current = null;
        }
    }
}
