using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Web;
using TelroTo.Common.Exceptions.ProxyExceptions;

namespace TelroTo.Modules.Core.Failure
{
    /// <summary>
    /// Turns a failed answer of a server into the exception its callers catch: 503 is an unavailable
    /// service, 401 and 403 of the platform server a refused sign-in, any other failure an HTTP error
    /// carrying the status code.
    /// </summary>
    public static class HttpFailure
    {
        public static void ThrowIfFailed(HttpResponseMessage response, bool authenticationFailuresAsSecurity = false)
        {
            if (response.IsSuccessStatusCode)
            {
                return;
            }

            var body = response.Content == null ? null : response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            var message = string.Format("{0} {1} answered {2} ({3}){4}", response.RequestMessage?.Method, response.RequestMessage?.RequestUri,
                (int)response.StatusCode, response.ReasonPhrase, string.IsNullOrWhiteSpace(body) ? string.Empty : ": " + body);

            if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                throw new ServiceUnavailableException(message, null);
            }

            if (authenticationFailuresAsSecurity &&
                (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden))
            {
                throw new AuthenticationException(message);
            }

            throw new HttpException((int)response.StatusCode, message);
        }
    }
}
