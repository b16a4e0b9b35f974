// Stand-in for the host platform's log manager instance: gives loggers named after a class (as GlobalLogManager does).
using System;

namespace Lantedor.Diagnostics.Logging.Core
{
    public sealed class LogManager
    {
        public static LogManager Instance { get; } = new LogManager();

        public ILogger GetClassLogger(Type type) => GlobalLogManager.GetClassLogger(type);
    }
}
