/*
 * Custom exception for download failures that passes a message and fault to CustomException.
 */
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Model.Exceptions
{
    public class DownloadException : CustomException
    {
        public DownloadException(string message, CustomFault fault)
            : base(message, fault)
        {
        }
    }
}
