using System;

namespace Lantedor.Synergis.Windows.Data
{
    /// <summary>
    /// The command line that a later instance of a single-instance application hands to the running one.
    /// </summary>
    public class StartupNextInstanceEventArgs : EventArgs
    {
        public StartupNextInstanceEventArgs(string commandLine)
        {
            CommandLine = commandLine;
        }

        /// <summary>Gets the command line of the later instance, without the program name.</summary>
        public string CommandLine { get; }
    }
}
