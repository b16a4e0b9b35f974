// Stand-in for the host platform's streaming interfaces: hands out ports for new streams.
using System.Collections.Generic;

namespace Lantedor.Streaming.Interfaces
{
    public interface IPortDispenser
    {
        /// <summary>The next free port not in exclusions; -1 if none.</summary>
        int GetNextPort(ICollection<int> exclusions);
    }
}
