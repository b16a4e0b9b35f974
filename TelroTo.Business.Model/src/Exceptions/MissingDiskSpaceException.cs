/*
 * Custom exception for insufficient disk space that forwards its message and fault to
 * CustomException.
 */
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Model.Exceptions
{
    public class MissingDiskSpaceException : CustomException
    {
        public MissingDiskSpaceException(string message, CustomFault fault)
            : base(message, fault)
        {
        }
    }
}
