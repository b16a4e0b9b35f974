// Stand-in for the host platform's event data of a console message of a hosted web browser (Lantedor.Windows.Controls.WebBrowsers.ConsoleMessageEventArgs).
using System;

namespace Lantedor.Windows.Controls.WebBrowsers
{
    public class ConsoleMessageEventArgs : EventArgs
    {
        public Lantedor.Diagnostics.Logging.Core.LogSeverity Level { get; set; }

        public string Message { get; set; }

        /// <summary>The address of the page or script that wrote the message.</summary>
        public string Source { get; set; }
    }
}
