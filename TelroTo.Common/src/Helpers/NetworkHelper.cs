/*
 * Builds the machine's fully qualified name from the DNS host name, or from the machine name when
 * that is blank, plus the IP domain name when one is configured.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace TelroTo.Common.Helpers
{
    public class NetworkHelper
    {
        /// <summary>
        /// Gets the fully qualified domain name.
        /// </summary>
        /// <returns>Adress + Domain name, else just the machine's name.</returns>
        public static string GetFullyQualifiedDomainName()
        {
            var hostName = Dns.GetHostName();
            if (string.IsNullOrWhiteSpace(hostName))
                hostName = System.Environment.MachineName;

            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            if (string.IsNullOrWhiteSpace(domainName))
                return hostName;

            // EndsWith here is case-sensitive and culture-aware. Host "pc1" with domain
            // "example.com" gives "pc1.example.com", while "pc1.example.com" is left as it is.
            if (!hostName.EndsWith(domainName))  // if hostname does not already include domain name
            {
                hostName += "." + domainName;
            }

            return hostName;
        }
    }
}
