/*
 * A request with no data whose handler answers with a bool.
 */
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    public class IsGusCertificateSetRequest : IRequest<bool>
    {
    }
}
