/*
 * Holds the immutable settings for talking to a unit, and turns failed requests into
 * CommunicationException. CommunicationConfiguration is set once in its constructor, and With
 * builds a copy in which any argument left null keeps the current value.
 * MakeCommunicationExceptionAsync finds a WebException either directly or as the inner exception
 * of an AggregateException or HttpRequestException. It reads the HTTP status and body from the
 * response where it can, then wraps everything together with the request.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    public sealed class CommunicationConfiguration
    {
        public IPAddress LocalAddress { get; }
        public string RequestBase { get; }
        public string Username { get; }
        public string Password { get; }

        public bool IgnoreProxy { get; }
        public bool IsManualEnrollment { get; }
        public string RestrictedClientCertificate { get; }
        public TimeSpan BaselineLatency { get; }
        public bool CertificateManaged { get; }

        public CommunicationConfiguration(IPAddress LocalAddress, string RequestBase, string Username, string Password,
            bool IgnoreProxy, bool IsManualEnrollment, string RestrictedClientCertificate, TimeSpan BaselineLatency, bool CertificateManaged)
        {
            this.LocalAddress = LocalAddress;
            this.RequestBase = RequestBase;
            this.Username = Username;
            this.Password = Password;
            this.IgnoreProxy = IgnoreProxy;
            this.IsManualEnrollment = IsManualEnrollment;
            this.RestrictedClientCertificate = RestrictedClientCertificate;
            this.BaselineLatency = BaselineLatency;
            this.CertificateManaged = CertificateManaged;
        }

        /// <summary>
        /// Because null means keep, With cannot set a reference setting to null; only the
        /// constructor can. Example: config.With(IgnoreProxy: true) copies every value but sets
        /// IgnoreProxy to true. The RestrictedClientCertificatePublicKey argument feeds
        /// RestrictedClientCertificate.
        /// </summary>
        public CommunicationConfiguration With(
            IPAddress LocalAddress = null, string RequestBase = null,
            string Username = null, string Password = null,
            bool? IgnoreProxy = null, bool? IsManualEnrollment = null,
            string RestrictedClientCertificatePublicKey = null, TimeSpan? BaselineLatency = null, bool? CertificateManaged = null)
        {
            return new CommunicationConfiguration(
                LocalAddress: LocalAddress ?? this.LocalAddress,
                RequestBase: RequestBase ?? this.RequestBase,
                Username: Username ?? this.Username,
                Password: Password ?? this.Password,
                IgnoreProxy: IgnoreProxy ?? this.IgnoreProxy,
                IsManualEnrollment: IsManualEnrollment ?? this.IsManualEnrollment,
                RestrictedClientCertificate: RestrictedClientCertificatePublicKey ?? RestrictedClientCertificate,
                BaselineLatency: BaselineLatency ?? this.BaselineLatency,
                CertificateManaged: CertificateManaged ?? this.CertificateManaged);
        }
    }

    #region Communicator methods
    public sealed class CommunicatorHelpers
    {
        public static async Task<CommunicationException> MakeCommunicationExceptionAsync(Exception e, IRequest request)
        {
            // Stays null when no WebException is found at the top level or one level down; deeper
            // nesting is not searched.
            WebException webExn = null;

            if (e is WebException)
            {
                webExn = e as WebException;
            }
            else if (e is AggregateException || e is HttpRequestException)
            {
                // Only the direct InnerException is checked, so for an AggregateException just its
                // first inner exception counts.
                if (e.InnerException is WebException)
                {
                    webExn = e.InnerException as WebException;
                }
            }

            if (webExn != null)
            {
                var response = webExn.Response as HttpWebResponse;

                // Null when the response is missing or is not an HTTP response.
                HttpStatusCode? statusCode = (webExn.Response as HttpWebResponse)?.StatusCode;
                string responseContent = "";
                // Any failure while reading the body, a null response included, is swallowed and
                // leaves responseContent empty, so the status code is still reported.
                try
                {
                    // Disposing the response here closes it once the body has been read.
                    using (response)
                    using (var responseStream = response.GetResponseStream())
                    using (var reader = new System.IO.StreamReader(responseStream, System.Text.Encoding.UTF8))
                    {
                        responseContent = await reader.ReadToEndAsync();
                    }
                }
                catch { }

                return new CommunicationException(e, webExn, request, statusCode, responseContent);
            }
            else
            {
                // Without a WebException there is no status or body, and webExn is passed as null.
                return new CommunicationException(e, webExn, request, null, string.Empty);
            }
        }
    }
    #endregion

}
