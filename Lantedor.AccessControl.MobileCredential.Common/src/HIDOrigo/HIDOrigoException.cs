/*
 * Exception for a failed remote call that keeps the HTTP status code and raw error body as
 * properties and also puts both into the message, on two lines.
 */
using System;
using System.Net;

namespace Lantedor.AccessControl.MobileCredential.Common.HIDOrigo
{

    public class HIDOrigoException : Exception
    {
        public HttpStatusCode StatusCode { get; }

        public string ErrorResponseBody { get; }

        public HIDOrigoException(HttpStatusCode StatusCode, string ErrorResponseBody) : base($"HID Error - StatusCode: {StatusCode}\n Details: {ErrorResponseBody}")
        {
            this.StatusCode = StatusCode;
            this.ErrorResponseBody = ErrorResponseBody;
        }
    }
}
