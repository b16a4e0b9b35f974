/*
 * Wraps one HttpClient per instance, set up with a base address and timeout. GetAsync and
 * SendAsync send the requests and pass each response to ReadAsync, which throws through
 * HttpFailure on a failure status and otherwise deserializes the body with Newtonsoft. The
 * authentication flag given at construction goes to every failure check. Dispose disposes the
 * HttpClient.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelroTo.Modules.Core.Failure;

namespace TelroTo.Modules.Core.Proxies.Services
{
    /// <summary>
    /// Base of the Core module's proxies: JSON over HTTP to one server, paths relative to its address.
    /// </summary>
    public abstract class JsonServiceClient : IDisposable
    {
        private readonly bool _authenticationFailuresAsSecurity;

        protected JsonServiceClient(Uri baseAddress, TimeSpan timeout, bool authenticationFailuresAsSecurity)
        {
            _authenticationFailuresAsSecurity = authenticationFailuresAsSecurity;
            // Relative paths such as api/license resolve against BaseAddress, so a base address
            // without a trailing slash loses its last segment in the resolution.
            Client = new HttpClient { BaseAddress = baseAddress, Timeout = timeout };
        }

        protected HttpClient Client { get; }

        protected async Task<T> GetAsync<T>(string path)
        {
            using (var response = await Client.GetAsync(path).ConfigureAwait(false))
            {
                // Awaiting inside the using keeps the response alive until its body has been read.
                return await ReadAsync<T>(response).ConfigureAwait(false);
            }
        }

        protected async Task<T> SendAsync<T>(HttpMethod method, string path, object body)
        {
            using (var request = new HttpRequestMessage(method, path) { Content = ToJson(body) })
            using (var response = await Client.SendAsync(request).ConfigureAwait(false))
            {
                return await ReadAsync<T>(response).ConfigureAwait(false);
            }
        }

        protected async Task SendAsync(HttpMethod method, string path, object body)
        {
            using (var request = new HttpRequestMessage(method, path) { Content = ToJson(body) })
            using (var response = await Client.SendAsync(request).ConfigureAwait(false))
            {
                // Without a result type the body is never read; only the status is checked.
                HttpFailure.ThrowIfFailed(response, _authenticationFailuresAsSecurity);
            }
        }

        protected async Task<T> ReadAsync<T>(HttpResponseMessage response)
        {
            // The status is checked before the body is read, so a failed response's body never
            // reaches the deserializer.
            HttpFailure.ThrowIfFailed(response, _authenticationFailuresAsSecurity);
            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // A body of JSON null yields null for reference types.
            return JsonConvert.DeserializeObject<T>(json);
        }

        protected static StringContent ToJson(object body)
        {
            // Bodies are sent as UTF-8 JSON, with the content type application/json and charset
            // utf-8.
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }

        public void Dispose()
        {
            Client.Dispose();
        }
    }
}
