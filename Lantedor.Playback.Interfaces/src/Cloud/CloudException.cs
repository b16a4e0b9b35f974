/*
 * Reports failed cloud calls with two optional details: an HTTP status code and a CloudErrorCode.
 * Each constructor sets at most one of them. StatusCode stays at its default of 0 when an
 * ErrorCode is given, and CloudErrorCode stays Other when a status is given.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public class CloudException : Exception
    {
        [SuppressMessage("Design", "CA1056:URI-like properties should not be strings", Justification = "Encapsulates a REST API endpoint")]
        public virtual string ContentValue { get; protected set; }
        public HttpStatusCode StatusCode { get; }

        /// <summary>
        /// Stays Other for every constructor that takes no ErrorCode.
        /// </summary>
        public ErrorCode CloudErrorCode { get; protected set; } = ErrorCode.Other;

        public CloudException(string message) : base(message)
        {

        }

        public CloudException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public CloudException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public CloudException(ErrorCode errorCode, string message, Exception innerException) : base(message, innerException)
        {
            CloudErrorCode = errorCode;
        }

        public CloudException(ErrorCode errorCode, string message) : base(message)
        {
            CloudErrorCode = errorCode;
        }

        public CloudException(HttpStatusCode statusCode, string message, Exception innerException) : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// Values are explicit and start at 1000, so their numbers stay fixed if members are
        /// reordered.
        /// </summary>
        public enum ErrorCode
        {
            UnableToConnect = 1000,
            MessageParsing = 1001,
            Other = 1002,
            NoData = 1003,
            ManagedApplianceUnreachable = 1004,
        }
    }
}
