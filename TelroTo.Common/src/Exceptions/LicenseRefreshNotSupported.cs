/*
 * Exception type that just passes its message to the base class.
 */
using System;

namespace TelroTo.Common.Exceptions
{
    public class LicenseRefreshNotSupported : Exception
    {
        public LicenseRefreshNotSupported(string message) : base(message)
        {
        }
    }
}
