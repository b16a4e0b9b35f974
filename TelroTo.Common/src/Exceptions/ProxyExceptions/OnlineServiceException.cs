/*
 * Exception for a failed online service call. Besides the message and optional inner exception, it
 * keeps the HTTP status code and a sequence of integer-coded errors.
 */
using System;
using System.Collections.Generic;
using System.Net;
using TelroTo.Common.Models;

namespace TelroTo.Common.Exceptions.ProxyExceptions
{
    public class OnlineServiceException : Exception
    {
        public HttpStatusCode StatusCode
        {
            get;
            set;
        }

        public IEnumerable<Error<int>> Errors
        {
            get;
            set;
        }

        /// <summary>
        /// There is no null check, so Errors may be null, and callers must allow for that when
        /// reading it.
        /// </summary>
        public OnlineServiceException(HttpStatusCode statusCode, IEnumerable<Error<int>> errors, string message, Exception innerException = null) : base(message, innerException)
        {
            StatusCode = statusCode;
            Errors = errors;
        }
    }
}
