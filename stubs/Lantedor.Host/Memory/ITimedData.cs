// Stand-in for the host platform's memory library: data stamped with a time.
using System;

namespace Lantedor.Memory
{
    public interface ITimedData
    {
        DateTime Timestamp { get; set; }
    }
}
