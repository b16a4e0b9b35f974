// Stand-in for the host datastore proxy's exception: an operation the Directory refused, with its error.
using System;
using Lantedor.Synergis.Common.Interfaces.Status;

namespace Lantedor.Sentinel.DSProxy
{
    public class DirectoryProxyException : Exception
    {
        public DirectoryProxyException(SystemError error)
            : base(error?.ExceptionMessage)
        {
            Error = error;
        }

        public SystemError Error { get; }
    }
}
