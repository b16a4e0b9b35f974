using System;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure
{
    /// <summary>A step of the connection to a unit failed; Error says which, for the enrolment's report.</summary>
    public class VertxConnectionException : Exception
    {
        public VertxConnectionException(VertXManualEnrollmentErrors error, string message)
            : base(message)
        {
            Error = error;
        }

        public VertXManualEnrollmentErrors Error { get; }
    }
}
