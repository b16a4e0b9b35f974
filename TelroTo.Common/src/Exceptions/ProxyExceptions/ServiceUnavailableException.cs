/*
 * CustomException subtype with no additions; message and fault go straight to the base.
 */
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Common.Exceptions.ProxyExceptions
{
    public class ServiceUnavailableException : CustomException
    {
        public ServiceUnavailableException(string message, CustomFault fault) : base(message, fault)
        {
        }
    }
}
