using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace TelroTo.OnlineServiceProxy.Models.Online.Exceptions
{
    /// <summary>
    /// The online update service refused a request. <see cref="ErrorCode"/> is the code of the first
    /// error of the answer, 0 when the answer gave none.
    /// </summary>
    public class WebServiceException : OnlineServiceException
    {
        public int ErrorCode { get; }

        public WebServiceException(HttpStatusCode statusCode, IList<OnlineError> errors, string message, Exception innerException = null)
            : base(statusCode, errors, message, innerException)
        {
            ErrorCode = Errors.FirstOrDefault()?.ErrorCode ?? 0;
        }
    }
}
