using System;
using System.Collections.Generic;

namespace TelroTo.Modules.Exceptions
{
    /// <summary>
    /// Service Fault exception
    /// </summary>
    public class ServiceFaultException : Exception
    {
        /// <summary>
        /// Gets the service errors.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> ServiceErrors { get; private set; }

        #region Constructor

        /// <summary>
        /// Creates an instance of the <see cref="ServiceFaultException"/> class.
        /// </summary>
        /// <param name="serviceErrors">Service errors.</param>
        public ServiceFaultException(IEnumerable<KeyValuePair<string, string>> serviceErrors)
        {
            // The base message is the default exception text, and the errors are stored as passed,
            // which may be null.
            this.ServiceErrors = serviceErrors;
        }

        /// <summary>
        /// Creates an instance of the <see cref="ServiceFaultException"/> class.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="serviceErrors">Service errors.</param>
        public ServiceFaultException(string message, IEnumerable<KeyValuePair<string, string>> serviceErrors) : base(message)
        {
            this.ServiceErrors = serviceErrors;
        }

        /// <summary>
        /// Creates an instance of the <see cref="ServiceFaultException"/> class.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Inner exception.</param>
        /// <param name="serviceErrors">Service errors.</param>
        public ServiceFaultException(string message, Exception innerException, IEnumerable<KeyValuePair<string, string>> serviceErrors)
            : base(message, innerException)
        {
            // The errors list is kept alongside the inner exception; neither one is validated.
            this.ServiceErrors = serviceErrors;
        }

        #endregion
    }
}
