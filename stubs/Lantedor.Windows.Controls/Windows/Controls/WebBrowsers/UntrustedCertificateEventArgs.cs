// Stand-in for the host platform's event data of an untrusted server certificate a hosted web browser met (Lantedor.Windows.Controls.WebBrowsers.UntrustedCertificateEventArgs).
using System;

namespace Lantedor.Windows.Controls.WebBrowsers
{
    public class UntrustedCertificateEventArgs : EventArgs
    {
        /// <summary>The address whose certificate is not trusted.</summary>
        public string Url { get; set; }
    }
}
