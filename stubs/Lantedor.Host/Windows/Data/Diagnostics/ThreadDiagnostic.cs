// Stand-in for the host platform's thread diagnostics (Lantedor.Windows.Data.Diagnostics): the thread that opened the session.
using System.Threading;

namespace Lantedor.Windows.Data.Diagnostics
{
    public static class ThreadDiagnostic
    {
        /// <summary>The name of the thread that created the session, or null before.</summary>
        public static string SessionThreadName { get; private set; }

        public static void CreateSession()
        {
            SessionThreadName = Thread.CurrentThread.Name;
        }
    }
}
