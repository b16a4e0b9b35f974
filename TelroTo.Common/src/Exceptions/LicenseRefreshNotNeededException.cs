/*
 * Message-only exception type with no extra fields or behaviour of its own.
 */
using System;

namespace TelroTo.Common.Exceptions
{
    public class LicenseRefreshNotNeededException : Exception
    {
        public LicenseRefreshNotNeededException(string message) : base(message)
        {
        }
    }
}
