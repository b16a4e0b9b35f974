/*
 * Signs in to a unit by posting the configured username and password as a form, and returns the
 * response's cookies, which must include the authentication cookie. Web failures are translated
 * into more specific exceptions: a 403 response means wrong credentials, and a connection failure
 * with no response means the unit cannot be reached.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    public sealed class WrongUsernameOrPasswordException : Exception
    {
        public WrongUsernameOrPasswordException() : base("Wrong username or password")
        { }
    }

    public sealed class DefaultUsernameAndPasswordException : Exception
    {
        public DefaultUsernameAndPasswordException() : base("Default username and password are not allowed") { }
    }

    class Login
    {
        // ReSharper disable once InconsistentNaming
        private const string LOGIN_POST_URL = "/Login";

        // ReSharper disable once InconsistentNaming
        private const string AUTH_COOKIE_NAME = ".AUTHENTICATION";

        /// <summary>
        /// HandleRequest performs the request and yields the raw response, which is disposed here.
        /// </summary>
        public static async Task<System.Net.CookieCollection> LoginAsync(
            Func<IRequest, Task<HttpWebResponse>> HandleRequest,
            ILogger logger,
            CommunicationConfiguration configuration)
        {
            // Default credentials are refused only for manually enrolled units whose request base
            // is not a loopback address.
            if (configuration.IsManualEnrollment &&
                !IsLocalAddress(configuration.RequestBase) &&
                SMCDescriptor.IsDefaultUsernameAndPassword(configuration.Username, configuration.Password))
                throw new DefaultUsernameAndPasswordException();

            string formQueryString = BuildLoginFormPostQuery(configuration.Username, configuration.Password);

            // Allows 10 seconds of unit processing time within a total budget of 150 seconds.
            var request = new RequestWithPlainBody(
                creationTime: DateTime.UtcNow,
                method: Method.Post,
                uri: LOGIN_POST_URL,
                settings: RequestSettings.Pools.Default.With(connectionRecyclingTimeout: TimeSpan.FromMinutes(120), timeout: new Timeout { UnitProcessingTime = TimeSpan.FromSeconds(10) }, totalBudget: TimeSpan.FromSeconds(150)),
                body: formQueryString
            );

            try
            {
                using (HttpWebResponse response = await HandleRequest(request))
                {
                    // Get cookie and return it.
                    Cookie cookie = response.Cookies[AUTH_COOKIE_NAME];
                    // A response without the authentication cookie is taken as a rejected login.
                    if (cookie == null)
                        throw new WrongUsernameOrPasswordException();

                    // Path "/" makes the cookie apply to every path on the unit, not just /Login.
                    cookie.Path = "/";
                    logger.TraceInformation("Successfully got authenticated: cookie={0}", cookie.Name);
                    // Returns every cookie of the response, not only the authentication one.
                    return new CookieCollection { response.Cookies };
                }
            }
            catch (WebException webException)
            {
                // Throws a more specific exception when it recognises the failure; otherwise the
                // original WebException is rethrown.
                InterpretWebException(webException);
                throw;
            }
            catch (AggregateException e)
            {
                // An aggregate that wraps a WebException is interpreted the same way, and the
                // aggregate itself is rethrown if nothing more specific is thrown. Any other
                // aggregate becomes UnknownConnectionErrorException around its inner exception.
                if (e.InnerException != null)
                {
                    if (e.InnerException is WebException)
                    {
                        InterpretWebException(e.InnerException as WebException);
                        throw;
                    }
                }

                throw new UnknownConnectionErrorException(e.InnerException);
            }
            catch (WrongUsernameOrPasswordException)
            {
                // The "expected" exception.
                throw;
            }
        }

        private static bool IsLocalAddress(string requestBase)
        {
            if (!Uri.TryCreate(requestBase, UriKind.RelativeOrAbsolute, out var uri))
                return false;

            return uri.IsAbsoluteUri && uri.IsLoopback;
        }

        /// <summary>
        /// Returns without throwing for any response other than 403, and for any status other than
        /// ConnectFailure when there is no HTTP response.
        /// </summary>
        private static void InterpretWebException(WebException webException)
        {
            if (webException.Response is HttpWebResponse response)
            {
                if (response.StatusCode == HttpStatusCode.Forbidden)
                    throw new WrongUsernameOrPasswordException();
            }
            else if (webException.Status == WebExceptionStatus.ConnectFailure)
                throw new UnitCannotBeReachedException(webException.InnerException);
        }

        /// <summary>
        /// Both values are URL-encoded so characters such as &amp; or = cannot break the form
        /// fields.
        /// </summary>
        private static string BuildLoginFormPostQuery(string username, string password)
            => "username=" + System.Web.HttpUtility.UrlEncode(username) + "&password=" + System.Web.HttpUtility.UrlEncode(password);
    }
}
