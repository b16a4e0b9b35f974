using System;
using System.Text;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// The exception thrown when there is an error during the configuration of first in rule on a Vertx
    /// </summary>
    public class FirstInRuleConfigurationException : ApplicationException
    {
        /// <summary>
        /// The reason this exception is thrown
        /// </summary>
        public FirstInRuleExceptionReasons ErrorType { get; private set; }
        /// <summary>
        /// This overload always reports MaxSupervisorsExceeded, so callers that need another reason
        /// must pass it explicitly.
        /// </summary>
        public FirstInRuleConfigurationException(string message)
            : this(message, FirstInRuleExceptionReasons.MaxSupervisorsExceeded)
        {
        }

        /// <summary>
        /// Initializes a new instance of the FirstInRuleConfigurationException class
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="errorType">The reason this exception is thrown</param>
        public FirstInRuleConfigurationException(string message, FirstInRuleExceptionReasons errorType)
            : base(message)
        {
            // The setter is private, so the reason is fixed once the exception is constructed.
            ErrorType = errorType;
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation
        /// </summary>
        /// <returns>A string representation of the exception</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            // The base text already includes the message; it is written again on its own line,
            // followed by the reason name.
            builder.AppendLine(base.ToString());
            builder.AppendLine(Message);
            builder.AppendLine(ErrorType.ToString());
            return builder.ToString();
        }
    }
}
