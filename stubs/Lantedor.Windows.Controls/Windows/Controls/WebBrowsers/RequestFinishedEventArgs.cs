// Stand-in for the host platform's event data of a request a hosted web browser finished (Lantedor.Windows.Controls.WebBrowsers.RequestFinishedEventArgs).
using System;

namespace Lantedor.Windows.Controls.WebBrowsers
{
    public class RequestFinishedEventArgs : EventArgs
    {
        public System.Net.Http.HttpRequestMessage Request { get; set; }

        public System.Net.Http.HttpResponseMessage Response { get; set; }

        /// <summary>The status of the response (0 when none was received).</summary>
        public System.Net.HttpStatusCode ResponseStatus => Response == null ? 0 : Response.StatusCode;
    }
}
