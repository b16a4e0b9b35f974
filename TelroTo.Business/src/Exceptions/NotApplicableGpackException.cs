using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="CustomException"/> raised when a downloaded gpack doesn't apply to the current installation
    /// </summary>
    public class NotApplicableGpackException : CustomException
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="NotApplicableGpackException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        /// <param name="fault">An instance of type <see cref="CustomFault"/></param>
        public NotApplicableGpackException(string message, CustomFault fault)
            : base(message, fault) { }
    }
}
