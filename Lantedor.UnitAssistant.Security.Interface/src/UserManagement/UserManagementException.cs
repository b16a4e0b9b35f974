/*
 * Exception that carries a UserManagementErrorCode alongside the usual message and inner
 * exception. Every constructor sets ErrorCode, which cannot change afterwards.
 */
using System;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    public class UserManagementException : Exception
    {
        /// <summary>
        /// Passes no message to the base class, so Message shows the default text from Exception.
        /// </summary>
        public UserManagementException(UserManagementErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        public UserManagementException(string message, UserManagementErrorCode errorCode)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public UserManagementException(string message, Exception innerException, UserManagementErrorCode errorCode)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public UserManagementErrorCode ErrorCode { get; }
    }
}
