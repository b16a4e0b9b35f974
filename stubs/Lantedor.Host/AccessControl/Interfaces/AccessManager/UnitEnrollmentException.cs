// Stand-in for the host platform's unit enrolment failure: why, and the unit's own message.
using System;

namespace Lantedor.AccessControl.Interfaces.AccessManager
{
    public class UnitEnrollmentException : Exception
    {
        public UnitEnrollmentException(UnitErrorCode errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>A driver's own enrolment error: a failed unit operation whose HResult is the driver's code.</summary>
        public UnitEnrollmentException(int driverErrorCode, string message)
            : this(UnitErrorCode.UnitOperationFailed, message)
        {
            HResult = driverErrorCode;
        }

        public UnitErrorCode ErrorCode { get; }
    }
}
