// Stand-in for the host's global log file (Lantedor.IO.GlogFile): errors go to the trace, and the extra information
// that a crash report would carry is kept in memory by key.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;

namespace Lantedor.IO
{
    public class GlogFile
    {
        private static readonly ConcurrentDictionary<string, string> s_extraInformation = new ConcurrentDictionary<string, string>();

        public static GlogFile Current { get; } = new GlogFile();

        public static void AddExtraInformation(string key, string title, string value, string category)
        {
            s_extraInformation[key] = category + " / " + title + ": " + value;
        }

        public static void ClearExtraInformationByKeyPrefix(string keyPrefix)
        {
            foreach (var key in s_extraInformation.Keys.Where(k => k.StartsWith(keyPrefix)).ToList())
            {
                s_extraInformation.TryRemove(key, out _);
            }
        }

        public void LogError(string message)
        {
            Trace.TraceError(message);
        }

        /// <summary>Writes the exception to a new log file in the temporary folder and returns that file's path.</summary>
        public static string Write(string category, System.Exception exception)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), category + "_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".log");
            System.IO.File.WriteAllText(path, category + ": " + exception);
            return path;
        }
    }
}
