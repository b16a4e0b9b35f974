using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="CustomException"/> raised when installation preparation fails
    /// </summary>
    public class InstallationPreparationException : CustomException
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="InstallationPreparationException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        /// <param name="fault">An instance of type <see cref="CustomFault"/></param>
        public InstallationPreparationException(string message, CustomFault fault)
            : base(message, fault) { }
    }
}
