/*
 * Defines the exception types raised for failures when talking to a unit, plus an immutable
 * settings object that describes how to reach and authenticate with it. Most exceptions keep their
 * context as read-only properties, so handlers can inspect the request, status or addresses
 * without parsing the message text. The settings object is never changed in place; With builds a
 * new copy in which only the supplied arguments differ.
 */
using System;
using System.Net;

using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication {
    /// <summary>
    /// The message names the bound local address first and the remote address second, the reverse
    /// of the constructor's parameter order.
    /// </summary>
    public sealed class LocalAddressBindingFailureException : Exception {
        public IPAddress RemoteAddress { get; }
        public IPAddress BoundLocalAddress { get; }

        public LocalAddressBindingFailureException(
            IPAddress RemoteAddress,
            IPAddress BoundLocalAddress
        ) : base(
            string.Format("Locally bound to {0} to connect to {1}: unable to bind local address", BoundLocalAddress, RemoteAddress)
        ) {
            // The parameters share their names with the properties, so the this. prefix is
            // required; without it each line would assign a parameter to itself and leave the
            // property null.
            this.RemoteAddress = RemoteAddress;
            this.BoundLocalAddress = BoundLocalAddress;
        }
    }

    // Defines behavior for communication with a unit.
    public sealed class CommunicationConfiguration {
        public IPAddress LocalAddress { get; }

        public string RequestBase { get; }
        public string Username { get; }
        public string Password { get; }
        public bool IgnoreProxy { get; }

        // control whether things should be sent automatically or not
        // e.g. Will the application manually update the enrollment status whenever an ACK on enrollment event send ACK happens.
        public bool IsManualEnrollment { get; }

        public string RestrictedClientCertificate { get; }

        public TimeSpan BaselineLatency { get; }

        public CommunicationConfiguration(
            IPAddress LocalAddress,
            string RequestBase,
            string Username,
            string Password,
            bool IgnoreProxy,
            bool IsManualEnrollment,
            string RestrictedClientCertificate,
            TimeSpan BaselineLatency
        ) {
            this.LocalAddress = LocalAddress;
            this.RequestBase = RequestBase;
            this.Username = Username;
            this.Password = Password;
            this.IgnoreProxy = IgnoreProxy;
            this.IsManualEnrollment = IsManualEnrollment;
            this.RestrictedClientCertificate = RestrictedClientCertificate;
            this.BaselineLatency = BaselineLatency;
        }

        /// <summary>
        /// Each argument left null keeps the current value, so config.With(Username: "op") copies
        /// the other seven settings unchanged. A reference setting therefore cannot be cleared to
        /// null through this method. The argument RestrictedClientCertificatePublicKey fills
        /// RestrictedClientCertificate.
        /// </summary>
        public CommunicationConfiguration With(
            IPAddress LocalAddress = null,
            string RequestBase = null,
            string Username = null,
            string Password = null,
            bool? IgnoreProxy = null,
            bool? IsManualEnrollment = null,
            String RestrictedClientCertificatePublicKey = null,
            TimeSpan? BaselineLatency = null
        ) => new CommunicationConfiguration(
            LocalAddress ?? this.LocalAddress,
            RequestBase ?? this.RequestBase,
            Username ?? this.Username,
            Password ?? this.Password,
            IgnoreProxy ?? this.IgnoreProxy,
            IsManualEnrollment ?? this.IsManualEnrollment,
            RestrictedClientCertificatePublicKey ?? this.RestrictedClientCertificate,
            BaselineLatency ?? this.BaselineLatency
        );
    }

    /// <summary>
    /// Request and e are dereferenced while the base message is built, so a null in either throws
    /// before the constructor body runs. A null StatusCode or body formats as empty text. e becomes
    /// InnerException, while webExn is stored separately and may be a different object or null.
    /// </summary>
    public sealed class CommunicationException : Exception {
        public CommunicationException(
            Exception e,
            WebException webExn,
            IRequest Request,
            HttpStatusCode? StatusCode,
            String ErrorResponseBody
        ) : base(
            string.Format("Error occured while {0} {1} StatusCode: {2}\n {3} :\n{4}", Request.Method, Request.Uri, StatusCode, ErrorResponseBody, e.Message),
            e
        ) {
            this.Request = Request;
            this.StatusCode = StatusCode;
            this.ErrorResponseBody = ErrorResponseBody;
            this.WebException = webExn;
        }

        public IRequest Request { get; }
        public HttpStatusCode? StatusCode { get; }
        public String ErrorResponseBody { get; }
        public WebException WebException { get; }
    }

    public sealed class UnknownConnectionErrorException : Exception {
        /// <summary>
        /// The message is the fixed prefix followed by the inner exception's message, so a null
        /// innerException throws while the message is being built.
        /// </summary>
        public UnknownConnectionErrorException(Exception innerException)
            : base("Unknown connection error: " + innerException.Message, innerException) { }
    }

    /// <summary>
    /// The base constructor is called without a message, so Message keeps the default text. The
    /// serial and address appear only through the ToString override.
    /// </summary>
    public sealed class MissingHostInPeersListException : Exception {
        public readonly string UnitIPAddress;
        public readonly string UnitSerial;

        public MissingHostInPeersListException(string UnitIPAddress, string UnitSerial) {
            this.UnitIPAddress = UnitIPAddress;
            this.UnitSerial = UnitSerial;
        }

        public override string ToString() {
            // Only code that calls ToString sees this text; code that reads Message gets the
            // default.
            return "Cannot connect to unit because the Access Manager is not in the unit's accepted host list. Will be added and reconnected. UnitSerial:" + UnitSerial + " Address:" + UnitIPAddress;
        }
    }

}
