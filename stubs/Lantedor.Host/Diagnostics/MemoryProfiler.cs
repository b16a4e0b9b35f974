// Stand-in for the host platform's memory profiler (Lantedor.Diagnostics): counts the live instances registered per type.
using System;
using System.Collections.Generic;

namespace Lantedor.Diagnostics
{
    public static class MemoryProfiler
    {
        private static readonly Dictionary<Type, int> s_instances = new Dictionary<Type, int>();

        /// <summary>Counts one more live instance of the object's type.</summary>
        public static void AddInstance(object instance)
        {
            if (instance == null)
                return;
            lock (s_instances)
            {
                s_instances.TryGetValue(instance.GetType(), out int count);
                s_instances[instance.GetType()] = count + 1;
            }
        }

        /// <summary>Counts one live instance of the object's type less (never below zero).</summary>
        public static void RemoveInstance(object instance)
        {
            if (instance == null)
                return;
            lock (s_instances)
            {
                if (s_instances.TryGetValue(instance.GetType(), out int count) && count > 0)
                    s_instances[instance.GetType()] = count - 1;
            }
        }
    }
}
