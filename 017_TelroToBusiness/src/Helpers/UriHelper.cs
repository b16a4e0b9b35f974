using System;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Builds the address of another update service from its host name: its REST API over HTTPS
    /// on the REST port.
    /// </summary>
    public class UriHelper : IUriHelper
    {
        /// <summary>Null for a blank host name or one that forms no valid URI.</summary>
        public Uri GetUriOrDefault(string hostname)
        {
            if (string.IsNullOrWhiteSpace(hostname))
            {
                return null;
            }

            return Uri.TryCreate($"{Uri.UriSchemeHttps}://{hostname.Trim()}:{GlobalConstants.REST_DEFAULT_PORT_HTTPS}/", UriKind.Absolute, out var uri) ? uri : null;
        }
    }
}
