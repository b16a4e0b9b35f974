using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder
{
    /// <summary>
    /// Compiles the card builder's input (one credential a line: "uniqueId;cardNumber;bitLength;active;extendedGrantTime;
    /// antipassbackExemption;elevatorGroup;groups") into the unit's ident file (the first seven fields a line) and access
    /// file ("uniqueId;groups" a line), and dumps those two files back into the input's form. All files are in the given
    /// folder; the log file gets one line a run. Returns 0, or -1 when a file to read is missing. These file layouts are
    /// the tree's own.
    /// </summary>
    public sealed class VertXCardBuilder : IVertXCardBuilder
    {
        public IAsyncResult BeginBuildCards(string path, string inputfile, string identfile, string accessfile, string fmtsfile, string cardsetfile,
            string logfile, int loglvl, AsyncCallback callback, object state)
            => Run(() =>
            {
                string input = Path.Combine(path, inputfile);
                if (!File.Exists(input))
                    return Log(path, logfile, -1, "no input file " + inputfile);
                var records = File.ReadAllLines(input).Select(l => l.Split(';')).Where(f => f.Length >= 8).ToArray();
                File.WriteAllLines(Path.Combine(path, identfile), records.Select(f => string.Join(";", f.Take(7))));
                File.WriteAllLines(Path.Combine(path, accessfile), records.Select(f => f[0] + ";" + f[7]));
                return Log(path, logfile, 0, records.Length + " cards built");
            }, callback, state);

        public int EndBuildCards(IAsyncResult ar) => ((Task<int>)ar).Result;

        public IAsyncResult BeginDumpCardFile(string path, string identfile, string accessfile, string fmtsfile, string cardsetfile, string outputFile,
            string logfile, int loglvl, AsyncCallback callback, object state)
            => Run(() =>
            {
                string ident = Path.Combine(path, identfile), access = Path.Combine(path, accessfile);
                if (!File.Exists(ident) || !File.Exists(access))
                    return Log(path, logfile, -1, "no card database " + identfile + "/" + accessfile);
                var groups = new Dictionary<string, string>();
                foreach (var fields in File.ReadAllLines(access).Select(l => l.Split(';')).Where(f => f.Length >= 2))
                    groups[fields[0]] = fields[1];
                var cards = File.ReadAllLines(ident).Select(l => l.Split(';')).Where(f => f.Length >= 7).ToArray();
                File.WriteAllLines(Path.Combine(path, outputFile),
                    cards.Select(f => string.Join(";", f.Take(7)) + ";" + (groups.TryGetValue(f[0], out var g) ? g : string.Empty)));
                return Log(path, logfile, 0, cards.Length + " cards dumped");
            }, callback, state);

        public int EndDumpCardFile(IAsyncResult ar) => ((Task<int>)ar).Result;

        private static IAsyncResult Run(Func<int> work, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(_ => work(), state, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            if (callback != null)
                task.ContinueWith(t => callback(t));
            return task;
        }

        private static int Log(string path, string logfile, int result, string message)
        {
            if (!string.IsNullOrEmpty(logfile))
                File.AppendAllText(Path.Combine(path, logfile), DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
            return result;
        }
    }
}
