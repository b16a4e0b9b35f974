using System.Net;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// The unit's web setup pages (HTTP CGI, as the unit's ErrorLog.cgi): what enrolment reads before
    /// the host channel is up. The page paths are the tree's own (see the README).
    /// </summary>
    public static partial class VertxSetupAccessor
    {
        /// <summary>
        /// The unit's gateway information page (it holds the unit's MAC address), read in secure mode (the only
        /// mode enrolment reads it in) as the descriptor's secure-mode user with the unit's password.
        /// </summary>
        public static string getGatewayInformation(string ip, string password)
        {
            using (var client = new WebClient())
            {
                client.Credentials = new NetworkCredential(Descriptor.s_adminUserName, password);
                return client.DownloadString($"https://{ip}/cgi-bin/GatewayInformation.cgi");
            }
        }

        /// <summary>Throws when the unit's plain HTTP server does not answer.</summary>
        public static void checkHttpConnection(string ip)
        {
            using (var client = new WebClient())
            {
                client.DownloadString($"http://{ip}/");
            }
        }
    }
}
