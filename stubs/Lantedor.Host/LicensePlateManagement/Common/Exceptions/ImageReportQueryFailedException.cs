// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Exceptions.ImageReportQueryFailedException (the image query of a report failed).
using System;

namespace Lantedor.LicensePlateManagement.Common.Exceptions
{
    public class ImageReportQueryFailedException : Exception
    {
        public ImageReportQueryFailedException(string message) : base(message)
        {
        }
    }
}
