using System.Net.Http;
using System.Net.Security;
using System.Reflection;

namespace TelroTo.Common.Extensions
{
    public static class HttpClientHandlerExtensions
    {
        /// <summary>
        /// Has the handler present the first of its client certificates as it is. Mono's handler
        /// hands them to an inner SocketsHttpHandler, which keeps only those that
        /// Find(FindByApplicationPolicy, Client Authentication) keeps, and Mono's Find keeps only
        /// certificates with no extensions at all; so the inner handler's TLS options choose the
        /// certificate here. On .NET Framework there is no inner handler and nothing changes.
        /// Called once the certificates and options are set.
        /// </summary>
        public static void PresentClientCertificates(this HttpClientHandler handler)
        {
            var inner = typeof(HttpClientHandler).GetField("_delegatingHandler", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(handler);
            var sslOptions = inner?.GetType().GetProperty("SslOptions")?.GetValue(inner);
            sslOptions?.GetType().GetProperty("LocalCertificateSelectionCallback")?.SetValue(sslOptions,
                new LocalCertificateSelectionCallback((sender, host, certificates, remote, issuers) => certificates?.Count > 0 ? certificates[0] : null));
        }
    }
}
