/*
 * A request with no data and no typed result that starts the master connection.
 */
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Initialization
{
    public class InitializeMasterConnection : IRequest
    {
    }
}
