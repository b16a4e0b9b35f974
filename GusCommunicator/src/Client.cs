/*
 * Posts an installation-complete notification as JSON to a fixed HTTPS endpoint through one
 * HttpClient whose base address comes from Constants. The constructor sets up certificate
 * checking, the notify method sets the authorization header and then blocks on the post, and
 * Dispose releases the HttpClient.
 */
namespace GusCommunicator
{
    using System;
    using System.Net.Http;
    using System.Net.Security;
    using System.Net.Http.Headers;
    using System.Net;

    /// <summary>
    /// The client which communicates with Gus
    /// </summary>
    public class Client : IDisposable
    {
        private readonly HttpClient _client;

        public Client()
        {
            var webRequestHandler = new WebRequestHandler();
            // Accepts a certificate when there are no SSL policy errors, or when the sender is an
            // HttpWebRequest whose URI is a loopback address; otherwise the connection fails.
            webRequestHandler.ServerCertificateValidationCallback += 
                (sender, cert, chain, error) =>
                {
                    var request = sender as HttpWebRequest;
                    return error == SslPolicyErrors.None
                        || (request != null && request.RequestUri != null && request.RequestUri.IsLoopback);
                };

            _client = new HttpClient(webRequestHandler)
            {
                BaseAddress = new Uri(Constants.GusBaseUri)
            };
        }

        /// <summary>
        /// Add the authentication header to the client
        /// </summary>
        private void AddAuthenticationHeader()
        {
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                Constants.GusAutheticationSchema, Constants.GusPassword);
        }

        public void NotifyScInstallationCompleteWithPassword(InstallationArguments arguments)
        {
            try
            {
                AddAuthenticationHeader();
                // Blocks on .Result until the POST finishes; the response is ignored and any
                // exception is discarded by the empty catch.
                var message = _client.PostAsJsonAsync(Constants.GusNotifyScInstallationCompleteUri, arguments).Result;
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_client != null)
                {
                    _client.Dispose();
                }
            }
        }
    }
}
