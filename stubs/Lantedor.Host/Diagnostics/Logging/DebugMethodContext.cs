// Stand-in for the host platform's context of a running web-console debug command: what the command writes is its answer.
using System;
using System.Text;

namespace Lantedor.Diagnostics.Logging
{
    public static class DebugMethodContext
    {
        [ThreadStatic] private static StringBuilder s_output;

        /// <summary>The text answered to the console for the command running on this thread.</summary>
        public static StringBuilder Output => s_output ?? (s_output = new StringBuilder());

        /// <summary>The console's command asks the loggers of that name to also write these severities.</summary>
        public static void SubscribeLogger(Core.LogSeverity severities, string loggerFullName) => Logger.Subscribe(severities, loggerFullName);

        public static void UnsubscribeLogger(Core.LogSeverity severities, string loggerFullName) => Logger.Unsubscribe(severities, loggerFullName);

        /// <summary>Takes the answer written so far and starts a new one.</summary>
        public static string TakeOutput()
        {
            var text = Output.ToString();
            s_output = null;
            return text;
        }
    }
}
