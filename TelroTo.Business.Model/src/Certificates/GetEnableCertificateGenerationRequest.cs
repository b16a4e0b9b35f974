/*
 * A request with no data, answered with a bool about enabling certificate generation.
 */
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    public class GetEnableCertificateGenerationRequest : IRequest<bool>
    {
    }
}
