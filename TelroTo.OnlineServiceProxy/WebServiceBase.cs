/*
 * Sends JSON requests over one HttpClient, built in the constructor from the service options: web
 * proxy, client certificate, certificate validators, timeout and default headers. Each call builds
 * its URI with BuildUri, lets PrepareRequest add headers, serializes any body and waits
 * synchronously on SendAsync. A failed status throws whatever CreateException returns, with errors
 * read from the body. A successful body is deserialized with AnswerSettings, or returned raw when
 * a string is asked for and the body is not JSON. The client lives until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Models.Online;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// JSON over HTTP(S) to one service. Requests go to <see cref="ServiceOptions.BaseAddress"/>, or,
    /// when a peer update service acts as proxy, to <see cref="ServiceOptions.ProxyBaseAddress"/> with
    /// the original address in the <see cref="ForwardedUrlHeader"/> header. The server certificate is
    /// accepted when the system accepts it or, if validators are given, when one of them does.
    /// </summary>
    public abstract class WebServiceBase : IDisposable
    {
        /// <summary>
        /// Sent only when both a proxy base address and a base address are set. Its value is the
        /// base address the proxy forwards to.
        /// </summary>
        public const string ForwardedUrlHeader = "GUS-Forwarded-Url";

        /// <summary>
        /// Answers name the kind of each abstract update they hold, and a slave's reports to its master the kind of
        /// each product and update (see <see cref="UpdateKindBinder"/>).
        /// </summary>
        public static readonly JsonSerializerSettings AnswerSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = new UpdateKindBinder()
        };

        /// <summary>
        /// Null when no log helper factory is given, so every use must be null-conditional.
        /// </summary>
        protected readonly ILoggerHelper Logger;
        protected readonly IMappingHelper MappingHelper;
        protected readonly ServiceOptions Options;
        /// <summary>
        /// The given validators with null entries removed. An empty list leaves the handler's own
        /// certificate check in place.
        /// </summary>
        private readonly IList<ICertificateValidator> _certificateValidators;
        /// <summary>
        /// One client per instance, reused by every call and disposed with the instance.
        /// </summary>
        private readonly HttpClient _httpClient;

        protected WebServiceBase(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, ServiceOptions options,
            IEnumerable<ICertificateValidator> certificateValidators = null, X509Certificate2 clientCertificate = null)
        {
            Options = options ?? throw new ArgumentNullException(nameof(options));
            Logger = logHelperFactory?.CreateLoggerHelper(GetType().Name);
            MappingHelper = mappingHelper;
            // Null entries are dropped so the callback never calls a null validator. A null
            // sequence counts as no validators.
            _certificateValidators = certificateValidators?.Where(v => v != null).ToList() ?? new List<ICertificateValidator>();

            var handler = new HttpClientHandler();
            if (options.WebProxy != null)
            {
                handler.Proxy = ToSystemProxy(options.WebProxy);
                // A blank proxy address yields null, and UseProxy then turns off, so requests go
                // direct. When options.WebProxy is null, this block is skipped and the handler
                // keeps its default proxy settings.
                handler.UseProxy = handler.Proxy != null;
            }
            if (clientCertificate != null)
            {
                // Manual mode makes the handler use the ClientCertificates collection instead of
                // choosing a certificate itself.
                handler.ClientCertificateOptions = ClientCertificateOption.Manual;
                handler.ClientCertificates.Add(clientCertificate);
                handler.PresentClientCertificates();
            }
            if (_certificateValidators.Count > 0)
            {
                // This replaces the default check entirely. With validators present, a server
                // certificate passes only when one of them returns true, and each validator
                // receives the policy errors to judge.
                handler.ServerCertificateCustomValidationCallback = ValidateServerCertificate;
            }

            _httpClient = new HttpClient(handler);
            // Without a configured timeout, the HttpClient default applies.
            if (options.Timeout.HasValue)
            {
                _httpClient.Timeout = options.Timeout.Value;
            }
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (!string.IsNullOrWhiteSpace(options.LanguageCode))
            {
                // The configured code, for example "fr-CA", goes out as Accept-Language on every
                // request.
                _httpClient.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(options.LanguageCode));
            }
            foreach (var header in options.Headers ?? new Dictionary<string, string>())
            {
                // TryAddWithoutValidation skips header format checks. A header it refuses returns
                // false and is silently left out.
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        /// <summary>The configured web proxy (address and, when given, credentials) as the framework's proxy.</summary>
        private static IWebProxy ToSystemProxy(TelroTo.Business.Model.WebProxy webProxy)
        {
            // A blank address means no proxy at all; the constructor then sets UseProxy to false.
            if (string.IsNullOrWhiteSpace(webProxy.Address)) return null;
            var proxy = new System.Net.WebProxy(webProxy.Address);
            var credentials = webProxy.UserCredentials;
            // Credentials are set only when a username is given; a password alone is ignored.
            if (!string.IsNullOrEmpty(credentials?.Username))
            {
                proxy.Credentials = new NetworkCredential(credentials.Username, credentials.Password);
            }
            return proxy;
        }

        private bool ValidateServerCertificate(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Validators are asked in order, and the first true ends the search. When none
            // accepts, the TLS handshake fails and the call throws.
            return _certificateValidators.Any(v => v.Validate(request, certificate, chain, errors));
        }

        /// <summary>The address requests are sent to.</summary>
        public string GetBaseUrl()
        {
            // The proxy address takes precedence, so this is where requests are actually sent.
            return (Options.ProxyBaseAddress ?? Options.BaseAddress)?.ToString();
        }

        /// <summary>The service address a proxy forwards to, or null when no proxy is used.</summary>
        public string GetUrlForwardedToProxy()
        {
            // Matches what PrepareRequest puts in the forwarding header.
            return Options.ProxyBaseAddress == null ? null : Options.BaseAddress?.ToString();
        }

        protected Uri BuildUri(string route)
        {
            var baseAddress = Options.ProxyBaseAddress ?? Options.BaseAddress;
            if (baseAddress == null)
            {
                return new Uri(route, UriKind.Absolute);
            }
            var text = baseAddress.ToString();
            if (!text.EndsWith("/")) text += "/";
            return new Uri(new Uri(text), route);
        }

        protected virtual void PrepareRequest(HttpRequestMessage request)
        {
            if (Options.ProxyBaseAddress != null && Options.BaseAddress != null)
            {
                request.Headers.TryAddWithoutValidation(ForwardedUrlHeader, Options.BaseAddress.ToString());
            }
        }

        /// <summary>
        /// Blocks the caller until the request completes. The ConfigureAwait(false) calls in
        /// SendAsync keep continuations off the caller's synchronization context, which keeps this
        /// wait from deadlocking on a single-threaded context.
        /// </summary>
        protected T Get<T>(string route) => SendAsync<T>(HttpMethod.Get, route, null).GetAwaiter().GetResult();

        protected T Post<T>(string route, object body) => SendAsync<T>(HttpMethod.Post, route, body).GetAwaiter().GetResult();

        protected T Put<T>(string route, object body) => SendAsync<T>(HttpMethod.Put, route, body).GetAwaiter().GetResult();

        protected async Task<T> SendAsync<T>(HttpMethod method, string route, object body)
        {
            // Request and response are disposed on every path, including when the exception from
            // CreateException is thrown.
            using (var request = new HttpRequestMessage(method, BuildUri(route)))
            {
                PrepareRequest(request);
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }
                using (var response = await _httpClient.SendAsync(request).ConfigureAwait(false))
                {
                    // The body is read before the status check so that error answers can be parsed
                    // for their errors.
                    var text = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw CreateException(response.StatusCode, ReadErrors(text), $"{method} {request.RequestUri} answered {(int)response.StatusCode}");
                    }
                    // When a string is asked for, plain text is allowed. A body not starting with
                    // a quote, brace or bracket is returned untouched, while a JSON string goes
                    // through the deserializer and loses its quotes.
                    if (typeof(T) == typeof(string) && !LooksLikeJson(text))
                    {
                        return (T)(object)text;
                    }
                    // An empty or whitespace body yields default(T): null for reference types,
                    // false for bool.
                    return string.IsNullOrWhiteSpace(text) ? default(T) : JsonConvert.DeserializeObject<T>(text, AnswerSettings);
                }
            }
        }

        protected HttpClient HttpClient => _httpClient;

        /// <summary>
        /// Subclasses override this to map statuses to their own exception types. This default
        /// wraps every status in OnlineServiceException.
        /// </summary>
        protected virtual Exception CreateException(HttpStatusCode statusCode, IList<OnlineError> errors, string message)
        {
            return new OnlineServiceException(statusCode, errors, message);
        }

        private static bool LooksLikeJson(string text)
        {
            var trimmed = text?.TrimStart();
            // Only the first non-blank character is inspected, so a bare number or the literal
            // null is returned as raw text.
            return !string.IsNullOrEmpty(trimmed) && (trimmed[0] == '"' || trimmed[0] == '{' || trimmed[0] == '[');
        }

        /// <summary>Reads <c>{"errors":[{"errorCode":n,"message":"…"}]}</c> from an error answer.</summary>
        private static IList<OnlineError> ReadErrors(string text)
        {
            try
            {
                var token = JToken.Parse(text ?? string.Empty);
                // Both "errors" and "Errors" are accepted, and a top-level array is read directly
                // as the list. An object without either key gives an empty list.
                var errors = token is JObject o ? (o["errors"] ?? o["Errors"]) : token;
                return errors?.ToObject<List<OnlineError>>() ?? new List<OnlineError>();
            }
            catch (Exception)
            {
                // An empty, non-JSON or differently shaped body never hides the HTTP failure; the
                // exception simply carries no errors.
                return new List<OnlineError>();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposing the client also disposes the handler it was built with.
            if (disposing) _httpClient.Dispose();
        }
    }
}
