// Stand-in for the host platform's event data of a request a hosted web browser failed (Lantedor.Windows.Controls.WebBrowsers.RequestErrorEventArgs).
using System;

namespace Lantedor.Windows.Controls.WebBrowsers
{
    public class RequestErrorEventArgs : EventArgs
    {
    }
}
