/*
 * Shows the system certificate dialog for one certificate at a time. A static flag makes any
 * request that arrives while a dialog call is still running return without showing anything.
 */
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace Lantedor.Platform.Windows.Data.Certificates
{
    public static class CertificateDetailsDisplay
    {
        private static bool m_displayingCertificateDetails = false;

        public static void Show(X509Certificate2 certificate, Window parentWindow)
        {
            if (m_displayingCertificateDetails)
                return;

            m_displayingCertificateDetails = true;

            try
            {
                X509Certificate2UI.DisplayCertificate(certificate, parentWindow != null ? parentWindow.GetHandle() : System.IntPtr.Zero);
            }
            finally
            {
                // Cleared in finally so that an exception from the dialog does not block every
                // later request.
                m_displayingCertificateDetails = false;
            }
        }
    }
}
