using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="CustomException"/> raised when the impossibility to use 7zip
    /// </summary>
    public class GpackExtractionException : CustomException
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="GpackExtractionException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        /// <param name="fault">An instance of type <see cref="CustomFault"/></param>
        public GpackExtractionException(string message, CustomFault fault) : base(message, fault)
        {
        }
    }
}
