using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="CustomException"/> raised when an access error occured while reading a zip
    /// </summary>
    public class ZipAccessException : CustomException
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="ZipAccessException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        /// <param name="fault">An instance of type <see cref="CustomFault"/></param>
        public ZipAccessException(string message, CustomFault fault) : base(message, fault) { }
    }
}
