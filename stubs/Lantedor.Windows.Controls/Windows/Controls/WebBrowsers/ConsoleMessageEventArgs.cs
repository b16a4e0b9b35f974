// Stand-in for the host platform's event data of a console message of a hosted web browser (Lantedor.Windows.Controls.WebBrowsers.ConsoleMessageEventArgs).
using System;

namespace Lantedor.Windows.Controls.WebBrowsers
{
    public class ConsoleMessageEventArgs : EventArgs
    {
    }
}
