/*
 * Exception that carries a UnitAssistantSettingErrorCode along with the usual message and inner
 * exception.
 */
namespace Lantedor.UnitAssistant.Interface.Settings
{
    using System;

    public class UnitAssistantSettingException : Exception
    {
        /// <summary>
        /// The constructors are internal, so only the declaring assembly and its friend assemblies
        /// create it; other code can catch it and read ErrorCode.
        /// </summary>
        internal UnitAssistantSettingException(UnitAssistantSettingErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        internal UnitAssistantSettingException(string message, UnitAssistantSettingErrorCode errorCode)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        internal UnitAssistantSettingException(string message, Exception innerException, UnitAssistantSettingErrorCode errorCode)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public UnitAssistantSettingErrorCode ErrorCode { get; }
    }
}
