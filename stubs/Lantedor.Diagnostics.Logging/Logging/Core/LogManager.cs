// Stand-in for the host platform's log manager instance: gives loggers named after a class (as GlobalLogManager does).
using System;

namespace Lantedor.Diagnostics.Logging.Core
{
    public sealed class LogManager
    {
        public static LogManager Instance { get; } = new LogManager();

        public ILogger GetClassLogger(Type type) => GlobalLogManager.GetClassLogger(type);

        private readonly System.Collections.Generic.Dictionary<string, StaticLogger> m_staticLoggers = new System.Collections.Generic.Dictionary<string, StaticLogger>();

        /// <summary>The static logger of that name if one was created in this process; null otherwise.</summary>
        public StaticLogger GetExistingStaticLogger(string name)
        {
            lock (m_staticLoggers)
                return name != null && m_staticLoggers.TryGetValue(name, out var logger) ? logger : null;
        }
    }
}
