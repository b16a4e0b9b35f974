/*
 * A request with no data and no typed result, for restarting the web API.
 */
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    public class RestartWebApiRequest : IRequest
    {
    }
}
