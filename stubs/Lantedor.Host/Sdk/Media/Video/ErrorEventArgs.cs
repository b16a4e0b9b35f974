// Stand-in for the platform SDK's media error report of an extension (Lantedor.Sdk.Media.Video.ErrorEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
