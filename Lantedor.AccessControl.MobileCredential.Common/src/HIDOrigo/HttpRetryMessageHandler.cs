/*
 * Delegating handler that adds rate limiting, retries and re-authentication to each request sent
 * through it. One rate limiter is built per handler and shared by all its requests, while the
 * retry policies are rebuilt on every send. Policies nest with authentication outermost, then the
 * throttling retry, then the rate-limit retry around the actual send, so a 401 from the whole
 * chain triggers one token refresh and a full rerun.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.RateLimiting;
using System.Threading.Tasks;

using Lantedor.AccessControl.MobileCredential.Common.Extensions;
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;

using Polly;
using Polly.Retry;

namespace Lantedor.AccessControl.MobileCredential.Common.HIDOrigo
{
    internal class HttpRetryMessageHandler : DelegatingHandler
    {
        /// <summary>
        /// Delays are powers of this base: 5, 25, 125 seconds for attempts 1, 2, 3.
        /// </summary>
        private readonly int _baseRetryDelayInSeconds = 5;
        /// <summary>
        /// Cap for rate-limit retries only; 125 equals 5^3, so from attempt 3 on each wait is 125
        /// seconds.
        /// </summary>
        public readonly int _maxRetryDelayInSeconds = 125;
        private readonly int _defaultPermitLimit = 300;
        private readonly TimeSpan _defaultWindow = TimeSpan.FromMinutes(5.0);

        private const string AuthorizationHeader = "Authorization";
        public int MaxRetryAttempts { get; }
        public int PermitLimit { get; }
        public TimeSpan Window { get; }
        public HttpStatusCode ThrottledStatusCode { get; }
        private readonly Func<CancellationToken, Task<AuthenticationToken>> _authenticationFunc;
        private readonly ILogger _logger;
        private readonly ResiliencePipeline _rateLimiter;

        public HttpRetryMessageHandler(
            int maxRetryAttempts,
            int permitLimit, 
            TimeSpan window,
            HttpStatusCode throttledStatusCode, 
            Func<CancellationToken, Task<AuthenticationToken>> authenticationFunc,
            ILogger logger) : base(new HttpClientHandler())
        {
            _logger = logger;

            MaxRetryAttempts = maxRetryAttempts;
            ThrottledStatusCode = throttledStatusCode;

            logger?.Debug?.Trace($"Initializing rate limiter with a window of {window.TotalSeconds} seconds and permit limit of {permitLimit} requests. Values of 0 for either of those will be overriden with the default values.");

            // Only zero selects the defaults of 300 permits per 5 minutes; other values pass
            // through unchanged.
            PermitLimit = permitLimit == 0 ? _defaultPermitLimit : permitLimit;
            Window = window == TimeSpan.Zero ? _defaultWindow : window;
            _authenticationFunc = authenticationFunc;


            // One segment means all permits come back at once when a window ends; with no queue, a
            // request over the limit is rejected at once rather than waiting.
            var rateLimiterOptions = new SlidingWindowRateLimiterOptions
            {
                PermitLimit = PermitLimit,
                SegmentsPerWindow = 1,
                Window = Window
            };
            _rateLimiter = new ResiliencePipelineBuilder().AddRateLimiter(new SlidingWindowRateLimiter(rateLimiterOptions)).Build(); 
        }


        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Retries transport errors and throttled responses MaxRetryAttempts times with
            // uncapped delays; after the last attempt the final response is returned or the
            // exception rethrown.
            AsyncRetryPolicy<HttpResponseMessage> retryPolicy = 
                Policy.Handle<HttpRequestException>()
                    .OrResult<HttpResponseMessage>(x => x.StatusCode == ThrottledStatusCode)
                    .WaitAndRetryAsync(MaxRetryAttempts, 
                    (int retryAttempt) => { 
                        TimeSpan span = GetIncreasingRetryDelay(retryAttempt);
                        _logger?.Warning?.Trace($"This request has been throttled. This is the {retryAttempt} attempt to send this request, retrying in {span.TotalSeconds} seconds.");
                        return span; 
                    });

            // One retry on 401: the hook fetches a new token and rewrites the header on the same
            // request object before it is resent.
            AsyncRetryPolicy<HttpResponseMessage> authenticationRetryPolicy =
                Policy.HandleResult<HttpResponseMessage>(x => x.StatusCode == HttpStatusCode.Unauthorized)
                    .RetryAsync(1, (result, i) => AuthenticateAsync(request));

            // Rate-limit rejections are retried without limit; only cancellation ends the loop.
            var waitAndRetryPolicy = Policy<HttpResponseMessage>.Handle<Polly.RateLimiting.RateLimiterRejectedException>().WaitAndRetryForeverAsync(
                (int retryAttempt) => {
                    TimeSpan span = GetCappedIncreasingRetryDelay(retryAttempt);
                    _logger?.Warning?.Trace($"Exceeded the limit of requests sent. This is the {retryAttempt} attempt to send this request, retrying in {span.TotalSeconds} seconds.");
                    return span;                    
                });

            var policy = Policy.WrapAsync(authenticationRetryPolicy, retryPolicy, waitAndRetryPolicy);

            return policy.ExecuteAsync(ct => SendRateLimitedRequestAsync(request, ct), cancellationToken);
        }

        async private Task AuthenticateAsync(HttpRequestMessage request)
        {
            _logger?.Warning?.Trace("This request was not authorized. Attempting to authenticate to the server.");
            // The token fetch does not use the request's cancellation token.
            AuthenticationToken token = await _authenticationFunc.Invoke(CancellationToken.None);
            // Authorization takes a single value, so the old one is removed before adding the new
            // one.
            request.Headers.Remove(AuthorizationHeader);
            request.Headers.Add(AuthorizationHeader, token.ToHeaderValue());
        }

        Task<HttpResponseMessage> SendRateLimitedRequestAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Each send takes one permit from the shared limiter before reaching the inner
            // handler.
            var task = _rateLimiter.ExecuteAsync(async token => await base.SendAsync(request, token), cancellationToken);
            return task.AsTask();
        }

        private TimeSpan GetCappedIncreasingRetryDelay(int retryAttempt)
        {
            // Example: attempt 2 gives min(25, 125) = 25 s; attempt 4 gives min(625, 125) = 125 s.
            return TimeSpan.FromSeconds(Math.Min(Math.Pow(_baseRetryDelayInSeconds, retryAttempt), _maxRetryDelayInSeconds));
        }

        private TimeSpan GetIncreasingRetryDelay(int retryAttempt)
        {
            // No cap: attempt 4 waits 625 s and attempt 5 waits 3125 s.
            return TimeSpan.FromSeconds(Math.Pow(_baseRetryDelayInSeconds, retryAttempt));
        }
    }
}
