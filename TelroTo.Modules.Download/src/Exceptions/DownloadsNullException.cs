/*
 * Exception that carries only a message, for a missing collection of downloads.
 */
using System;

namespace TelroTo.Modules.Download.Exceptions
{
    public class DownloadsNullException : Exception
    {
        public DownloadsNullException(string message) : base(message)
        {
        }
    }
}
