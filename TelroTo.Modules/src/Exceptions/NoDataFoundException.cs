using System;

namespace TelroTo.Modules.Exceptions
{
    /// <summary>
    /// No data found exception.
    /// </summary>
    public class NoDataFoundException : Exception
    {
        /// <summary>
        /// Carries only a message, with no inner exception.
        /// </summary>
        public NoDataFoundException(string message) : base(message)
        {
        }
    }
}
