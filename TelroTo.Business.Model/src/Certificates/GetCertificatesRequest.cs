/*
 * A request with no data that can be handled for a certificate list or for VoidType.
 */
using System.Collections.Generic;
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    public class GetCertificatesRequest : IRequest<IEnumerable<Certificate>>, IRequest<VoidType>
    {
    }
}
