using System;
using TelroTo.Common.Models;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Exceptions
{
    /// <summary>
    /// Carries a typed module error code along with the message.
    /// </summary>
    public class DownloadModuleException : Exception
    {
        public Error<DownloadModuleErrorCodes> Error { get; }

        /// <summary>
        ///     The exception that is thrown when a given GUS Error code occurs.
        /// </summary>
        public DownloadModuleException(Error<DownloadModuleErrorCodes> error, Exception innerException = null) : base(error?.Message, innerException)
        {
            // A null error becomes Failure with an empty message, so Error is never null.
            if (error == null)
            {
                error = new Error<DownloadModuleErrorCodes>(DownloadModuleErrorCodes.Failure, string.Empty);
            }

            Error = error; 
        }   
    }
}
