/*
 * Exception that carries only a message, for a missing collection of download requests.
 */
using System;

namespace TelroTo.Modules.Download.Exceptions
{
    public class DownloadRequestsNullException : Exception
    {
        public DownloadRequestsNullException(string message) : base(message)
        {
        }
    }
}
