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

        /// <summary>Turns those severities on for the logger of that name (a console command's "trace all").</summary>
        public static void SubscribeLogger(Lantedor.Diagnostics.Logging.Core.LogSeverity severities, string loggerName)
            => GlobalLogManager.Subscribe(loggerName, severities);

        /// <summary>Turns off the severities SubscribeLogger turned on for the logger of that name.</summary>
        public static void UnsubscribeLogger(Lantedor.Diagnostics.Logging.Core.LogSeverity severities, string loggerName)
            => GlobalLogManager.Unsubscribe(loggerName, severities);

        /// <summary>Takes the answer written so far and starts a new one.</summary>
        public static string TakeOutput()
        {
            var text = Output.ToString();
            s_output = null;
            return text;
        }
    }
}
