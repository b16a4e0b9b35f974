using System;
using System.Collections.Generic;
using TelroTo.Common.Models;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Represents errors that are not specific on the engine
    /// <para>Examples: Target Zip File missing, Signtool tampered with, etc...</para>
    /// </summary>
    public class GenericException : Exception
    {
        /// <summary>
        /// Gets the list of <see cref="Error{TIn}"/>
        /// </summary>
        public IEnumerable<Error<int>> ResponseErrors { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="GenericException"/> class
        /// </summary>
        /// <param name="responseErrors">Represents response errors sent by the InstallationPreparation</param>
        /// <param name="message">Represents the message that describes the error</param>
        /// <param name="innerException">Represents the exception that is the cause of the current exception</param>
        public GenericException(IEnumerable<Error<int>> responseErrors, string message, Exception innerException = null)
            : base(message, innerException)
        {
            // Null becomes an empty list, so ResponseErrors can always be enumerated without a
            // null check.
            ResponseErrors = responseErrors ?? new List<Error<int>>();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="GenericException"/> class
        /// </summary>
        /// <param name="responseError">Represents response error sent by the InstallationPreparation</param>
        /// <param name="message">Represents the message that describes the error</param>
        /// <param name="innerException">Represents the exception that is the cause of the current exception</param>
        public GenericException(Error<int> responseError, string message, Exception innerException = null)
            : this(new List<Error<int>> { responseError}, message, innerException) { }
    }
}
