// Stand-in for the host's memory profiler (Lantedor.Diagnostics.MemoryProfiler): counts the live instances that
// objects register, by type.
using System;
using System.Collections.Concurrent;

namespace Lantedor.Diagnostics
{
    public static class MemoryProfiler
    {
        private static readonly ConcurrentDictionary<Type, int> s_instances = new ConcurrentDictionary<Type, int>();

        public static void AddInstance(object instance)
        {
            s_instances.AddOrUpdate(instance.GetType(), 1, (type, count) => count + 1);
        }

        public static void RemoveInstance(object instance)
        {
            s_instances.AddOrUpdate(instance.GetType(), 0, (type, count) => Math.Max(0, count - 1));
        }
    }
}
