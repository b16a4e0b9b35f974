// Stand-in for the host platform's exception: the datastore proxy denied the operation.
using System;

namespace Lantedor.Platform.Common.Exceptions
{
    public class OperationDeniedByProxyException : Exception
    {
        public OperationDeniedByProxyException(string message)
            : base(message)
        {
        }
    }
}
