// Stand-in for the host platform's event data of a request a hosted web browser starts (Lantedor.Windows.Controls.WebBrowsers.RequestEventArgs).
using System;

namespace Lantedor.Windows.Controls.WebBrowsers
{
    public class RequestEventArgs : EventArgs
    {
        public System.Net.Http.HttpRequestMessage Request { get; set; }
    }
}
