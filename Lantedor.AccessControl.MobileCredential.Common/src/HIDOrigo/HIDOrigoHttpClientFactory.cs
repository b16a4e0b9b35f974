/*
 * Builds HttpClient instances whose requests pass through a new HttpRetryMessageHandler, so rate
 * limiting, retries and re-authentication on Unauthorized happen beneath the caller. Each client
 * gets the configured base URL plus "/customer/" as base address, and Accept, Application-Version
 * and Application-Id headers from the configuration.
 */
using System.Net.Http;
using System.Net.Http.Headers;

using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.AccessControl.MobileCredential.Common.HIDOrigo
{
    internal class HIDOrigoHttpClientFactory
    {
        private readonly HidOrigoConfiguration _configuration;
        private readonly ILogger _logger;

        public HIDOrigoHttpClientFactory(
            HidOrigoConfiguration configuration,
            ILogger logger)
        {
            _configuration = configuration;
            _logger = logger;
        }

        public HttpClient CreateClient(
            int maxRetryAttempts, 
            int permitLimit,
            System.TimeSpan window,
            System.Func<System.Threading.CancellationToken, System.Threading.Tasks.Task<AuthenticationToken>> authenticationFunc)
        {
            // Forbidden is passed as the throttled status, so 403 responses are retried with
            // growing delays.
            var handler = new HttpRetryMessageHandler(maxRetryAttempts, permitLimit, window, System.Net.HttpStatusCode.Forbidden, authenticationFunc, _logger);
            // An infinite timeout stops HttpClient from cancelling a call while the handler waits
            // through retry and rate-limit delays.
            var client = new HttpClient(handler)
            {
                Timeout = System.Threading.Timeout.InfiniteTimeSpan
            };

            // A null or relative base URL fails here and is logged, then raised as
            // UriFormatException.
            if (false == System.Uri.TryCreate(_configuration.BaseUrl +"/customer/", System.UriKind.Absolute, out System.Uri baseUri))
            {
                _logger?.Error?.Trace("Could not create client URI base address.");
                throw new System.UriFormatException();
            }
            client.BaseAddress = baseUri;
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(_configuration.ContentType));
            client.DefaultRequestHeaders.Add("Application-Version", _configuration.ApplicationVersion);
            client.DefaultRequestHeaders.Add("Application-Id", _configuration.ApplicationId);

            return client;
        }
    }
}
