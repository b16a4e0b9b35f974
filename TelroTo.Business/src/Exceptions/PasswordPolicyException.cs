using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="Exception"/> raised when a password doesn't meet the windows password policy
    /// </summary>
    public class PasswordPolicyException : Exception
    {
        /// <summary>
        /// Exposes policies that are not met by the windows password policy
        /// </summary>
        public PasswordPolicies PolicyViolations { get; }

        /// <summary>
        /// Instantiates an instance of type <see cref="PasswordPolicyException" />
        /// </summary>
        /// <param name="policyViolations"><see cref="PasswordPolicies"/></param>
        /// <param name="message">Message describing the reason of the exception</param>
        public PasswordPolicyException(PasswordPolicies policyViolations, string message) : base(message)
        {
            // Holds the policies the password failed, so callers can report each violation and not
            // only the message.
            PolicyViolations = policyViolations;
        }
    }
}
