/*
 * Reports whether the system was verified, with an error code and a timestamp.
 */
using System;

namespace TelroTo.Business.Model.Authentication.UpdateService
{
    public class SystemVerificationResult
    {
        public bool IsSystemVerified { get; set; }

        public SystemVerificationErrorCodes ErrorCode { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
