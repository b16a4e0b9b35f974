// Stand-in for the host platform's performance counters: names one counter of a category and opens it.
using System.Collections.Concurrent;

namespace Lantedor.Diagnostics.Performance
{
    public sealed class PerformanceCounterDefinition
    {
        internal sealed class Value
        {
            public long Raw;
        }

        private static readonly ConcurrentDictionary<string, Value> s_values = new ConcurrentDictionary<string, Value>();

        public PerformanceCounterDefinition(string category, string name)
        {
            Category = category;
            Name = name;
        }

        public string Category { get; }
        public string Name { get; }

        public T Open<T>() where T : PerformanceCounterBase, new()
        {
            var counter = new T();
            counter.Attach(s_values.GetOrAdd(Category + "\\" + Name, _ => new Value()));
            return counter;
        }
    }
}
