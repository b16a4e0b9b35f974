// Stand-in for the host platform's logging library: a logger bound to one object.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public interface IInstanceLogger : ILogger, IDisposable
    {
    }
}
