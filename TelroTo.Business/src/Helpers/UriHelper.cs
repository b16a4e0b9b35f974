using System;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Helpers
{
    /// <summary>The HTTPS address of the update service on a host (REST_DEFAULT_PORT_HTTPS), or null for a blank or invalid host.</summary>
    public class UriHelper : IUriHelper
    {
        public Uri GetUriOrDefault(string hostname)
        {
            if (string.IsNullOrWhiteSpace(hostname) || Uri.CheckHostName(hostname.Trim()) == UriHostNameType.Unknown)
            {
                return null;
            }

            try
            {
                return new UriBuilder(Uri.UriSchemeHttps, hostname.Trim(), GlobalConstants.REST_DEFAULT_PORT_HTTPS).Uri;
            }
            catch (UriFormatException)
            {
                return null;
            }
        }
    }
}
