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

        public UnitErrorCode ErrorCode { get; }
    }
}
