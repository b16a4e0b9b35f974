/*
 * Exception types for connecting to a unit: a failed bind to a local address, a failed request
 * with its HTTP details, an unclassified connection error, and a unit whose peer list lacks this
 * host. Each one keeps the values it was given as read-only members for handlers to inspect.
 */
using System;
using System.Net;
using System.Net.Http;
using Lantedor.AccessControl.Extensions.Talrorix;
using System.Security;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using System.Net.NetworkInformation;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    public sealed class LocalAddressBindingFailureException : Exception
    {
        public LocalAddressBindingFailureException(IPAddress RemoteAddress, IPAddress BoundLocalAddress)
            : base($"Locally bound to {BoundLocalAddress} to connect to {RemoteAddress}: unable to bind local address")
        {
            this.RemoteAddress = RemoteAddress;
            this.BoundLocalAddress = BoundLocalAddress;
        }

        public IPAddress RemoteAddress { get; }
        public IPAddress BoundLocalAddress { get; }
    }

    public sealed class CommunicationException : Exception
    {
        public CommunicationException(Exception e, WebException webExn, IRequest Request, HttpStatusCode? StatusCode, string ErrorResponseBody)
            : base($"Error occurred while {Request.Method} {Request.Uri} StatusCode: {StatusCode}\n {ErrorResponseBody} :\n{e.Message}", e)
        {
            this.Request = Request;
            this.StatusCode = StatusCode;
            this.ErrorResponseBody = ErrorResponseBody;
            WebException = webExn;
        }

        public IRequest Request { get; }
        public HttpStatusCode? StatusCode { get; }
        public string ErrorResponseBody { get; }
        public WebException WebException { get; }
    }

    public sealed class UnknownConnectionErrorException : Exception
    {
        /// <summary>
        /// innerException must not be null, because its Message is read to build this message.
        /// </summary>
        public UnknownConnectionErrorException(Exception innerException)
            :base($"Unknown connection error: {innerException.Message}", innerException)
        {
        }
    }

    public sealed class MissingHostInPeersListException : Exception
    {
        public readonly string UnitIPAddress;
        public readonly string UnitSerial;

        /// <summary>
        /// No message is passed to the base, so Message stays the default; the descriptive text
        /// comes only from ToString.
        /// </summary>
        public MissingHostInPeersListException(string UnitIPAddress, string UnitSerial)
        {
            this.UnitIPAddress = UnitIPAddress;
            this.UnitSerial = UnitSerial;
        }
        /// <summary>
        /// Replaces the usual ToString, so any output built from it shows the serial and address
        /// but no type name or stack trace.
        /// </summary>
        public override string ToString()
        {
            return "Cannot connect to unit because the Access Manager is not in the unit's accepted host list. Will be added and reconnected. UnitSerial:" + UnitSerial + " Address:" + UnitIPAddress;
        }
    }
}
