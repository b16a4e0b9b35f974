/*
 * Carries the HTTP status and the error list read from a failed service answer. WebServiceBase
 * raises it by default, and subclasses may override CreateException to raise their own types
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Net;
using TelroTo.OnlineServiceProxy.Models.Online;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>A service answered with an unsuccessful HTTP status.</summary>
    public class OnlineServiceException : Exception
    {
        public HttpStatusCode StatusCode { get; }
        public IList<OnlineError> Errors { get; }

        public OnlineServiceException(HttpStatusCode statusCode, IList<OnlineError> errors, string message, Exception innerException = null)
            : base(message, innerException)
        {
            StatusCode = statusCode;
            // A null error list becomes an empty one, so callers can enumerate Errors without a
            // null check.
            Errors = errors ?? new List<OnlineError>();
        }
    }
}
