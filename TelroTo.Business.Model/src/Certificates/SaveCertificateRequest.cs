/*
 * A request with no typed result that carries the thumbprint of the certificate to save.
 */
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    public class SaveCertificateRequest : IRequest
    {
        public string Thumbprint { get; set; }
    }
}
