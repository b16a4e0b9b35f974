using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="CustomException"/> raised when timeout is reached
    /// </summary>
    public class CustomTimeoutException : CustomException
    {
        /// <summary> Instantiates an instance of type <see cref="CustomTimeoutException" /> </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        /// <param name="fault">An instance of type <see cref="CustomFault"/></param>
        public CustomTimeoutException(string message, CustomFault fault) : base(message, fault) { }
    }
}
