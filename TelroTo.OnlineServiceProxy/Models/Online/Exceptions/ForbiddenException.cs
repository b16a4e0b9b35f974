using System.Collections.Generic;
using System.Net;

namespace TelroTo.OnlineServiceProxy.Models.Online.Exceptions
{
    /// <summary>The online update service answered 403: the system is not allowed this operation.</summary>
    public class ForbiddenException : WebServiceException
    {
        public ForbiddenException(IList<OnlineError> errors, string message)
            : base(HttpStatusCode.Forbidden, errors, message)
        {
        }
    }
}
